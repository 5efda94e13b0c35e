using UnityEngine;

public class Effect06 : MonoBehaviour {
	public GameObject effect;		//エフェクト
	public float deadtime=1.0f;		//消えるまでの時間
	// Use this for initialization
	void Start () {
		MakeExplosion ();
		Destroy(gameObject,deadtime);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void MakeExplosion(){
		SoundManager.Instance.PlaySE("SE08b");
		float x = Random.Range(-1.5f, 1.5f);		//生成位置
		float y = Random.Range(2.5f, 4.0f);
		
		GameObject obj1 = Instantiate(effect);
		Vector3 v = obj1.transform.position;
		v.x =x;
		v.y=y;
		obj1.transform.position = v;
		
		float time=Random.Range(0.25f, 1f);
		Invoke("MakeExplosion",time);
	}
}
