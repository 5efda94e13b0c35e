using UnityEngine;
public class Effect07_snow2 : MonoBehaviour {
	public GameObject effect;					//雪
	// Use this for initialization
	void Start () {
		float time = Random.Range(1.0f, 3f);
		Invoke("MakeSnow",time);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void MakeSnow(){
		float x = Random.Range(-3f, 1.5f);		//雪生成位置
		float y = Random.Range(3f, 4.8f);
		
		GameObject obj1 = Instantiate(effect);
		Vector3 v = obj1.transform.position;
		v.x =x;
		v.y=y;
		obj1.transform.position = v;
		
		float time=Random.Range(1.0f, 1.5f);
		
		Invoke("MakeSnow",time);
	}
}
