/*
 * Stage button handler. While GameManager.timeflg is set, a press fades the BGM, marks the button
 * in MapSelectManager, and zooms and fades the StageView panel while the mask fades in. Two
 * seconds later it loads the puzzle scene with myNum recorded; otherwise the press only plays a
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelect : MonoBehaviour {
	public int StageNum = 1;

	public int myNum;
	bool timeflg;
	int allstagenum;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ButtonPush() {
		timeflg = GameManager.timeflg;
		if(timeflg){
		GameManager.StartPoseMenu();

		SoundManager.Instance.StopBGMFade();
		SoundManager.Instance.PlaySE("SE19");

		GameObject manager = GameObject.Find("MapSelectManager");

		// Needs an active object named MapSelectManager, since GameObject.Find returns null
		// otherwise.
		MapSelectManager m = manager.GetComponent(typeof(MapSelectManager)) as MapSelectManager;
		m.ButtonChange(myNum);

		Debug.Log(myNum+":seleted");

		// Zero time snaps the mask into place before the two-second fade below.
		iTween.MoveTo(GameObject.Find("mask"), iTween.Hash("x", 0, "time", 0.0f));

		transform.SetSiblingIndex(10);

		iTween.MoveTo(GameObject.Find("StageView"+StageNum), iTween.Hash ("x",0, "y", 0,
		                                                                  "time", 2.0f));
		iTween.ScaleTo(GameObject.Find("StageView"+StageNum), iTween.Hash ("x", 2.0f, "y", 2.0f,
		                                                                   "time", 2.0f));

		iTween.FadeTo(GameObject.Find("StageView"+StageNum),iTween.Hash("a",0.0f,
		                                                                "time",2.0f));

		// Only this tween calls back, so StageMove runs once the mask is opaque, together with the
		// equally long StageView tweens.
		iTween.FadeTo(GameObject.Find("mask"),iTween.Hash("a",1,
		                                                  "time",2.0f,
		                                                  "oncomplete", "StageMove",
		                                                  "oncompletetarget", this.gameObject));

		}else{
			SoundManager.Instance.PlaySE("SE16");
		}
	}

	public void StageMove() {
		GameManager.addStageNum(myNum);

		Application.LoadLevel("puzzle_test01_16012101");

	}
}
