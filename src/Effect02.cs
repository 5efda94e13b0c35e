using UnityEngine;
/*
 * Spine用連動Effect
 */

public class Effect02 : MonoBehaviour {
	public GameObject particl;		//パーティクルのプレファブ
	private int blockcount;
	// Use this for initialization
	void Start () {
		for(int i=0;i<16;i++){
			blockcount = GameObject.FindGameObjectsWithTag("Effect1").Length;
			if(blockcount<=16){
				GameObject en = Instantiate(particl);
				en.transform.position=transform.position;
				en.name="DropEffect";
			}
		
		}
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
