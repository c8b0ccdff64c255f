/*
 * Runs a horizontal avatar picker in which avatars sit 200 local units apart and the current one
 * is centred and enlarged. A drag in Update calls MovePanel, which starts a timed slide. Update
 * then moves the avatars and swaps their scales. When the slide ends it shifts current and calls
 * SetPanel to snap positions and animator states. Lock flags, coins and the selection live in
 * GlobalInfo and are mirrored to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterManager : MonoBehaviour {
	public GameObject[] avatars = new GameObject[GlobalInfo.AVATAR_COUNT];
	private Animator[] anims = new Animator[GlobalInfo.AVATAR_COUNT];
	private int current;
	private float startX;
	private bool dragging;
	private bool sliding = false;
	private int direction;
	private float slidingTime;
	public GameObject unlockButton;
	const float totalTime = 0.5f;

	// Use this for initialization
	void Start () {
		current = GlobalInfo.avatar_selected;
		for (var i = 0; i < GlobalInfo.AVATAR_COUNT; i++)
		{
			anims[i] = avatars[i].GetComponent<Animator>();
		}
		SetPanel();
	}

	public void SetPanel()
	{
		for (var i = 0; i < GlobalInfo.AVATAR_COUNT; i++)
		{
			anims[i].SetInteger("AvatarState", GlobalInfo.avatar_locked[i]);
		}

		for (var i = 0; i < GlobalInfo.AVATAR_COUNT; i++)
		{
			// Avatar i sits at 200 times its offset from current, so current lands at x = 0; with
			// current 1, avatar 0 sits at -200. This also removes drift left by a slide.
			avatars[i].transform.localPosition = new Vector2(200 * (i - current), avatars[i].transform.localPosition.y);
			if (i == current) {
				// A locked centred avatar shows the unlock button; an unlocked one hides it and
				// takes animator state 2 instead of its lock flag.
				if (GlobalInfo.avatar_locked[current] == 1) {
					unlockButton.SetActive(true);
				}
				else {
					unlockButton.SetActive(false);
					anims[i].SetInteger("AvatarState", 2);
				}
				avatars[i].transform.localScale = new Vector2(1.3f, 1.3f);
			}
			else {
				avatars[i].transform.localScale = new Vector2(1.0f, 1.0f);
			}
		}
	}

	private void MovePanel(bool toRight)
	{
		if (current == 0 && toRight == true) {
			return;
		}
		else if (current == GlobalInfo.AVATAR_COUNT - 1 && toRight == false) {
			return;
		}
		anims[current].SetInteger("AvatarState", 0);
		// direction 1 (drag right) later lowers current by one. The checks above stop slides past
		// either end.
		direction = (toRight == true) ? 1 : -1;
		slidingTime = 0.0f;
		sliding = true;
	}
	// Update is called once per frame
	void Update () {
		if (sliding == true) {
			float curWidth = GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width;
			for(int i = 0; i < GlobalInfo.AVATAR_COUNT; i++) {
				avatars[i].transform.Translate(Vector3.right * 200 * (Screen.width / curWidth) / totalTime * Time.deltaTime * direction);
			}
			// fractionTime reaches about 0.3 at totalTime 0.5, so current shrinks from 1.3 to 1.0
			// while its neighbour grows from 1.0 to 1.3.
			float fractionTime = 0.6f * slidingTime;
			avatars[current].transform.localScale = new Vector2(1.3f - fractionTime, 1.3f - fractionTime);
			if (current - direction >= 0 && current - direction < GlobalInfo.AVATAR_COUNT) {
				avatars[current - direction].transform.localScale = new Vector2(1.0f + fractionTime, 1.0f + fractionTime);
			}
			slidingTime += Time.deltaTime;
			if (slidingTime > totalTime) {
				sliding = false;
				current -= direction;
				// Sliding onto a locked avatar keeps the previous selection saved.
				if (GlobalInfo.avatar_locked[current] == 0) {
					GlobalInfo.avatar_selected = current;
					PlayerPrefs.SetInt("avatar_selected", GlobalInfo.avatar_selected);
				}
				SetPanel();
			}
		}
		if (!sliding && Input.GetMouseButtonDown(0)) {
			if (Input.mousePosition.y > Screen.height * 2 / 5)  {
				dragging = true;
				startX = Input.mousePosition.x;
			}
		}

		if (dragging && Input.GetMouseButtonUp(0)) {
			dragging = false;
			if (Input.mousePosition.x != startX) {
				MovePanel(Input.mousePosition.x > startX);
			}
		}
	}

	public void onPlayButtonsPressed() {
		Application.LoadLevel("Main");
	}

	public void onUnlockButtonPressed() {
		// Unlocking costs 200 coins; with fewer, nothing changes.
		if (GlobalInfo.coin < 200) {return;}
		GlobalInfo.coin -= 200; 
		PlayerPrefs.SetInt("coin", GlobalInfo.coin);
		GlobalInfo.avatar_selected = current;
		PlayerPrefs.SetInt("avatar_selected", GlobalInfo.avatar_selected);
		GlobalInfo.avatar_locked[current] = 0;
		PlayerPrefs.SetInt("characterLocked" + current, 0);
		SetPanel();
		SetCoinCountText();
	}
	private void SetCoinCountText()
	{
		GameObject.Find("CoinCount").GetComponent<Text>().text = GlobalInfo.coin.ToString();
	}
}
