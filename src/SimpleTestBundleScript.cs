/*
 * Logs this object's name between plus-sign markers when it starts.
 */
using UnityEngine;

public class SimpleTestBundleScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log ( " +++++ " + this.name + " +++++ ");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
