using UnityEngine;

public class EmptyManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Resets the game-over link rotation before the first scene is entered.
		GlobalInfo.deathCount = 0;
		Application.LoadLevel("Start");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
