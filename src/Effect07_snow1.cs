/*
 * Animates one snowflake over a random lifetime rt of 5 to 7 seconds. It grows from zero, fades
 * out and drifts linearly down and to the right by the same random offset, while spinning in
 * quarter turns. The object is destroyed after rt, which ends every tween and callback loop.
 */
using UnityEngine;

public class Effect07_snow1 : MonoBehaviour {
	private float rfloat,rx,ry,rt;
	// Use this for initialization
	void Start () {
		rfloat=Random.Range(1f,2f);
		rt=Random.Range(5f,7f);
		//縮小
		rx=rfloat +transform.position.x;
		// Example: rfloat 1.5 starting from (0, 4) targets (1.5, 2.5), a 45° diagonal.
		ry=transform.position.y-rfloat;
		iTween.ScaleFrom(gameObject, iTween.Hash("x", 0f, "y", 0f, "time", rt));
		iTween.FadeTo(gameObject, iTween.Hash("a", 0f, "time", rt, "islocal", true, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(gameObject, iTween.Hash("x", rx, "y", ry, "time", rt, "islocal", true, "easetype", iTween.EaseType.linear));
		// Each quarter turn takes rt/4, so one full spin spans the whole lifetime. The oncomplete
		// chain Rotate2, Rotate3, Rotate4, Rotate1 repeats until the object is destroyed.
		iTween.RotateTo(gameObject, iTween.Hash("z", 90f, "time",rt/4, "islocal", true, "easetype", iTween.EaseType.linear,"oncomplete", "Rotate2"));
		Destroy(gameObject,rt);
	}
	
	/// <summary>
	/// move1 and move2 call each other on completion, zigzagging right and then left by rfloat on
	/// each leg.
	/// </summary>
	void move1() {//falling to right
		
		rx=rfloat +transform.position.x;
		ry=transform.position.y-rfloat;
		iTween.MoveTo(gameObject, iTween.Hash("x", rx, "y", ry, "time", rt, "islocal", true, "easetype", iTween.EaseType.linear,"oncomplete", "move2", "oncompletetarget", gameObject));
	}
	void move2() {//falling to left
		rx=transform.position.x-rfloat;
		ry=transform.position.y-rfloat;
		iTween.MoveTo(gameObject, iTween.Hash("x", rx, "y", ry, "time", rt, "islocal", true, "easetype", iTween.EaseType.linear,"oncomplete", "move1", "oncompletetarget", gameObject));
	}
	
	
	// Update is called once per frame
	void Update () {
			
	}
	void Rotate1(){
		iTween.RotateTo(gameObject, iTween.Hash("z", 90f, "time",rt/4, "islocal", true, "easetype", iTween.EaseType.linear,"oncomplete", "Rotate2"));
	}
	void Rotate2(){
		iTween.RotateTo(gameObject, iTween.Hash("z", 180f, "time",rt/4, "islocal", true, "easetype", iTween.EaseType.linear,"oncomplete", "Rotate3"));
	}
	void Rotate3(){
		iTween.RotateTo(gameObject, iTween.Hash("z", 270f, "time",rt/4, "islocal", true, "easetype", iTween.EaseType.linear,"oncomplete", "Rotate4"));
	}
	void Rotate4(){
		iTween.RotateTo(gameObject, iTween.Hash("z", 360f, "time",rt/4, "islocal", true, "easetype", iTween.EaseType.linear,"oncomplete", "Rotate1"));
	}
}
