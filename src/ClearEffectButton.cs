/*
 * Swaps the score and ranking panels: each public entry point plays SE15 and slides one panel off
 * to x 10 or -10, and that tween's oncomplete calls the matching second step, which slides the
 * other panel to x 0.
 */
using UnityEngine;

public class ClearEffectButton : MonoBehaviour {
	void Start () {
	
	}

	void Update () {
	}

	public void ViewRanking(){
		SoundManager.Instance.PlaySE("SE15");
		iTween.MoveTo (GameObject.Find ("MyScore"), iTween.Hash ("x", -10f, "time", 1f,"oncomplete","ViewRanking2","oncompletetarget",gameObject));
	}
	
	public void ViewRanking2(){
		iTween.MoveTo (GameObject.Find ("RankScore"), iTween.Hash ("x", 0f, "time", 1f));
	}

	public void ViewMyScore(){
		SoundManager.Instance.PlaySE("SE15");
		iTween.MoveTo (GameObject.Find ("RankScore"), iTween.Hash ("x", 10f, "time", 1f,"oncomplete","ViewMyScore2","oncompletetarget",gameObject));
	}
	
	public void ViewMyScore2(){
		iTween.MoveTo (GameObject.Find ("MyScore"), iTween.Hash ("x", 0f, "time", 1f));
	}

}
