/*
 * Store screen where buttons grant coins. A one-time web page visit gives 20 coins, and a video
 * button gives 5 and hides itself for two minutes. Each award is added to GlobalInfo.coin, saved
 * to PlayerPrefs and shown in the CoinCount text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StoreSceneManager : MonoBehaviour {
	
	public GameObject btnFB;
	public GameObject btnVideo;
	public GameObject btnApp;
	
	public AudioSource buttonSound;
	
	/// <summary>
	/// Set in Awake, so each newly loaded store screen replaces the previous reference.
	/// </summary>
	public static StoreSceneManager storeInstance;
	
	void Awake()
	{
		storeInstance = this;
	}
	
	// Use this for initialization
	void Start () {
		SetLayout();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void playButtonSound()
	{
		buttonSound.PlayOneShot(buttonSound.clip);
	}
	
	public void onBackButtonPressed()
	{
		playButtonSound();
		StartCoroutine(ChangeScene("start"));
	}
	
	IEnumerator ChangeScene(string sceneName)
	{
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(sceneName);
	}
	
	/*
	 * STORE ACTIONS
	 */
	
	public void onFacebookPressed()
	{
		playButtonSound();
		Application.OpenURL("https://www.facebook.com/examplestudio/");
		// The stored flag makes SetLayout hide this button now and on every later visit.
		GlobalInfo.fbUsed = 1;
		PlayerPrefs.SetInt("facebook", 1);
		AddCoin(20);
		SetLayout();
	}
	
	public void onVideoPressed()
	{
		
		playButtonSound();
		AddCoin(5);
		btnVideo.SetActive(false);
		// Started by name; the button reappears 120 seconds after each press, so it can give 5
		// coins again.
		StartCoroutine("ShowVideoButton");
	}
	
	IEnumerator ShowVideoButton(){
		yield return new WaitForSeconds(120f);
		btnVideo.SetActive(true);
	}
	
	public void AddCoin(int add){
		GlobalInfo.coin += add;
		PlayerPrefs.SetInt("coin", GlobalInfo.coin);
		SetCoinCountText();
	}
	
	void SetCoinCountText()
	{
		GameObject.Find("CoinCount").GetComponent<Text>().text = GlobalInfo.coin + "";
	}
	
	public void onAppPressed()
	{
		playButtonSound();
	}
	
	/// <summary>
	/// Only the used case changes the layout: btnFB is hidden, and the other two buttons move to
	/// (0, 50) and (0, -100).
	/// </summary>
	void SetLayout(){
		if(GlobalInfo.fbUsed == 1) {
			btnFB.SetActive(false);
			btnVideo.transform.localPosition = new Vector2(0, 50);
			btnApp.transform.localPosition = new Vector2(0, -100);
		}
	}
}
