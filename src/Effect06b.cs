using UnityEngine;

public class Effect06b : MonoBehaviour {
	public GameObject effect;		//エフェクト
	// Use this for initialization
	void Start () {
		MakeExplosion ();
		Destroy(gameObject,1f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void MakeExplosion(){
		GameObject obj1 = Instantiate(effect);

		Vector3 enpos=GameObject.Find ("enemy").transform.position;
		Vector3 v = obj1.transform.localScale;
		v.x = 0.5f;
		v.y = 0.5f;
		obj1.transform.position = enpos;
		obj1.transform.localScale=v;
	}
}
