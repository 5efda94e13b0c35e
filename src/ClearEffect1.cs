/*
 * Shows the clear banner: for Trophy 3 it plays SE25 and sets the text to "Perfect!". After three
 * seconds, or sooner if OnPushButton is called, it spawns the cleareffect prefab named
 * "ClearEffect" and destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearEffect1:MonoBehaviour {
	
	//オブジェクト取得
	public GameObject cleareffect;
	
	//画像取得
	public Sprite clearimg1;
	public Sprite clearimg2;
	public Text Cleartext;
	
	void Start () {
		

		//BGM取得
	    SoundManager.Instance.PlayBGM("BGM03",0.3f);

		//ゲームマネージャから取得
		GameManager gamemanegerscript = GameObject.Find ("GameManager").GetComponent<GameManager> ();

		int trophy = gamemanegerscript.Trophy;


		if (trophy == 3) {
			SoundManager.Instance.PlaySE("SE25");
			Cleartext.text = "Perfect!";
		}
		Invoke ("OnPushButton", 3f);
	}

	void Update(){

	}
	
	/// <summary>
	/// クリア画面の破壊と最後の演出
	/// </summary>
	public void OnPushButton(){
		
		SoundManager.Instance.PlaySE("SE14");

		//クリア後の演出を作る
		GameObject effect = Instantiate(cleareffect);
		effect.name = "ClearEffect";

		//クリアエフェクトかくていの時に壊さないと消ちゃう
		Destroy(this.gameObject);
	}
}
