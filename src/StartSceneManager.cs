/*
 * Start-screen controller. On scene start it loads saved progress and settings from PlayerPrefs
 * into the static GlobalInfo fields, seeds defaults on the first launch, applies the sound setting
 * and shows a notice when the internet is unreachable. Score and the consecutive-death count are
 * reset to 0 each time this screen starts. Its button handlers play a click, toggle sound, or move
 * to another scene after a half-second delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StartSceneManager : MonoBehaviour {
	
	public GameObject messagePanel;
	
	public GameObject soundOnBtn;
	public GameObject soundOffBtn;
	
	public AudioSource buttonSound;
	
	public GameObject notification;
	
	public int time = 3;
	void Start () {
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			notification.SetActive(true);
		}
		else
		{
			notification.SetActive(false);
		}
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so on a first launch every value read
		// here is 0 until the block below overwrites it.
		GlobalInfo.coin = PlayerPrefs.GetInt("coin");
		GlobalInfo.avatar_selected = PlayerPrefs.GetInt("avatar_selected");
		GlobalInfo.avatar_locked = new int[GlobalInfo.AVATAR_COUNT];
		GlobalInfo.bg_selected = PlayerPrefs.GetInt("bg_selected");
		GlobalInfo.bg_locked = new int[GlobalInfo.BG_COUNT];
		
		GlobalInfo.tutorial =  PlayerPrefs.GetInt("tutorial");
		
		GlobalInfo.best = PlayerPrefs.GetInt("best");
		GlobalInfo.score = 0;
		GlobalInfo.conseqDeathCount = 0;
		
		GlobalInfo.soundOnOff = PlayerPrefs.GetInt("sound");
		GlobalInfo.fbUsed = PlayerPrefs.GetInt("facebook");
		GlobalInfo.videoWatched = false;
		
		for(int i=0; i<GlobalInfo.AVATAR_COUNT; i++){
			GlobalInfo.avatar_locked[i] = PlayerPrefs.GetInt("characterLocked" + i);
		}
		
		for(int i=0; i<GlobalInfo.BG_COUNT; i++){
			GlobalInfo.bg_locked[i] = PlayerPrefs.GetInt("bgLocked" + i);
		}
		
		// First launch only: sound on, avatar 0 and background 0 selected, and every avatar and
		// background stored as locked (1) except index 0 (0). The loads above run first, so these
		// defaults replace their zeros.
		int first = PlayerPrefs.GetInt("first");
	     if(first == 0) {
	          PlayerPrefs.SetInt("first",1);
			 
	          //Initialize settings as first time.
	          GlobalInfo.soundOnOff = 1;
	          PlayerPrefs.SetInt("sound", 1);
			 
	          GlobalInfo.avatar_selected = 0;
	          PlayerPrefs.SetInt("avatar_selected", 0);
		  
		 	  for(int i=0; i<GlobalInfo.AVATAR_COUNT; i++){
		 	  	GlobalInfo.avatar_locked[i] = 1;
				PlayerPrefs.SetInt("characterLocked" + i, 1);
		 	  }
		 	  GlobalInfo.avatar_locked[0] = 0;
		 	  PlayerPrefs.SetInt("characterLocked0", 0);
			 
	          GlobalInfo.bg_selected = 0;
	          PlayerPrefs.SetInt("bg_selected", 0);
			 
	          for(int i=0; i<GlobalInfo.BG_COUNT; i++){
		 	  	GlobalInfo.bg_locked[i] = 1;
				PlayerPrefs.SetInt("bgLocked" + i, 1);
		 	  }
		 	  GlobalInfo.bg_locked[0] = 0;
	          PlayerPrefs.SetInt("bgLocked0", 0);
	     }
		
		// The flag is used directly as volume: 1 plays at full volume and 0 mutes.
		AudioListener.volume = GlobalInfo.soundOnOff;
		
		SetCoinCountText();
		
		// WaitForSeconds in ChangeScene uses scaled time, so a time scale of 0 would keep scene
		// changes from ever finishing.
		Time.timeScale = 1f;
		
		soundOnBtn.SetActive(GlobalInfo.soundOnOff == 1);
		soundOffBtn.SetActive(GlobalInfo.soundOnOff == 0);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void onMessageButtonPressed()
	{
		messagePanel.SetActive(false);
	}
	
	public void onPlayButtonPressed()
	{
		playButtonSound();
		GlobalInfo.showSelectScreen = false;
		StartCoroutine(ChangeScene("Main"));
	}
	
	/// <summary>
	/// Loads the same scene as the play button; only the showSelectScreen flag differs.
	/// </summary>
	public void onAvatarButtonPressed(){
		playButtonSound();
		GlobalInfo.showSelectScreen = true;
		StartCoroutine(ChangeScene("Main"));
	}
	
	public void onSoundOnOffButtonPressed(bool soundOn)
	{
		playButtonSound();
		
		// Both the static flag and the stored preference are updated, so the choice is what Start
		// reads on the next launch.
		GlobalInfo.soundOnOff = soundOn ? 1 : 0;
		PlayerPrefs.SetInt("sound", GlobalInfo.soundOnOff);
		
		soundOnBtn.SetActive(soundOn);
		soundOffBtn.SetActive(!soundOn);
	
		AudioListener.volume = GlobalInfo.soundOnOff ;
	}
	
	public void onLeaderboardButtonPressed()
	{
		playButtonSound();
	}
	
	public void onStoreButtonPressed()
	{
		playButtonSound();
		StartCoroutine(ChangeScene("Store"));
	}
	
	public void onRateButtonPressed()
	{
		playButtonSound();
	}
	
	public void onShareButtonPressed()
	{
		playButtonSound();
	}
	
	public void onInfoButtonPressed()
	{
		playButtonSound();
		StartCoroutine(ChangeScene("About"));
	}

	IEnumerator ChangeScene(string sceneName)
	{
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(sceneName);
	}
	
	void SetCoinCountText()
	{
		// Needs an active object named CoinCount with a Text component in the scene.
		GameObject.Find("CoinCount").GetComponent<Text>().text = GlobalInfo.coin + "";
	}
	
	void playButtonSound()
	{
		buttonSound.PlayOneShot(buttonSound.clip);
	}
}
