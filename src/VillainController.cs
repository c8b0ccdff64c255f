using UnityEngine;

public class VillainController : MonoBehaviour {
	bool landing;
	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody2D>().gravityScale = 0.15625f * Screen.width;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// landing makes VillainShoot fire once, on the first collision of any kind.
	/// </summary>
	void OnCollisionEnter2D(Collision2D collision)
	{
		if(!landing){
			landing = true;
			GameObject.Find("GameManager").SendMessage("VillainShoot", SendMessageOptions.DontRequireReceiver);
		}
	}
}
