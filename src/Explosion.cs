using UnityEngine;

public class Explosion : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Destroy (gameObject, 2);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
