using UnityEngine;
/*
 * Effect4
 */
public class Effect04 : MonoBehaviour {
	public  GameObject [] particles;//玉
	private int blockcount;
	public int effectnum;
	// Use this for initialization
	void Start () {
		for(int i=0;i<effectnum;i++){
			int k = Random.Range(0,particles.Length);
			blockcount = GameObject.FindGameObjectsWithTag("Effect1").Length;
			if(blockcount<=effectnum){
				GameObject en = Instantiate(particles[k]);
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
