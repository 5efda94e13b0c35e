using UnityEngine;
/*
 * Effect3b
 */
public class Effect03b : MonoBehaviour {
	// Use this for initialization
	void Start () {
		iTween.FadeTo(gameObject, iTween.Hash("a", 0f, "time", 0.5f));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.2, "y", 1.2, "time", 0.5f,"oncomplete", "Complete", "oncompletetarget", gameObject));
	}
	void Complete(){
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
