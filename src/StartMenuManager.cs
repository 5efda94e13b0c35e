/*
 * Opening sequence. Without a stored username it shows the Dialog01 nickname prompt, then chains
 * mask fades and loads the title scene by itself unless the dialog is still open; in that case
 * OnPushButton changes the scene.
 */
using UnityEngine;

public class StartMenuManager : MonoBehaviour
{
	void Awake()
	{
		string name = DataManager.GetString("username");

		if(name==string.Empty){
			EventManager.ChangeEventText("Player's game score will  be displayed in the world rankings.\n"+
			                             "If you want to display your name in the ranking, please enter your nickname.\n"+
			                             "If you don't want to display your name, you do not need to enter anything.\n" +
										"ゲームの成績が全国ランキングに表示されます。ランキングにあなたの名前を表示したい場合、ニックネームを入力してください。名前を表示したくない場合は未入力で送信してください。");
			// Renaming drops the "(Clone)" suffix so Awake3 can find the dialog by name.
			GameObject dialog = Instantiate(Resources.Load("Prefabs/Dialog01")) as GameObject;			dialog.name = "Dialog01";		}

		// The chain runs 0.5 s here, then a 1.5 s hold at alpha 0 in Awake2, then 0.5 s to opaque
		// in Awake3, 2.5 s in all.
		iTween.FadeTo (GameObject.Find ("mask"), iTween.Hash ("alpha", 0.0f, 
			"time", 0.5f,
			"oncomplete", "Awake2",
			"oncompletetarget", this.gameObject)
		               );

		
	}
	void Awake2(){
		iTween.FadeTo (GameObject.Find ("mask"), iTween.Hash ("alpha", 0.0f, 
			"time", 1.5f,
			"oncomplete", "Awake3",
			"oncompletetarget", this.gameObject)
		               );
	}
	void Awake3(){
		// This is checked only once; if the dialog still exists, the chain ends here.
		if(!GameObject.Find("Dialog01")){
			iTween.FadeTo (GameObject.Find ("mask"), iTween.Hash ("alpha", 1.0f, 
				"time", 0.5f,
				"oncomplete", "NextScene",
				"oncompletetarget", this.gameObject)
				               );

		}
	}
	void Start ()
	{
	}


	void Update () {
	}

	public void OnPushButton(){
		SoundManager.Instance.PlaySE("SE04");
		iTween.FadeTo (GameObject.Find ("mask"), iTween.Hash ("alpha", 1.0f, 
			"time", 1.0f,
			"oncomplete", "NextScene",
			"oncompletetarget", this.gameObject)
		               );
		
	}
	
	void NextScene()
	{
		Application.LoadLevel("02_title160401");
	}
}
