/*
 * Select screen controller that switches between an avatar panel and a background panel, plays a
 * click sound on every button, and leaves the scene after a half-second delay. Which panel is
 * visible is kept in showAvatarPanel, so the shared unlock button forwards its message to that
 * panel.
 */
using UnityEngine;
using System.Collections;

public class SelectManager : MonoBehaviour {
	
	public GameObject selectCanvas;
	
	public GameObject AvatarSelectPanel;
	public GameObject BgSelectPanel;
	/// <summary>
	/// True while the avatar panel is the visible one; set by Start and by both panel buttons.
	/// </summary>
	private bool showAvatarPanel = false;
	
	public AudioSource buttonSound;
	
	void Start () {
		AvatarSelectPanel.SetActive(true);
		BgSelectPanel.SetActive(false);
		
		showAvatarPanel = true;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void playSound(AudioSource audio){
		audio.PlayOneShot(audio.clip);
	}
	
	public void onPlayButtonPressed()
	{
		playSound(buttonSound);
		GlobalInfo.showSelectScreen = false;
		StartCoroutine(ChangeScene("Main"));
	}
	
	/// <summary>
	/// The half-second wait lets the one-shot click be heard before the scene is replaced.
	/// </summary>
	IEnumerator ChangeScene(string sceneName)
	{
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(sceneName);
	}
	
	public void onAvatarButtonPressed(){
		playSound(buttonSound);
		showAvatarPanel = true;
		AvatarSelectPanel.SetActive(true);
		AvatarSelectPanel.SendMessage("SetPanel", SendMessageOptions.DontRequireReceiver);
		BgSelectPanel.SetActive(false);
	}
	
	public void onBgButtonPressed(){
		playSound(buttonSound);
		showAvatarPanel = false;
		AvatarSelectPanel.SetActive(false);
		BgSelectPanel.SetActive(true);
		BgSelectPanel.SendMessage("SetPanel", SendMessageOptions.DontRequireReceiver);
	}
	
	public void onUnlockButtonPressed()
	{
		playSound(buttonSound);
		if(showAvatarPanel)
		{
			AvatarSelectPanel.SendMessage("onUnlockButtonPressed",SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			BgSelectPanel.SendMessage("onUnlockButtonPressed",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void onBackButtonPressed()
	{
		playSound(buttonSound);
		
		StartCoroutine(ChangeScene("Start"));
	}
}
