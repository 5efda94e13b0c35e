/*
 * Fades the object out while growing it to double scale over one second, then destroys it from the
 * tween's oncomplete callback.
 */
using UnityEngine;
/*
 * Effect3
 */
public class Effect03 : MonoBehaviour {
	// Use this for initialization
	void Start () {
		iTween.FadeTo(gameObject, iTween.Hash("a", 0f, "time", 1f));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 2.0, "y", 2.0, "time", 1f,"oncomplete", "Complete", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Each Rotate step fades, stretches and holds z at 0 for 0.2 s, then chains to the next step
	/// through oncomplete. Alpha drops through 0.6, 0.4 and 0.2 while the scale widens.
	/// </summary>
	void Rotate2(){
		iTween.FadeTo(gameObject, iTween.Hash("a", 0.6f, "time", 0.2f));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 2.0, "y", 1.4, "time", 0.2f));
		iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", 0.2f,"oncomplete", "Rotate3", "oncompletetarget", gameObject));
	}
	void Rotate3(){
		iTween.FadeTo(gameObject, iTween.Hash("a", 0.4f, "time", 0.2f));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 2.5, "y", 1.6, "time", 0.2f));
		iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", 0.2f,"oncomplete", "Rotate4", "oncompletetarget", gameObject));
	}
	void Rotate4(){
		iTween.FadeTo(gameObject, iTween.Hash("a", 0.2f, "time", 0.2f));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 3.0, "y", 1.8, "time", 0.2f));
		iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", 0.2f));
		// Ends the chain by removing the object.
		Destroy (gameObject);
	}
	void Complete(){
		Destroy (gameObject);
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
}
