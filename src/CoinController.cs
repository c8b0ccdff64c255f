using UnityEngine;

public class CoinController : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		// Survives scene loads, so this object persists across every scene.
		DontDestroyOnLoad(this.gameObject);
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
