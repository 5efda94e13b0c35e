/*
 * Drives a life-up button whose count is the sum of free hearts and second-type hearts read from
 * DataManager. Lifeup opens the pause flow when time is running and a heart remains. LifeupOk then
 * spends one heart, or LifeupNg cancels. LifeUpdate reloads the counts after they change
 * elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeupButton : MonoBehaviour {
	
	private int heartpoint;
	private int heartpoint2;
	private int heartpointview;
	private bool timeflg;
	public Text LifeNum;
	public GameObject lifeupeffect;
	public TransactionManager TM;
	public int heartpoint_reserve;
	public int heartpoint2_reserve;
	
	void Awake()
	{
		TM = GameObject.Find("TransactionManager").GetComponent< TransactionManager >();
		TM.GetNowHeart();
		
		heartpoint = DataManager.GetInt("heartpoint");
		heartpoint2 = DataManager.GetInt("heartpoint2");
		heartpoint_reserve = DataManager.GetInt("heartpoint_reserve");
		heartpoint2_reserve = DataManager.GetInt("heartpoint2_reserve");
		
		heartpointview = heartpoint + heartpoint2;
		// With both counts zero, heartpoint becomes 1 while heartpointview stays 0, so the label
		// shows 0 and Update keeps the button dimmed.
		if (heartpointview == 0) {
			heartpoint = 1;
		}
		LifeNum.text = string.Empty + heartpointview;
	}
	
	void Update()
	{
		timeflg = GameManager.getTimeflg();
		// timeflg is refreshed every frame here, and Lifeup reads this cached value rather than
		// asking GameManager again.
		if (timeflg == false || heartpointview == 0)
		{
			GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.2f);
		}
		else
		{
			GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		}
	}
	
	public void Lifeup()
	{
		Debug.Log("life1");
		if (timeflg == true)
		{
			Debug.Log("life2");
			if (heartpointview >= 1)
			{
				Debug.Log("life3");
				GameManager.StartPoseMenu();
				GameManager.Lifeup(0.1f);
			}
			else
			{
				Debug.Log("life4");
				SoundManager.Instance.PlaySE("SE16");
			}
		}
		else
		{
			Debug.Log("life5");
			SoundManager.Instance.PlaySE("SE16");
		}
	}
	
	public void LifeupOk()
	{
		Debug.Log("life6");
		// Free hearts are spent before second-type hearts. Each spend lowers that count, its
		// reserve and the TransactionManager record by one, so counts of 2 free and 3 second-type
		// become 1 and 3 after one call.
		if (heartpoint > 0) {
			Debug.Log("life6a");
			heartpoint--;
			heartpoint_reserve--;
			DataManager.SetInt ("heartpoint_reserve", heartpoint_reserve);
			TM = GameObject.Find ("TransactionManager").GetComponent< TransactionManager > ();
			TM.TransactionFreeHeart (-1);
			DataManager.SetInt ("heartpoint", heartpoint);
		} else if (heartpoint2 > 0) {
			Debug.Log("life6b");
			heartpoint2--;
			heartpoint2_reserve--;
			DataManager.SetInt ("heartpoint2_reserve", heartpoint2_reserve);
			TM = GameObject.Find ("TransactionManager").GetComponent< TransactionManager > ();
			TM.TransactionBuyHeart2 (-1);
			DataManager.SetInt ("heartpoint2", heartpoint2);
		}
		// The shown total drops even when neither branch above ran.
		heartpointview--;
		LifeNum.text = string.Empty + heartpointview;
		if (heartpoint == 0)
		{
			Debug.Log("life7");
			GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.2f);
		}
		SoundManager.Instance.PlaySE("SE28");
		Instantiate(lifeupeffect);
		GameManager.EndPoseMenu();
	}
	
	public void LifeupNg()
	{
		Debug.Log("life8");
		SoundManager.Instance.PlaySE("SE16");
		GameManager.EndPoseMenu();
	}
	
    public void LifeUpdate()
    {
		heartpoint = DataManager.GetInt("heartpoint");
		heartpoint2 = DataManager.GetInt("heartpoint2");
		heartpointview = heartpoint + heartpoint2;
		LifeNum.text = string.Empty + heartpointview;
	}
	
}
