using UnityEngine;
/*
 * 炎
 */

public class Effect10 : MonoBehaviour {
	public AudioSource audioSource;				//audioSourceの挿入
	public AudioClip effect;					//Audioの登録
	// Use this for initialization
	void Start () {
		audioSource=GetComponent<AudioSource>();
		audioSource.PlayOneShot(effect);
		iTween.FadeTo(gameObject, iTween.Hash("a", 0f, "time", 1f,"oncomplete", "Complete", "oncompletetarget", gameObject));
	}
	void Complete(){
		Destroy (gameObject);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
