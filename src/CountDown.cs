/*
 * Plays the start-of-game countdown on this sprite. Start calls GameManager.StartPoseMenu, shows
 * num[0], places maskdrop fully opaque at y -2.43 and fades mask out over one second. From then
 * on, each OnComplete method starts tweens whose oncomplete names the next one. Every image gets a
 * sound and a one-second grow to scale 2 while fading out, followed by an instant reset to alpha 1
 * and scale 0, about five seconds in all. OnComplete8 moves maskdrop away and destroys this
 * GameObject.
 */
using UnityEngine;

/// <summary>
/// ゲーム開始時のカウントダウン
/// 3秒後に消える
/// </summary>
public class CountDown:MonoBehaviour {
	
	//オブジェクトを取得
	public Sprite[] num;
	public GameObject gm;
	
	
	/// <summary>
	/// 色が変わりつつ消える
	/// </summary>
	void Start () {
		GameManager.StartPoseMenu ();

		//その時の画像を指定
		gameObject.GetComponent<SpriteRenderer> ().sprite = num [0];

		//最初のマスクを真下に下ろす
		iTween.MoveTo (GameObject.Find ("maskdrop"), iTween.Hash ("y", -2.43f, "time", 0f));
		
		//黒いマスクの表示
		iTween.FadeTo (GameObject.Find ("maskdrop"), iTween.Hash ("a", 1f, "time", 0f));
		
		//顔隠す
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 0d, "y", 0d, "time", 0f));
		
		//顔出す
		iTween.FadeTo (GameObject.Find ("mask"), iTween.Hash ("a", 0f, "time", 1f,"oncomplete","OnComplete0","oncompleteparams","Complete","oncompletetarget",gameObject));
		
	}
	
	void Update () {
	}
	
	/// <summary>
	/// 最初は3を大きくして小さくするやつ
	/// </summary>
	public void OnComplete0(){
		//顔隠す 
		iTween.MoveTo (gameObject, iTween.Hash("x",0,"y",0,"time",0f));
		iTween.MoveTo (GameObject.Find ("mask"), iTween.Hash ("x",12f,"time",0f));
		// The zero-time scale tween keeps the scale at 0 and hands over to OnComplete1 through its
		// oncomplete.
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 0f, "y", 0f, "time", 0f, "oncomplete", "OnComplete1", "oncompleteparams", "Complete", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// 3を表示して大きくする
	/// </summary>
	public void OnComplete1(){
		//音
		SoundManager.Instance.PlaySE("SE01");
		//顔出す
		iTween.FadeTo (GameObject.Find ("mask"), iTween.Hash ("a", 1f, "time", 0f));
		//数表示
		iTween.FadeTo (gameObject, iTween.Hash ("a", 0, "time", 1f));
		//大きくする
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 2f, "y", 2f, "time", 1f, "oncomplete", "OnComplete2", "oncompleteparams", "Complete", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// 小さくする
	/// </summary>
	public void OnComplete2(){
		//数表示
		iTween.FadeTo (gameObject, iTween.Hash ("a", 1, "time", 0f));
		//小さくする
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 0f, "y", 0f, "time", 0f, "oncomplete", "OnComplete3", "oncompleteparams", "Complete", "oncompletetarget", gameObject));
	}	
	/// <summary>
	/// Second image, num[1], with the same sound and grow-and-fade as the first; continues to
	/// OnComplete4.
	/// </summary>
	public void OnComplete3(){
		SoundManager.Instance.PlaySE("SE01");
		//画像を数字2に
		gameObject.GetComponent<SpriteRenderer> ().sprite = num [1];		
		//数表示
		iTween.FadeTo (gameObject, iTween.Hash ("a", 0, "time", 1f));		
		//大きくする
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 2f, "y", 2f, "time", 1f, "oncomplete", "OnComplete4", "oncompleteparams", "Complete", "oncompletetarget", gameObject));
	}	
	/// <summary>
	/// Instant reset before the next image; the zero-time scale tween's oncomplete moves on to
	/// OnComplete5.
	/// </summary>
	public void OnComplete4(){		
		//数表示
		iTween.FadeTo (gameObject, iTween.Hash ("a", 1, "time", 0f));		
		//小さくする
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 0f, "y", 0f, "time", 0f, "oncomplete", "OnComplete5", "oncompleteparams", "Complete", "oncompletetarget", gameObject));
	}	
	/// <summary>
	/// Third image, num[2], again with SE01.
	/// </summary>
	public void OnComplete5(){
		SoundManager.Instance.PlaySE("SE01");
		//画像を数字１に
		gameObject.GetComponent<SpriteRenderer> ().sprite = num [2];		
		//数表示
		iTween.FadeTo (gameObject, iTween.Hash ("a", 0, "time", 1f));		
		//大きくする
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 2f, "y", 2f, "time", 1f, "oncomplete", "OnComplete6", "oncompleteparams", "Complete", "oncompletetarget", gameObject));
	}	
	/// <summary>
	/// Reset before the last image, then OnComplete7.
	/// </summary>
	public void OnComplete6(){	
		//数表示
		iTween.FadeTo (gameObject, iTween.Hash ("a", 1, "time", 0f));	
		//小さくする
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 0f, "y", 0f, "time", 0f, "oncomplete", "OnComplete7", "oncompleteparams", "Complete", "oncompletetarget", gameObject));
	}	
	/// <summary>
	/// The last image uses num[3] and SE04 instead of SE01, so num must hold at least four sprites.
	/// </summary>
	public void OnComplete7(){
		SoundManager.Instance.PlaySE("SE04");
		//画像をスタートに
		gameObject.GetComponent<SpriteRenderer> ().sprite = num [3];		
		//数表示
		iTween.FadeTo (gameObject, iTween.Hash ("a", 0, "time", 1f));		
		//大きくする
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 2f, "y", 2f, "time", 1f, "oncomplete", "OnComplete8", "oncompleteparams", "Complete", "oncompletetarget", gameObject));
	}	
	/// <summary>
	/// Ends the sequence: maskdrop goes to y 8 and this countdown object is destroyed.
	/// </summary>
	public void OnComplete8(){
		//黒いマスク
		iTween.MoveTo (GameObject.Find ("maskdrop"), iTween.Hash ("y", 8f, "time", 0f));
		iTween.FadeTo (GameObject.Find ("maskdrop"), iTween.Hash ("y", 0f, "time", 0f));
				
		//カウントダウを消す
		DestroyObject (this.gameObject);
	}	
}
