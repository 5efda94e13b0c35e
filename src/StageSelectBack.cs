/*
 * Back button of a stage-select menu. While GameManager.timeflg is set, it slides the PlanetNum
 * map menu in, resets the bg scale and slides the MapNum stage menu out over one second, and
 * StartPoseMenu stays in force until MapSelected calls EndPoseMenu.
 */
using UnityEngine;

public class StageSelectBack : MonoBehaviour {

	public int MapNum;//飛んでいくメニューid
	public int PlanetNum;//戻ってくるメニューid
	
	bool timeflg;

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
			SoundManager.Instance.PlaySE("SE15");
		iTween.MoveTo(GameObject.Find("MapSelectMenu"+PlanetNum), iTween.Hash ( "x", 0,
		                                                                   "time", 1.0f));
		
		iTween.ScaleTo(GameObject.Find("bg"), iTween.Hash ( "x", 1.0f,"y",1.0f,
		                                                    "time", 1.0f));

		// For MapNum 3 this moves "StageSelectMenu3" to x 6, and its completion is the only
		// callback that ends the pose state.
		iTween.MoveTo(GameObject.Find("StageSelectMenu"+MapNum),iTween.Hash("x",6,
		                                                               "time",1.0f,
		                                                                "oncomplete", "MapSelected",
		                                                                    "oncompletetarget", this.gameObject));
		
		}else{
			SoundManager.Instance.PlaySE("SE16");
		}
	}
	void MapSelected(){
		GameManager.EndPoseMenu();
		Debug.Log("mapselected");
	}
}
