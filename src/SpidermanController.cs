/*
 * Drives the player character. A tap on the left half of the screen jumps, up to a double jump. A
 * tap on the right half asks the GameManager object whether a swing is allowed, then freezes the
 * physics body, and releasing the button ends the swing. A small state machine in playerState,
 * together with jumpCount, decides which inputs apply, and collisions are sorted by tag into
 * death, end of swing or landing. Public setters let other objects supply the jump force, swing
 * permission and positions, and the GameManager object is told about swings, coins and death by
 * message name.
 */
using UnityEngine;

public class SpidermanController : MonoBehaviour {
		
	public AudioSource jumpSound;
	public AudioSource swingSound;
	public AudioSource deathSound;
	
	// states
	const int RUNNING = 0;
	const int JUMPING = 1;
	const int SWINGING = 2;
	const int FALLING = 3;
	
	bool canJump = true;
	bool canSwing = true;
	int jumpCount = 0;
	float force = 0f; // jump force
	
	int playerState;
	bool haveToJump;
	bool dieFlag = false; // To call DieEvent at last once

	
	//Animation and Physical
	Animator characterAnim;
	
	void Awake(){
	}
	
	// Use this for initialization
	void Start () {
		characterAnim = GetComponent<Animator>();
		SetCharacter();
		
		playerState = RUNNING;
		jumpCount = 0;
		
		// Gravity is tied to screen width: 0.15625 × 640 px gives 100, and ExitSwing uses half of
		// that.
		GetComponent<Rigidbody2D>().gravityScale = 0.15625f * Screen.width;
	}
	
	void SetCharacter(){
		characterAnim.SetInteger("SpidermanType", GlobalInfo.avatar_selected);
	}
	
	// Update is called once per frame
	void Update () {
		if(dieFlag) return; // Avoid DieEvent being called more than once at a Frame
		
		// Falling below local y -350 calls Die once; dieFlag then makes every later Update return
		// at the top until Revive clears it.
		if(transform.localPosition.y < -350f && !dieFlag)
		{
			Die(); // When Spiderman Fell down to the movable bottom of the screen
			dieFlag = true;
		}
		
		if(!characterAnim.enabled) return; // When Spiderman Died
		if(Input.GetMouseButtonDown(0))
		{
			// Presses at or above 625 px from the bottom of the screen are ignored for movement.
			if(Input.mousePosition.y < 625f)
			{
				if(Input.mousePosition.x < Screen.width / 2) // If Click the left side of the Screen -> JUMP!
				{
					// Jumping out of a swing first restores physics and sets FALLING, so the jump
					// check below accepts it.
					if(playerState == SWINGING) 
					{
						ExitSwing();
					}
					
					GetComponent<Rigidbody2D>().gravityScale = 0.15625f * Screen.width;
					// Trace: a tap while RUNNING gives jumpCount 1 and JUMPING, a second tap in
					// the air gives 2, and a third is ignored until a landing resets the count.
					// Velocity is zeroed first so each jump's force starts from rest.
					if(playerState == RUNNING || playerState == FALLING || (playerState == JUMPING && jumpCount < 2))
					{
						playSound(jumpSound);
						
						GetComponent<Rigidbody2D>().velocity = Vector2.zero;
						GetComponent<Rigidbody2D>().AddForce(Vector2.up * force);
						
						characterAnim.SetBool("IsJumping", true);
					
						jumpCount ++;
						playerState = JUMPING;
					}
					
				}
				else // If Click the right side of the Screen -> SWING!
				{
					if(playerState != SWINGING)
					{
						GetComponent<Rigidbody2D>().gravityScale = 0.15625f * Screen.width;
						// SendMessage runs any CanSwing receiver immediately, so canSwing below
						// already reflects a SetCanSwing call made during it.
						GameObject.Find("GameManager").SendMessage("CanSwing", transform.localPosition, SendMessageOptions.DontRequireReceiver); 
						
						if(canSwing)
						{
							characterAnim.SetBool("IsSwing", true);
							playerState = SWINGING;

							GetComponent<Rigidbody2D>().velocity = new Vector2();
							// With simulation off the body ignores gravity and collisions, so
							// during a swing it moves only through transform changes such as
							// SetSpidermanPos.
							GetComponent<Rigidbody2D>().simulated = false;					
							
							playSound(swingSound);
						}
					}
				}
			}
		}
		if(Input.GetMouseButtonUp(0))
		{
			// Releasing the button ends a swing; a release in any other state does nothing.
			if(playerState == SWINGING) ExitSwing();
		}
	}
	
	void playSound(AudioSource audio){
		audio.PlayOneShot(audio.clip);
	}
	
	/// <summary>
	/// Any collider whose tag is not listed here counts as ground: it restores normal gravity, sets
	/// RUNNING and clears jumpCount, so two jumps are available again.
	/// </summary>
	void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.collider.CompareTag("WebCol")) // Meant the Distance between Spiderman and HangPoint
		{
			// DO NOTHING
		}
		else if(collision.collider.CompareTag("DieCol"))
		{
			Die(); 
		}
		else if(collision.collider.CompareTag("Villain"))
		{
			Die();
		}
		else if(collision.collider.CompareTag("FallCol"))
		{
			// Hitting FallCol while swinging gives both jumps back. In every state it calls
			// ExitSwing, which sets FALLING with half gravity.
			if(playerState == SWINGING)
				jumpCount = 0;
			ExitSwing();
		}
		else
		{
			GetComponent<Rigidbody2D>().gravityScale = 0.15625f * Screen.width;
			
			playerState = RUNNING;
			characterAnim.SetBool("IsJumping", false);
			jumpCount = 0;
		}
	}
	
	void  OnTriggerEnter2D(Collider2D collider) {
		if(collider.CompareTag("CoinCol")){
			GameObject.Find("GameManager").SendMessage("EatCoin", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Disabling the animator is what makes Update stop reading input, and turning off simulation
	/// freezes the body before the GameManager object is notified.
	/// </summary>
	public void Die()
	{
		playSound(deathSound);
		
		characterAnim.enabled = false;
		GetComponent<Rigidbody2D>().simulated = false;
		GameObject.Find("GameManager").SendMessage("SpidermanDie", SendMessageOptions.DontRequireReceiver); 
	}
	
	/// <summary>
	/// Undoes Die and clears dieFlag so the fall check in Update runs again; jumpCount is left
	/// unchanged.
	/// </summary>
	void Revive()
	{
		dieFlag = false;
		playerState = RUNNING;
		characterAnim.enabled = true;
		characterAnim.SetBool("IsJumping", false);
		GetComponent<Rigidbody2D>().simulated = true;
	}
	
	public void SetPlayerInitPos(float startY) // Called from GameManager.SendMessage() In the beginning of game
	{
		transform.localPosition =  new Vector3(-150f, startY, 0f); // Set initial position high
	}
	
	/// <summary>
	/// Force used by AddForce on every jump; it stays 0 until set, so earlier jumps apply no upward
	/// force.
	/// </summary>
	public void SetJumpForce(float f)
	{
		force = f;
	}
	
	public void SetCanSwing(bool can){
		canSwing = can;
	}
	
	public void SetHaveToJump(bool htj)
	{
		haveToJump = htj;
	}
	
	public void SetSpidermanPos(Vector3 newPos)
	{
		transform.localPosition = newPos;
	}
	
	public void IncSpidermanPosY(float deltaY)
	{
		Vector3 tmp = transform.localPosition;
		transform.localPosition = new Vector3(tmp.x, tmp.y + deltaY, tmp.z);
	}
	
	/// <summary>
	/// Moves from any state to FALLING with half gravity (0.5 × 0.15625 × width, e.g. 50 at 640
	/// px), re-enables physics from rest and notifies the GameManager object.
	/// </summary>
	public void ExitSwing()
	{
		GetComponent<Rigidbody2D>().gravityScale = 0.5f * 0.15625f * Screen.width;
		playerState = FALLING;
		characterAnim.SetBool("IsSwing", false);
		characterAnim.SetBool("IsJumping", true);
		GetComponent<Rigidbody2D>().simulated = true;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		
		GameObject.Find("GameManager").SendMessage("ExitSwing", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Pausing freezes both the body and the animator, and the disabled animator also blocks input
	/// in Update; resuming reapplies the selected avatar type.
	/// </summary>
	void PauseGame(bool bPause){
		GetComponent<Rigidbody2D>().simulated = !bPause; // Set opposite from bPause
		characterAnim.enabled = !bPause;
		
		if(!bPause) SetCharacter();
	}
}
