/*
 * Prices and performs a revive after a death. SetText computes the coin cost, the coin or video
 * button sends OnRevive to GameManager, and closing ends the streak and loads the game-over scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveManager : MonoBehaviour {
	public Text coin;
	private int coinRequire;
	public AudioSource buttonSound;
	public GameObject videoButton;

	// Use this for initialization
	void Start () {
	}

	void SetText() {
		int video = GlobalInfo.videoWatched ? 1 : 0;
		print (GlobalInfo.conseqDeathCount.ToString() + ':' + video);
		// Cost doubles per consecutive death and a watched video lowers the exponent by one:
		// streak 0 costs 1, streak 2 costs 4, or 2 after a video.
		coinRequire = (int)Mathf.Pow(2, GlobalInfo.conseqDeathCount - video);
		coin.text = coinRequire.ToString();
		GlobalInfo.conseqDeathCount++;
		if (GlobalInfo.videoWatched) {
			videoButton.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnCoinButtonPressed() {
		if (GlobalInfo.coin >= coinRequire) {
			GlobalInfo.coin -= coinRequire; 
			PlayerPrefs.SetInt("coin", GlobalInfo.coin);
			GameObject.Find("CoinCount").GetComponent<Text>().text = GlobalInfo.coin.ToString();
			GameObject.Find("GameManager").SendMessage("OnRevive", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnVideoButtonPressed() {
		if (!GlobalInfo.videoWatched) {
			GlobalInfo.videoWatched = true;
			GoogleAdsManager.googleAdsManagerInstance.ShowVideoAds();
			GameObject.Find("GameManager").SendMessage("OnRevive", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnCloseButtonPressed() {
		playSound(buttonSound);
		// Resetting here makes the next run start at cost 1 with the video offered again.
		GlobalInfo.conseqDeathCount = 0;
		GlobalInfo.videoWatched = false;
		Application.LoadLevel("Gameover");
	}

	void playSound(AudioSource audio)
	{
		audio.PlayOneShot(audio.clip);
	}
}
