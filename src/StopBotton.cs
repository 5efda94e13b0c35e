/*
 * Pause button. A click always plays SE16, and when GameManager.getTimeflg() is false it shows the
 * mask and slides PoseMenu to y -10.5 over one second, then ends the pose state and resumes the
 * enemy tweens.
 */
using UnityEngine;

public class StopBotton : MonoBehaviour {


	public GameObject posemenu;


	void Start(){
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void OnMouseDown() {

		SoundManager.Instance.PlaySE("SE16");

		bool timeflg = GameManager.getTimeflg();
		Debug.Log(timeflg);
		if( !timeflg ){
			Debug.Log("pose");
			// These zero-time tweens set the mask opaque and move it to x 12 at once.
			iTween.FadeTo(GameObject.Find("mask"),iTween.Hash("a",1.0f,"time",0f));
			iTween.MoveTo(GameObject.Find("mask"), iTween.Hash ( "x", 12.0f,
			                                                     "time", 0f));

			iTween.MoveTo(GameObject.Find("PoseMenu"),iTween.Hash("y",-10.5f,
			                                                "time",1f,"oncomplete", "EndPoseMenu",
			                                               			"oncompletetarget", this.gameObject));

		}
	}
	
	void OnMouseOver() {
		transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
	}
	
	void OnMouseExit() {
		transform.localScale = new Vector3 (1, 1, 1);
	}

	void EndPoseMenu(){
		Debug.Log("endpose");
		GameManager.EndPoseMenu();
		iTween.Resume(GameObject.Find("enemy"));
	}
}
