/*
 * Shows and clears the saved high scores of stages 1 to 11.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackupReset : MonoBehaviour {

	private int stage_max = 11;

	// Use this for initialization
	void Start () {
		for(int i=1; i<=stage_max; i++){
			int highscore = PlayerPrefs.GetInt("highscore"+i);
			// Each stage needs a Text object named score1 to score11; a stage with no saved key
			// shows 0.
			Text textCom = GameObject.Find("score"+i).GetComponent<Text>();
			textCom.text = "Highscore:"+highscore;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnMouseDown(){
		Debug.Log("BackupReset");
		for(int i=1; i<=stage_max; i++){
			// Only the stored values change; the shown texts stay as they are until Start runs
			// again.
			PlayerPrefs.SetInt("highscore"+i, 0);
		}
	}

	void OnMouseOver(){		
		this.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
	}
	void OnMouseExit(){		
		this.transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
