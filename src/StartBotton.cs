using UnityEngine;
using UnityEngine.SceneManagement;

public class StartBotton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown(){
		Application.LoadLevel("puzzle_test_stageselect_151204");
	}
}
