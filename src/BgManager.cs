/*
 * Runs a swipeable carousel of backgrounds that can be unlocked with coins. SetPanel lays the
 * panels out around current and sets their Animator states and the unlock button. Update turns a
 * mouse release into a half-second slide through MovePanel, then moves current one step, saves it
 * when unlocked and calls SetPanel again. Selection, lock flags and coins live in GlobalInfo and
 * are mirrored to PlayerPrefs.
 */
using UnityEngine;

public class BgManager : MonoBehaviour {
    public GameObject unlockButton;
    public GameObject[] bgs = new GameObject[GlobalInfo.BG_COUNT];
    private Animator[] anims = new Animator[GlobalInfo.BG_COUNT];
    
    private int current;
    private float startX;
    private bool dragging;
    private bool sliding;
    private int direction;
    private float slidingTime;
    private const float totalTime = 0.5f;

	// Use this for initialization
	void Start () {
        current = GlobalInfo.bg_selected;
        for(int i=0; i<GlobalInfo.BG_COUNT; i++) {
            anims[i] = bgs[i].GetComponent<Animator>();
        }
        SetPanel();
    }
	

    public void SetPanel() {
        for(int i=0; i<GlobalInfo.BG_COUNT; i++) {
            if(anims[i]) {
                // BgState first mirrors each lock flag, and the loop below then sets the current
                // panel to 2 if it is unlocked.
                anims[i].SetInteger("BgState", GlobalInfo.bg_locked[i]);
            }
        }
        for (int i = 0; i < GlobalInfo.BG_COUNT; i++) { 
            // Panels sit 200 local units apart with current at 0, so with current 2 panel 0 lands
            // at -400.
            bgs[i].transform.localPosition = new Vector2(200 * (i-current), bgs[i].transform.localPosition.y);
            if(i == current) {
                if(GlobalInfo.bg_locked[current] == 1) {
                    unlockButton.SetActive(true);
                } else {
                    unlockButton.SetActive(false);
                    if(anims[i]) {
                        anims[i].SetInteger("BgState", 2);
                    }
                }
                bgs[i].transform.localScale = new Vector2(1.3f, 1.3f);
            } else {
                bgs[i].transform.localScale = new Vector2(1f, 1f);
            }
        }
    }

    private void MovePanel(bool toRight) {
        // A rightward swipe brings in the previous panel, so it is refused at index 0, and a
        // leftward swipe is refused at the last index.
        if (current == 0 && toRight) {
            return;
        }
        if (current == GlobalInfo.BG_COUNT-1 && !toRight) {
            return;
        }
        anims[current].SetInteger("BgState", 0);
        direction = (toRight) ? 1 : -1;
        slidingTime = 0f;
        sliding = true;
    }
    
	// Update is called once per frame
	void Update () {
        if (sliding) {
            float screenWidth = GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width;
            for(int i=0; i<GlobalInfo.BG_COUNT; i++) { 
                // 200 canvas units are scaled to screen pixels and spread over totalTime; with a
                // canvas 800 wide on a 1600-pixel screen, this is 800 pixels per second.
                bgs[i].transform.Translate(Vector3.right * 200.0f * Screen.width / screenWidth / totalTime * Time.deltaTime * direction);
            }
            // At the end of the slide ds reaches about 0.3, so the outgoing panel shrinks from 1.3
            // to 1 and the incoming one grows from 1 to 1.3.
            float ds = 0.6f * slidingTime;
            bgs[current].transform.localScale = new Vector2(1.3f - ds, 1.3f - ds);
            if(current-direction >= 0 && current-direction < GlobalInfo.BG_COUNT) {
                bgs[current - direction].transform.localScale = new Vector2(1f + ds, 1f + ds);
            }
            slidingTime += Time.deltaTime;
            if(slidingTime > totalTime) {
                sliding = false;
                current = current - direction;
                if (GlobalInfo.bg_locked[current] == 0) {
                    GlobalInfo.bg_selected = current;
                    PlayerPrefs.SetInt("bg_selected", GlobalInfo.bg_selected);
                }
                // The frame steps overshoot totalTime slightly, so SetPanel resets exact positions
                // and scales.
                SetPanel();
            }
        }
        
        if(!sliding && Input.GetMouseButtonDown(0)) {
            // Mouse y is measured from the bottom, so presses in the lower two fifths of the
            // screen never start a drag.
            if(Input.mousePosition.y > Screen.height * 2 / 5) {
                dragging = true;
                startX = Input.mousePosition.x;
            }
        }
        if (dragging && Input.GetMouseButtonUp(0)) {
            dragging = false;
            if(Input.mousePosition.x != startX) {
                MovePanel(Input.mousePosition.x > startX);
            }
        }
    }

    public void onPlayButtonsPressed() {
        Application.LoadLevel("Main");
    }

    public void onUnlockButtonPressed() {
        if (GlobalInfo.coin < 200) {
            return;
        }
        GlobalInfo.coin -= 200;
        PlayerPrefs.SetInt("coin", GlobalInfo.coin);
        GlobalInfo.bg_selected = current;
        PlayerPrefs.SetInt("bg_selected", GlobalInfo.bg_selected);
        GlobalInfo.bg_locked[current] = 0;
        PlayerPrefs.SetInt("bgLocked"+current, 0);
        SetPanel();
        SetCoinCountText();
    }

    private void SetCoinCountText() {
        GameObject.Find("CoinCount").GetComponent<UnityEngine.UI.Text>().text = GlobalInfo.coin.ToString();
    }
}
