/*
 * Drives a two-press confirm button: the first press of DataResetOk wipes the saved high scores
 * and play flag and relabels the dialog, and the second press fades the mask in, then loads the
 * stage-select scene through NextScene when the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataReset : MonoBehaviour {
	private bool gamestartflg;
	private int stage_max = 11;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void DataResetOk()
	{
		//ゲームスタートが初めて押された時はデータをクリア
		if (gamestartflg == false) {
			Debug.Log("BackupReset");
			// Stage keys run from 1 to stage_max inclusive, so with 11 the keys highscore1 through
			// highscore11 are zeroed.
			for (int i = 1; i <= stage_max; i++)
			{
			PlayerPrefs.SetInt ("highscore" + i, 0);
			}
			PlayerPrefs.SetInt ("playflg", 0);
			Text t = GameObject.Find ("RevText").GetComponent<Text>();
			t.text = "Score was Cleared.";
			Text t2 = GameObject.Find ("RevOk").GetComponent<Text>();
			t2.text = "Start Game";
			GameObject.Find ("ReviewNo").SetActive(false);
			// The flag is set last, so the next press of the relabelled Start Game button takes
			// the else branch.
			gamestartflg = true;
		} else {
			//ゲーム開始処理
			iTween.FadeTo(GameObject.Find ("mask"), iTween.Hash("a", 1, "time", 3f, "oncomplete", "NextScene", "oncompletetarget", this.gameObject));
		}
	}

	public void DataResetNo()
	{
		iTween.MoveTo(GameObject.Find ("StartMenu"),iTween.Hash("y",-3f,"time",3f));
		iTween.MoveTo(GameObject.Find ("ReviewMenu"),iTween.Hash("y",8f,"time",3f));
	}
	
	void OnMouseOver()
	{
		transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
	}
	
	void OnMouseExit()
	{	
		transform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	void NextScene()
	{
		Debug.Log("finish");
		Application.LoadLevel("puzzle_test_stageselect_151204");
	}
}
