using UnityEngine;
using UnityEngine.UI;

public class StageClearFlgCheck : MonoBehaviour {

	private SpriteRenderer MainSpriteRenderer;
	public int StageNum = 0;
	public Sprite flgimg;
	public Text Score;
	private int highscore;

	// Use this for initialization
	void Start () {
		highscore = PlayerPrefs.GetInt("highscore"+StageNum);
		if (highscore >= 1){
			Score.text = "Score:"+highscore;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
