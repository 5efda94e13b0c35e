/*
 * Start hides the UserPageView object when PlayerPrefs holds no player id; OpenURL plays a sound
 * and opens the player's page with the saved id and fixed map parameters.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class userpageview : MonoBehaviour {
	
	private string user_id;
	
	// Use this for initialization
	void Start () {
		user_id = PlayerPrefs.GetString("userid");
		if(user_id == string.Empty){
			GameObject.Find("UserPageView").SetActive(false);//Setting>userpage非表示
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OpenURL(){
				SoundManager.Instance.PlaySE ("SE14");
				
				string userid;
				string m001i = "&m001i=map001.png&m001n=3";
				string m002i = "&m002i=map002.png&m002n=3";
				string m003i = "&m003i=map003.png&m003n=5";
		
				// Read again at click time rather than taken from the field set in Start.
				userid = PlayerPrefs.GetString("userid");
				
		
		Application.OpenURL("http://games.example:5555/userpage/?Userid="+userid+ m001i +m002i + m003i);
	}
}
