/*
 * Snaps the object named mask to x 0, fades its alpha to 0 over one second, then moves it to x 6.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour {

	void Start()
	{
        iTween.MoveTo(GameObject.Find("mask"), iTween.Hash("x", 0,"time", 0.0f));
        iTween.FadeTo(GameObject.Find("mask"), iTween.Hash("a", 0, "time", 1,
                "oncomplete", "Complete",
                "oncompletetarget", gameObject));
    }
	void Update () {
	}
	void Complete()
	{
		iTween.MoveTo(GameObject.Find("mask"), iTween.Hash("x", 6, "time", 0.0f));
	}
   
    
}
