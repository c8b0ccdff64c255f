/*
 * Fills the game-over screen on load with an interstitial if one is ready, the score, the best
 * score, the sound toggle and one of three promotional links chosen in turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverSceneManager : MonoBehaviour {
    public GameObject soundOnBtn;
    public GameObject soundOffBtn;
	public GameObject score;
	public GameObject best;
	public GameObject[] gamelink;
	// Use this for initialization
	void Start () {
		GoogleAdsManager.googleAdsManagerInstance.ShowInterstitial();
		GlobalInfo.deathCount++;
		// deathCount cycles 1, 2, 3, 1, so the fourth game over (4 becomes 1) shows gamelink[0]
		// again.
		if (GlobalInfo.deathCount > 3) {GlobalInfo.deathCount = 1;} 
		for (var i = 0; i < 3; i++) {
			gamelink[i].SetActive(false);
		}
		gamelink[GlobalInfo.deathCount - 1].SetActive(true);
		score.GetComponent<Text>().text = GlobalInfo.score.ToString();
		best.GetComponent<Text>().text = "BEST: " + GlobalInfo.best;
		soundOnBtn.SetActive(GlobalInfo.soundOnOff == 1);
		soundOffBtn.SetActive(GlobalInfo.soundOnOff == 0);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void onGameLink(int id)
	{
		// Ids other than 1 to 3 do nothing.
		switch (id) {
			case 1:
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.valmeren.santaslay");
				break;
			case 2:
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.valmeren.mowglijump");
				break;
			case 3:
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.valmeren.ironavenger");
				break;
		}
	}
}
