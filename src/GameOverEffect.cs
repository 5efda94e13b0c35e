using UnityEngine;

public class GameOverEffect : MonoBehaviour {

	//エフェクトを格納
	public GameObject effect;
	private int heartpoint;

	// Use this for initialization
	void Start ()
	{
		GameManager.StartPoseMenu();
		MakeExplosion();
		heartpoint = DataManager.heartpoint;
		if (heartpoint<10)
		{
			Debug.Log("heartpoint"+heartpoint);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	//一定時間ごとにエフェクトを発生
	void MakeExplosion()
	{
		//X軸とY軸をランダムで決めちゃいます
		float x = Random.Range (-2.0f, 2.0f);
		float y = Random.Range (-2.0f, 4.0f);
		
		//エフェクトを発生
		GameObject fw = Instantiate (effect);
		Vector3 tmp = fw.transform.position;
		tmp.x = x;
		tmp.y = y;
		fw.transform.position = tmp;
		
		//一定間隔でエフェクトを発生
		float interval = Random.Range(0.25f,1.0f);
		Invoke ("MakeExplosion",interval);
	}
	
}
