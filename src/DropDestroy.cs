/*
 * Controls one drop tile: it grows in from a tenth of its size and copies GameManager's time flag
 * every frame. When DropErase runs while that flag is set, the tile flies to a fixed point. It
 * then destroys itself and asks GameManager to make a replacement drop and count an attack. Name
 * and position are saved in Start, so the replacement goes to the tile's original slot rather than
 * to where the tween ended.
 */
using UnityEngine;
/*
 * 重力落下
 */
public class DropDestroy : MonoBehaviour
{
	//内部変数
    public int myNum;               //このオブジェクトの数字
    public int dropskill;               //スキル
    public Sprite[] myskins;        //見た目
    public TextMesh num;     //このオブジェクトの持っている数字
    public GameObject lifeupeffect;         //HPup用エフェクト
    private SpriteRenderer MainSpriteRenderer;      //このオブジェクトのやつ
    private SpriteRenderer ChildSpriteRenderer;      //子オブジェクトのやつ
    public bool timeflg = true; //タッチしてるか
	private string thisname;
	private float thisx;
	private float thisy;

	// Use this for initialization
	void Start () {
		// These are cached here because, by the time DropAttackFinish runs, the tile has already
		// been moved to (0, -2.45).
		thisname=name;
		thisx=transform.position.x;
		thisy=transform.position.y;
		GameObject yaji1 = transform.FindChild ("Mynum").gameObject;
		iTween.ScaleFrom(gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "time", 1f));
	}
	
	void Update () {
		timeflg=GameManager.getTimeflg();
	}

	//数字を取る
	void GetNum(int n){
		num.text = ""+n;
	}

	//DROP確定
	void DropErase(){
		if(timeflg){
			GameManager.StartPoseMenu();
			SpriteRenderer sp1 = GetComponent<SpriteRenderer>();
			sp1.color = new Color(sp1.color.r, sp1.color.g, sp1.color.b, 1f);
			GameObject em1 = GameObject.Find("enemy");
			float tox1 = em1.transform.position.x;
			float toy1 = em1.transform.position.y;
			gameObject.GetComponent<CircleCollider2D>().enabled = false;
			iTween.MoveTo(gameObject, iTween.Hash("x", 0, "y", -2.45, "time", 1f, "delay", 0f,"oncomplete","DropAttackFinish", "oncompletetarget", gameObject));

			if(dropskill==1){		//お菓子が原因のHP回復
				// Heals only while HP is below full (1), adding 0.05 per candy drop.
				if(GameManager.userhp<1f){
					SoundManager.Instance.PlaySE("SE28");
					Instantiate(lifeupeffect);
					GameManager.Lifeupdate(0.05f);
				}
			}
		}
	}
	void DropReSize(float n){
		iTween.ScaleFrom(gameObject, iTween.Hash("x", n, "y", n, "time", 0f));
	}
	void OnDestroy(){
	}

	void DropAttackFinish(){
		Destroy(gameObject);
		GameObject go = GameObject.Find("GameManager");
		GameManager gm = go.GetComponent(typeof(GameManager)) as GameManager;
		gm.MakeDrops(thisname,thisx,thisy);
		gm.AddAttackNum();
	}


}
