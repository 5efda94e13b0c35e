using UnityEngine;
/*
 * Attackと連動して動く
 */

public class Effect : MonoBehaviour {
	public AudioSource audioSource;				//audioSourceの挿入
	public AudioClip effect;					//Audioの登録
	// Use this for initialization
	void Start () {
		ParticleSystem ef = GetComponent<ParticleSystem>();
		Destroy (gameObject,ef.duration);
		audioSource=GetComponent<AudioSource>();
		audioSource.PlayOneShot(effect);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
