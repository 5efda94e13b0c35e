using UnityEngine;
using UnityEngine.UI;

//<summary>
//エフェクトがフェードしてくもの
//<summary>


public class ComboView : MonoBehaviour {

	private float alpha;

	void Start () {
	
	}
	
	/// <summary>
	/// 透明度１までは完全が表示する
	/// </summary>
	void Update () {
		if (alpha < 1) {
						alpha += 0.01f;
				}
	}
}
