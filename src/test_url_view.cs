/*
 * OpenURL opens the news page in the browser; OpenStaffRollURL hands the staffroll text to
 * EventManager, then spawns the auto-scrolling dialog named Dialog01.
 */
using UnityEngine;

public class test_url_view : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	//ニュースページ
	public void OpenURL(){
		Application.OpenURL("http://news.example");
	}
	public void OpenStaffRollURL(){
		TextAsset item_text = Resources.Load("staffroll") as TextAsset;
		// Concatenation uses the TextAsset's ToString, which returns its text.
		string tex = string.Empty + item_text;
		EventManager.ChangeEventText(tex);
		
		GameObject mydialog = Instantiate(Resources.Load("Prefabs/DialogAutoScroll")) as GameObject;
		mydialog.name = "Dialog01";
	}
	}
