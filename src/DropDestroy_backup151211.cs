/*
 * Handles a drop tile that appears by shrinking from 1.5x scale and fading in over one second.
 * When DropErase runs while GameManager's time flag is set, DropAttack punches, spins and flies
 * the tile to the enemy over half a second. It then spawns the _prefab effect at the arrival
 * point, destroys the tile and has GameManager refill its original slot and count an attack.
 */
using UnityEngine;
using System.Collections;
/*
 * 重力落下
 */
public class DropDestroy_backup151211 : MonoBehaviour
{
    public int myNum;               //このオブジェクトの数字
    public Sprite[] myskins;        //見た目
    public Sprite[] mynums;         //数字の種類
    public  GameObject _prefab;
    private SpriteRenderer MainSpriteRenderer;      //このオブジェクトのやつ
    private SpriteRenderer ChildSpriteRenderer;      //子オブジェクトのやつ
    public bool timeflg = true; //タッチしてるか
   
	// Use this for initialization
	void Start () {
		iTween.ScaleFrom(gameObject, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 1f));
		iTween.FadeFrom(gameObject, iTween.Hash("alpha", 0, "time", 1f));
	}
	
	void Update () {
		timeflg=GameManager.getTimeflg();
	}
	
	//DROP確定
	void DropErase(){
		if(timeflg){
			SpriteRenderer sp1 = GetComponent<SpriteRenderer>();
			sp1.color = new Color(sp1.color.r, sp1.color.g, sp1.color.b, 1f);
			StartCoroutine("DropAttack");
		}
	}
	void OnDestroy(){
	}
	
	IEnumerator DropAttack(){
		string thisname = name;
		float thisx = transform.position.x;
		float thisy = transform.position.y;
		GameObject em1 = GameObject.Find("enemy");
		float tox1 = em1.transform.position.x;
		float toy1 = em1.transform.position.y;

		iTween.PunchScale(gameObject, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 1f));

		iTween.MoveTo(gameObject, iTween.Hash("x", tox1, "y", toy1, "time", 0.5f, "delay", 0f));
		iTween.RotateAdd(gameObject, iTween.Hash("x",360, "time", 0.5f));

		// Disabled right away so the tile cannot be hit again while it is in flight.
		gameObject.GetComponent<CircleCollider2D>().enabled = false;
		
		GameObject go = GameObject.Find("GameManager");
		GameManager gm = go.GetComponent(typeof(GameManager)) as GameManager;
		
		yield return new WaitForSeconds (0.5f);

        GameObject effect1 = Instantiate(_prefab) as GameObject;
        effect1.transform.position = transform.position;
        effect1.name = "Effect1";

		// Destroy takes effect at the end of the frame, so the calls after it still run.
		Destroy( gameObject);
		gm.MakeDrops(thisname,thisx,thisy);
		gm.AddAttackNum();
	}
}
