/*
 * Handles a drop tile. While GameManager's time flag is set, DropErase makes the sprite opaque and
 * starts the DropAttack coroutine. That coroutine flies the tile to the enemy over half a second,
 * then destroys it and has GameManager refill its slot and count an attack.
 */
using UnityEngine;
using System.Collections;
/*
 * 重力落下
 */
public class DropDestroy_backup151118 : MonoBehaviour
{
	public int myNum;               //このオブジェクトの数字
	public bool timeflg = true; //タッチしてるか
	// Use this for initialization
	void Start () {
		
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
		// Captured before the move so that the refill uses the tile's original name and slot.
		string thisname = name;
		float thisx = transform.position.x;
		float thisy = transform.position.y;
		GameObject em1 = GameObject.Find("enemy");
		float tox1 = em1.transform.position.x;
		float toy1 = em1.transform.position.y;
		
		iTween.MoveTo(gameObject, iTween.Hash("x", tox1, "y", toy1, "time", 0.5f, "delay", 0f));

		gameObject.GetComponent<CircleCollider2D>().enabled = false;
		
		GameObject go=GameObject.Find("GameManager");
		GameManager gm = go.GetComponent(typeof(GameManager)) as GameManager;

		yield return new WaitForSeconds (0.5f);
		Destroy( gameObject);

		gm.MakeDrops(thisname,thisx,thisy);
		gm.AddAttackNum();
	}
}
