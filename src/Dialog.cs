/*
 * Fills its Text from EventManager.ReturnEventText on Start; CloseDialog destroys the dialog's
 * whole GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ダイアログ：EventManagerのテキストを表示して、閉じるボタンで消える
/// </summary>
public class Dialog : MonoBehaviour {
	public Text DialogText;

	void Start () {
		DialogText.text = EventManager.ReturnEventText();
	}

	public void CloseDialog () {
		Destroy(gameObject);
	}
}
