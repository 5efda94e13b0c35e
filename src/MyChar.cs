/*
 * Caches the Animator in Awake for private methods that each play one named state; DamageEffect
 * shakes the object by 0.1 on x and y for 0.3 seconds through iTween.
 */
using UnityEngine;

/// <summary>
/// 自キャラ：GameManagerから呼ばれてアニメを切り替える
/// </summary>
public class MyChar : MonoBehaviour {
	private Animator anime;

	void Awake () {
		anime = GetComponent<Animator>();
	}

	//ダメージでゆれる
	void DamageEffect () {
		iTween.ShakePosition(gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "time", 0.3f));
	}

	void ChangeAnime01 () {
		anime.Play("mychar01");
	}

	void ChangeAnime02 () {
		anime.Play("mychar02");
	}

	void ChangeAnime04 () {
		anime.Play("mychar04");
	}

	void ChangeAnime06 () {
		anime.Play("mychar06");
	}

	void ChangeAnime07 () {
		anime.Play("mychar07");
	}
}
