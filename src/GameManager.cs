/*
 * Drives the in-game UI: pause, revive, scene changes and a two-step first-run tutorial. It pauses
 * and resumes by sending PauseGame to the object named GameManager, so the receiver of that
 * message does the actual freeze. The tutorial is a timed state machine in Update: left counts
 * down to the jump prompt, and a left-half tap resumes and arms right. That leads to the swing
 * prompt, and a right-half tap ends it.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	public GameObject pausePanel;
	public GameObject revivePanel;
	public GameObject SelectCanvas;
	public GameObject SelectManager;
	public GameObject tutorialJumpPanel;
	public GameObject tutorialSwingPanel;
	public AudioSource buttonSound;

	// Tutorial
	private bool left, right, haveToJump, haveToSwing;
	private float timeLeft;

	// Use this for initialization
	void Start () {
		revivePanel.SetActive(false);
		GoogleAdsManager.googleAdsManagerInstance.RequestBanner(GoogleMobileAds.Api.AdSize.Banner,
			GoogleMobileAds.Api.AdPosition.Bottom);
		// The selection screen opens with play paused; otherwise background sound starts at once.
		if (GlobalInfo.showSelectScreen) {
			GameObject.Find("GameManager").SendMessage("PauseGame", true, SendMessageOptions.DontRequireReceiver); 
			SelectManager.SetActive(true);
			SelectCanvas.SetActive(true);
		}
		else {
			GameObject.Find("GameManager").SendMessage("PlayBgSound", SendMessageOptions.DontRequireReceiver);
			SelectManager.SetActive(false);
			SelectCanvas.SetActive(false);
		}
		// Only tutorial 0 arms the sequence; otherwise left and right stay false and the tutorial
		// code in Update never fires.
		if (GlobalInfo.tutorial == 0) {
			tutorialJumpPanel.SetActive(false);
			tutorialSwingPanel.SetActive(false);
			left = true; right = false; haveToJump = haveToSwing = false;
			timeLeft = 0.5f;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			if (haveToJump == true) {
				// Taps on the wrong half are ignored, so play stays paused until the expected side
				// is touched.
				if (Input.mousePosition.x < Screen.width / 2) {
					haveToJump = false;
    				tutorialJumpPanel.SetActive(false);
					GameObject.Find("GameManager").SendMessage("PauseGame", false, SendMessageOptions.DontRequireReceiver); 
    				right = true; timeLeft = 1.5f;
				}
			}
			if (haveToSwing == true) {
				if (Input.mousePosition.x >= Screen.width / 2) {
					haveToSwing = false;
    				tutorialSwingPanel.SetActive(false);
					GameObject.Find("GameManager").SendMessage("PauseGame", false, SendMessageOptions.DontRequireReceiver); 
					// Saving 1 keeps later runs from replaying the tutorial.
					GlobalInfo.tutorial = 1;
					PlayerPrefs.SetInt("tutorial", 1);
				}
			}
		}

		if (left) {
			timeLeft -= Time.deltaTime;
			// Example: the jump prompt appears 0.5 s after start; after that tap, 1.5 s more pass
			// before the swing prompt.
			if (timeLeft < 0.0f) {
				GameObject.Find("GameManager").SendMessage("PauseGame", true, SendMessageOptions.DontRequireReceiver); 
    			tutorialJumpPanel.SetActive(true);
    			haveToJump = true;
    			left = false;
			}
		}
		if (right) {
			timeLeft -= Time.deltaTime;
			if (timeLeft < 0.0f) {
				GameObject.Find("GameManager").SendMessage("PauseGame", true, SendMessageOptions.DontRequireReceiver); 
    			tutorialSwingPanel.SetActive(true);
    			haveToSwing = true;
    			right = false;
			}
		}
	}
	
	public void onPauseButtonPressed() {
		GoogleAdsManager.googleAdsManagerInstance.ShowBannerView();
		playButtonSound();
		GameObject.Find("GameManager").SendMessage("PauseGame", true, SendMessageOptions.DontRequireReceiver); 
		pausePanel.SetActive(true);
	}

	public void onResumeButtonPressed() {
		playButtonSound();
		GameObject.Find("GameManager").SendMessage("PauseGame", false, SendMessageOptions.DontRequireReceiver); 
		pausePanel.SetActive(false);
	}

	public void onMenuButtonPressed() {
		playButtonSound();
		StartCoroutine(ChangeScene("Start"));
	}
	/// <summary>
	/// The 0.5 s wait lets the button sound play before the scene is replaced.
	/// </summary>
	IEnumerator ChangeScene(string sceneName) {
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(sceneName);
	}

	void playButtonSound()
	{
		buttonSound.PlayOneShot(buttonSound.clip);
	}

	/// <summary>
	/// The panel is activated before SetText is sent, which fills in the revive price.
	/// </summary>
	public void OnLevelFail() {
		revivePanel.SetActive(true);
		revivePanel.SendMessage("SetText", SendMessageOptions.DontRequireReceiver);
	}

	void OnRevive() {
		revivePanel.SetActive(false);
		GameObject.Find("GameManager").SendMessage("Revive", false, SendMessageOptions.DontRequireReceiver); 
	}
}
