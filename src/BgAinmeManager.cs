/*
 * Animates a background in one of four modes chosen by type, each a chain of iTween tweens whose
 * oncomplete callback starts the next step on this object. Modes 0 and 1 loop a scroll on y or x,
 * mode 2 moves once on y, and mode 3 zooms a separate sprite named animebg. Update pauses and
 * resumes them every frame.
 */
using UnityEngine;

public class BgAinmeManager : MonoBehaviour {

	public int type;
	/// <summary>
	/// Base scale of the zoom sprite; used only in mode 3.
	/// </summary>
	public float start;
	public float end;
	/// <summary>
	/// Coordinate that the looping scroll modes jump back to before each new run toward end.
	/// </summary>
	public float restart;
	/// <summary>
	/// Duration in seconds of one full scroll run or one zoom step.
	/// </summary>
	public float speed;
	public Sprite bg;
	private bool timeflg;
	private Vector3 thispos;

	/*
	 * 背景アニメ制御　0=縦移動ループ　1=横移動左右　2=縦移動上下　3=ズーム移動
	 */

	// Use this for initialization
	void Start () {
		thispos = transform.position;
		if(type==1){
			// The first run lasts speed/2 and later runs last speed; with speed 10, the first run
			// takes 5 seconds and each later one 10.
			iTween.MoveTo(this.gameObject,
				iTween.Hash("x",end,"time",speed/2,
					"easetype",iTween.EaseType.linear,
					"oncomplete","ScrollX2","oncompletetarget",this.gameObject));
		}else if(type==2){
			iTween.MoveTo(this.gameObject,
				iTween.Hash("y",end,"time",speed,
					"easetype",iTween.EaseType.linear));
		}else if(type==3){
			// The zoom sprite is a new object under the root, drawn at sorting order -10, and is
			// set at once to scale start and to this position.
			var clone = new GameObject();
			var root = this.transform.root.gameObject;
			clone.transform.parent = root.transform;	
			clone.AddComponent<SpriteRenderer>().sprite = bg;
			clone.GetComponent<SpriteRenderer>().sortingOrder= -10;
			clone.name = "animebg";
			iTween.ScaleTo(GameObject.Find("animebg"),
				iTween.Hash("x",start,"y",start,"time",0));
			iTween.MoveTo(GameObject.Find("animebg"),
				iTween.Hash("x",thispos.x,"y",thispos.y,"time",0,"oncomplete","ZoomScroll1","oncompletetarget",this.gameObject));
		}else{
			iTween.MoveTo(this.gameObject,
				iTween.Hash("y",end,"time",speed/2,
					"easetype",iTween.EaseType.linear,
					"oncomplete","ScrollY2","oncompletetarget",this.gameObject));
		}
	}
	void ScrollX2(){
		iTween.MoveTo(this.gameObject,
			iTween.Hash("x",restart,"time",0f,
				"easetype",iTween.EaseType.linear,
				"oncomplete","Scroll3X","oncompletetarget",this.gameObject));
	}
	void ScrollY2(){
		iTween.MoveTo(this.gameObject,
			iTween.Hash("y",restart,"time",0f,
				"easetype",iTween.EaseType.linear,
				"oncomplete","Scroll3Y","oncompletetarget",this.gameObject));
	}
	void Scroll3X(){
		iTween.MoveTo(this.gameObject,
			iTween.Hash("x",end,"time",speed,
				"easetype",iTween.EaseType.linear,
				"oncomplete","ScrollX2","oncompletetarget",this.gameObject));
	}
	void Scroll3Y(){
		iTween.MoveTo(this.gameObject,
			iTween.Hash("y",end,"time",speed,
				"easetype",iTween.EaseType.linear,
				"oncomplete","ScrollY2","oncompletetarget",this.gameObject));
	}
	/// <summary>
	/// Steps 1 to 4 scale the sprite to 1.25, 1.5, 1.75 and 2 times start, while it rises to 1 unit
	/// above the start and then to 2. With start 2, the scales are 2.5, 3, 3.5 and 4.
	/// </summary>
	void ZoomScroll1(){
		iTween.ScaleTo(GameObject.Find("animebg"),
			iTween.Hash("x",start*1.25,"y",start*1.25,"time",speed,"easetype", iTween.EaseType.easeInCubic));
		iTween.MoveTo(GameObject.Find("animebg"),
			iTween.Hash("y",thispos.y+1d,"time",speed,"easetype",iTween.EaseType.easeInCubic,"oncomplete","ZoomScroll2","oncompletetarget",this.gameObject));
	}
	void ZoomScroll2(){
		iTween.ScaleTo(GameObject.Find("animebg"),
			iTween.Hash("x",start*1.5,"y",start*1.5,"time",speed,"easetype", iTween.EaseType.easeOutCubic));
		iTween.MoveTo(GameObject.Find("animebg"),
			iTween.Hash("y",thispos.y+1f,"time",speed,"easetype",iTween.EaseType.easeOutCubic,"oncomplete","ZoomScroll3","oncompletetarget",this.gameObject));
	}
	void ZoomScroll3(){
		iTween.ScaleTo(GameObject.Find("animebg"),
			iTween.Hash("x",start*1.75,"y",start*1.75,"time",speed,"easetype", iTween.EaseType.easeInCubic));
		iTween.MoveTo(GameObject.Find("animebg"),
			iTween.Hash("y",thispos.y+2d,"time",speed,"easetype",iTween.EaseType.easeInCubic,"oncomplete","ZoomScroll4","oncompletetarget",this.gameObject));
	}
	void ZoomScroll4(){
		iTween.ScaleTo(GameObject.Find("animebg"),
			iTween.Hash("x",start*2d,"y",start*2d,"time",speed,"easetype", iTween.EaseType.easeOutCubic));
		// Fades the sprite to transparent during the last step.
		iTween.FadeTo(GameObject.Find("animebg"),
			iTween.Hash("a",0,"time",speed,"easetype",iTween.EaseType.easeInCubic));
		iTween.MoveTo(GameObject.Find("animebg"),
			iTween.Hash("y",thispos.y+2f,"time",speed,"easetype",iTween.EaseType.easeOutCubic,"oncomplete","ZoomScroll5","oncompletetarget",this.gameObject));
	}
	/// <summary>
	/// Resets scale, alpha and position at once; ZoomScroll6 then repeats step 1 and goes back to
	/// ZoomScroll2, closing the loop.
	/// </summary>
	void ZoomScroll5(){
		iTween.ScaleTo(GameObject.Find("animebg"),
			iTween.Hash("x",start,"y",start,"time",0));
		iTween.FadeTo(GameObject.Find("animebg"),
			iTween.Hash("a",1,"time",0));
		iTween.MoveTo(GameObject.Find("animebg"),
			iTween.Hash("x",thispos.x,"y",thispos.y,"time",0,"oncomplete","ZoomScroll6","oncompletetarget",this.gameObject));
	}
	void ZoomScroll6(){
		iTween.ScaleTo(GameObject.Find("animebg"),
			iTween.Hash("x",start*1.25,"y",start*1.25,"time",speed,"easetype", iTween.EaseType.easeInCubic));
		iTween.MoveTo(GameObject.Find("animebg"),
			iTween.Hash("y",thispos.y+1d,"time",speed,"easetype",iTween.EaseType.easeInCubic,"oncomplete","ZoomScroll2","oncompletetarget",this.gameObject));
	}

	// Update is called once per frame
	void Update () {
		timeflg = GameManager.timeflg;
		// Mode 3 pauses its animebg sprite while an object named enemy exists; the other modes
		// follow GameManager.timeflg.
		if(type==3){
			var enemy = GameObject.Find("enemy");
			if(!enemy){
				iTween.Resume(GameObject.Find("animebg"));
			}else{
				iTween.Pause(GameObject.Find("animebg"));
			}
		}else{
			if(timeflg){
				iTween.Resume(this.gameObject);
			}else{
				iTween.Pause(this.gameObject);
			}
		}
	}
}
