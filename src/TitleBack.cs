/*
 * Scene exits from the pose menu. BackToMapMenu returns to stage select and BackToTitle returns to
 * the title scene, each by fading the mask to opaque and loading the scene from a chain of iTween
 * completion callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleBack : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
	public void BackToMapMenu(){

		GameManager.StartPoseMenu();
		// Removing the Button components of TitleBack and ClosePoseMenu stops further presses
		// during the transition, and each is skipped when Find returns null.
		if (GameObject.Find("TitleBack")) {
			Destroy(GameObject.Find("TitleBack").GetComponent<Button>());
		}
		if (GameObject.Find("ClosePoseMenu")){
			Destroy(GameObject.Find("ClosePoseMenu").GetComponent<Button>());
		}
		GameManager.StartPoseMenu();
				Debug.Log("tatleback called");

		SoundManager.Instance.PlaySE("SE16");
		
		iTween.MoveTo(GameObject.Find("mask"), iTween.Hash ( "x", 0,
		                                                   "time", 0.0f));
		
		
		// This zero-time fade to alpha 0 makes the one-second fade in Complete always start from
		// transparent.
		iTween.FadeTo(GameObject.Find("mask"),iTween.Hash("alpha",0.0f,
		                                                  "time",0.0f,
		                                                  "oncomplete" , "Complete",
		                                                  "oncompletetarget" , this.gameObject));
		                                                           


	}
	void OnMouseOver() {
		transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
	}
	
	void OnMouseExit() {
		transform.localScale = new Vector3 (1, 1, 1);
	}
	void Complete(){

				iTween.FadeTo(GameObject.Find("mask"),iTween.Hash("alpha",1.0f,
		                                                  "time",1.0f,
		                                                  "oncomplete" , "Complete2",
		                                                  "oncompletetarget" , this.gameObject));


	}
	/// <summary>
	/// The pose state set at the start ends here, just before the scene load.
	/// </summary>
	void Complete2(){
			GameManager.EndPoseMenu();
			Application.LoadLevel("puzzle_test_stageselect_151204");
	}

	/// <summary>
	/// Unlike BackToMapMenu, this path neither starts nor ends the pose state and leaves the
	/// buttons in place.
	/// </summary>
	public void BackToTitle(){

		Debug.Log("tatleback called");
		
		SoundManager.Instance.PlaySE("SE14");
		
		iTween.MoveTo(GameObject.Find("mask"), iTween.Hash ( "x", 0,
		                                                    "time", 0.0f));
		iTween.FadeTo(GameObject.Find("mask"),iTween.Hash("alpha",1.0f,
		                                                  "time",2.0f,
		                                                  
		                                                  "oncomplete" , "BackToTitle2",
		                                                  "oncompletetarget" , this.gameObject));
		
	}
	void BackToTitle2(){
		Application.LoadLevel("02_title160401");
	}
}
