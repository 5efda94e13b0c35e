/*
 * Shows Continue only when a play flag is saved. On New Game it either opens the reset-confirm
 * menu for an existing save, or fades the mask in over 3 seconds and then loads the stage-select
 * scene from NextMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGame : MonoBehaviour
{
	// プレイしたかどうかのフラグ
	private int playflg;
	private int stage_max = 11;

	// Use this for initialization
	void Start ()
	{
		playflg = PlayerPrefs.GetInt("playflg");
		if (playflg != 0)
		{
			Debug.Log("played");
			GameObject.Find("Continue").SetActive(true);
		}
		else
		{
			Debug.Log("newgame");
			GameObject.Find("Continue").SetActive(false);
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void NewGameOk()
	{
		// The flag is read again here, so a reset made since Start is seen.
		playflg = PlayerPrefs.GetInt("playflg");
		if (playflg != 0)
		{
			Debug.Log("DataReset?");
			iTween.MoveTo(GameObject.Find("StartMenu"), iTween.Hash("y", -8f, "time", 1f));
			iTween.MoveTo(GameObject.Find("ReviewMenu"), iTween.Hash("y", -3f, "time", 1f));
		}
		else
		{
			Debug.Log("NewGame.");
			iTween.FadeTo(GameObject.Find("mask"), iTween.Hash("a", 1, "time", 3f, "oncomplete", "NextMenu", "oncompletetarget", this.gameObject));
		}
	}
	
	void NextMenu()
	{
		//ゲーム開始処理
		Application.LoadLevel("puzzle_test_stageselect_151204");
	}

}
