/*
 * Makes the object transparent at once, then End fades it to full opacity over three seconds and
 * re-queues itself as its own oncomplete callback.
 */
using UnityEngine;

public class logo_star : MonoBehaviour {

	// Use this for initialization
	void Start () {
		iTween.FadeTo(gameObject,iTween.Hash("a" , 0f , "time" , 0f , "oncomplete" , "End" , "oncompletetarget" , gameObject));
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
    void End(){
        iTween.FadeTo(gameObject,iTween.Hash("a" , 1f , "time" , 3.0f , "oncomplete" , "End" , "oncompletetarget" , gameObject));
	}
	}
