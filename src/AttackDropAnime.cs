/*
 * Spins the object endlessly around its local z axis. Four linear 0.025-second turns to 90, 180,
 * 270 and 360 degrees each start the next through oncomplete, so one full turn takes 0.1 seconds.
 */
using UnityEngine;

public class AttackDropAnime : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Starts the cycle with the same step as Rotate1.
		iTween.RotateTo(this.gameObject, iTween.Hash("z",90f,"time",0.025f,"islocal",true,"easetype",iTween.EaseType.linear,"oncomplete","Rotate2"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void Rotate1(){
		iTween.RotateTo(this.gameObject, iTween.Hash("z",90f,"time",0.025f,"islocal",true,"easetype",iTween.EaseType.linear,"oncomplete","Rotate2"));
	}
	void Rotate2(){
		iTween.RotateTo(this.gameObject, iTween.Hash("z",180f,"time",0.025f,"islocal",true,"easetype",iTween.EaseType.linear,"oncomplete","Rotate3"));
	}
	void Rotate3(){
		iTween.RotateTo(this.gameObject, iTween.Hash("z",270f,"time",0.025f,"islocal",true,"easetype",iTween.EaseType.linear,"oncomplete","Rotate4"));
	}
	void Rotate4(){
		iTween.RotateTo(this.gameObject, iTween.Hash("z",360f,"time",0.025f,"islocal",true,"easetype",iTween.EaseType.linear,"oncomplete","Rotate1"));
	}
}
