/*
 * Runs an endless side-scroller: it spawns ground structures and rooftop extras into a fixed-size
 * ring buffer, scrolls them left each frame, scores the ones the player passes and removes the
 * ones that leave the screen. Start sizes everything from the canvas and fills the buffer. Update
 * then handles, in order, the timed speed-up, swing motion, background scroll, scoring, coin,
 * villain and bullet movement, and finally one erase at the front and one append at the back. The
 * player object and others talk to it through SendMessage. CanSwing starts a swing, ExitSwing and
 * SpidermanFall end it, and SpidermanDie, Revive and PauseGame change the flags that gate Update.
 */
using UnityEngine;
using UnityEngine.UI;

/***
* Main manager with buildingStack, score and player
 */

public class BuildingManager : MonoBehaviour
{
    // Building sum (nfront + nback)
    private int stackSize = 20;
    // Index for traversal of buildingStack
    private int st, en;
    // Consecutive front building count
    private int buildingCount;

    /// <summary>
    /// Canvas size in canvas units. Ratios against Screen.width and Screen.height convert between
    /// canvas units and pixels throughout.
    /// </summary>
    private float screenWidth;
    private float screenHeight;

    private bool gamePaused;
    private int randNum;
    /// <summary>
    /// The last two ground ids chosen, with prev2 the newest. A new id must differ from both, and
    /// -1 means nothing was chosen yet.
    /// </summary>
    private int prev1 = -1, prev2 = -1;
    /// <summary>
    /// Same no-repeat history for the rooftop decoration choice in case 0 of InsertBuilding.
    /// </summary>
    private int adprev1 = -1, adprev2 = -1;
    /// <summary>
    /// Angle of the swing ray above horizontal, in degrees.
    /// </summary>
    private const int swingAngle = 33;
    // Is swingable building before?
    private bool prevSwing = true;
    private bool isSwing = false;
    private bool showCoin = false;
    private float destX, destY;
    /// <summary>
    /// Roof height of the last building that set it. The beam in case 6 is placed relative to this.
    /// </summary>
    private float prevY;
    /// <summary>
    /// Last player position received through CanSwing. Update raises it during a swing and compares
    /// it against building edges for scoring.
    /// </summary>
    private Vector3 SpidermanPos;
    private Vector3 ropePos;

    /// <summary>
    /// timeleft counts down to the next speed-up, accTime is the current interval, and delta is the
    /// gap GetLastX adds after the last structure.
    /// </summary>
    private float timeleft;
    private float accTime;
    private float delta;
    /// <summary>
    /// Extra speed built up while swinging. Keeping the total lets it be taken off again later.
    /// </summary>
    private float speedAccX = 0f, speedAccY = 0f;
    private const float speedAccDeltaX = 1000f;
    private const float speedAccDeltaY = 300f;
    private GameObject rope, web;
    private GameObject coin;

    public GameObject villain;
    public GameObject villainMove;     // spiderman villain
    public bool undead = true;
    private bool bVillain;
    /// <summary>
    /// Minimum distance between a coin and the edges of the span it sits on.
    /// </summary>
    private const int coinPadding = 120;
    /// <summary>
    /// The coin's distance from the left and right edges of its span, which CreateSpiderCoin uses
    /// to pick where the villain appears.
    /// </summary>
    private float paddingLeft, paddingRight;
    /// <summary>
    /// The villain spawns once the coin's x plus this offset falls below screenWidth / 2.
    /// </summary>
    private float villainOffset;

    public GameObject bullet;
    private bool bBullet;


    public GameObject canvas;
    public GameObject[] buildings;       // building prefabs
    public GameObject crane;             // crane prefab
    public GameObject beam_crane;        // crane w/ beam
    public GameObject beam;              // beam prefab
    public GameObject buildingTop1;      // building w/ lamp & swingable ball
    public GameObject billboard;         // billboard to swing
    public GameObject ads;               // advertisement building
    public GameObject buildingTop2;      // building w swingable ball
    
    
    // For swing
    public GameObject ropecopy;
    public GameObject webcopy;
    public GameObject coincopy;

    public GameObject[] buildingStack;      // enqueue & dequeue with un-needed buildings
    /// <summary>
    /// Attachments use ids 7 and up: 7 beam, 8 building top, 9 billboard, 10 ads, 13 roof top.
    /// GetLastX skips these when it looks for the last ground structure.
    /// </summary>
    private int[] buildingID;               // 0 ~ 3 : front, 4 ~ 5 : back, 6 ~ 7 : special
    private bool[] buildingScore;           // has this building been scored?
    
    // Inner texts
    public GameObject score;
    public Canvas mainCanvas;
    // Background
    public GameObject backBuilding;
    public GameObject buildingParent;

    // Building movement speed
    public float buildingMoveSpeed;
    
    // Sounds
    public AudioSource bgSound;
    public AudioSource coinSound;
    public AudioSource villainSound;
    
    private void Start()
        /*
        * Initializes inner texts
        * Sets player's script with screen width
        * Loads initial buildings
        */
    {
        screenWidth = GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width;
        screenHeight = GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height;
        // Jump force is scaled by pixels per canvas unit. For example, a 1080-pixel screen on a
        // 720-unit canvas gives 22000 * 1.5 = 33000.
        GameObject.Find("Spiderman").SendMessage("SetJumpForce", 22000 * Screen.width / screenWidth, SendMessageOptions.DontRequireReceiver);
        // Speed is scaled by the same ratio, and the swing code divides by it again when it moves
        // destX in canvas units.
        buildingMoveSpeed = buildingMoveSpeed * Screen.width / screenWidth;  
        // Per 10 sec, speed is multipled by ratio
        accTime = 10f;
        timeleft = accTime;
        // Gap between consecutive structures. For example, 720 / 8 = 90, and it grows with the
        // speed.
        delta = screenWidth / 8f;

        st = 0; en = 0;
        // The integer Random.Range excludes its upper bound, so this gives 3 or 4.
        buildingCount = Random.Range(3, 5);
        buildingStack = new GameObject[stackSize];
        buildingID = new int[stackSize];
        buildingScore = new bool[stackSize];
        InitializeBuildingStack();
        // The buffer is filled from slot 0, so slot 0 is the starting building, which counts as
        // already scored.
        buildingScore[0] = true;
        SetScoreText();
        BoxCollider2D firstBuildingCollider = buildingStack[0].GetComponent<BoxCollider2D>();
        // Start height is the top of the first building's collider in local units (half its height
        // plus its offset plus the building's y), plus a fixed 37.5.
        float playerInitPosY = firstBuildingCollider.size.y / 2 + firstBuildingCollider.offset.y + buildingStack[0].GetComponent<RectTransform>().localPosition.y + 37.5f; // 1/2 de size + offset
        GameObject.Find("Spiderman").SendMessage("SetPlayerInitPos", playerInitPosY, SendMessageOptions.DontRequireReceiver);
    }

    private void Update() {
        // Nothing scrolls while paused or after death.
        if(gamePaused) {
            return;
        }

        if(!undead) {
            return;
        }
        timeleft -= Time.deltaTime;
        // Each time the timer runs out, speed and gap grow by 10% and the interval shrinks 10 → 8
        // → 6 → 5, then stays at 5. For example, speed 100 becomes 110 after 10 s and 121 after 8
        // more. The exact float compares hold because accTime is only ever set to these literals.
        if(timeleft < 0f) {
            float ratio = 1.1f;
            buildingMoveSpeed *= ratio;
            delta *= ratio;
            if(accTime == 10f) {
                accTime = 8f;
            }
            else if(accTime == 8f) {
                accTime = 6f;
            }
            else if(accTime == 6f) {
                accTime = 5f;
            }
            timeleft = accTime;
        }
        
        // For swing
        if(isSwing) {
            // While swinging, speed gains 1000 per second and the player rises 300 per second.
            // speedAccX records the total gain.
            speedAccX += speedAccDeltaX * Time.deltaTime;
            speedAccY += speedAccDeltaY * Time.deltaTime;
            buildingMoveSpeed += speedAccDeltaX * Time.deltaTime;
            // Rope and web scroll with the buildings, so the anchor stays fixed on the structure
            // it hit.
            rope.transform.Translate(-Vector3.right * Time.deltaTime * buildingMoveSpeed);
            web.transform.Translate(-Vector3.right * Time.deltaTime * buildingMoveSpeed);
            // Converts this frame's movement from transform units back to canvas units.
            destX -= Time.deltaTime * buildingMoveSpeed * screenWidth / Screen.width;
            ropePos = rope.transform.localPosition;
            SpidermanPos.y += speedAccDeltaY * Time.deltaTime;
            GameObject.Find("Spiderman").SendMessage("SetSpidermanPos", SpidermanPos, SendMessageOptions.DontRequireReceiver);
            SetRopePosAndRotation();
            
            // Once the player passes the anchor's x, the player object is told to exit the swing.
            if(SpidermanPos.x > ropePos.x) {
                GameObject.Find("Spiderman").SendMessage("ExitSwing", SendMessageOptions.DontRequireReceiver);
            }
        }
        else {
            // After a swing, the extra speed drains at 300 per second rather than the 1000 it was
            // gained at, until speedAccX is no longer positive.
            if(speedAccX > 0f) {
                buildingMoveSpeed -= speedAccDeltaY * Time.deltaTime;
                speedAccX -= speedAccDeltaY * Time.deltaTime;
            }
        }

        
        if(GlobalInfo.bg_selected == 0) {
            float ratio = 0.3f;
            
            // The background scrolls at 30% of building speed. Once it passes -1200 it jumps back
            // to -400, a wrap of 800.
            backBuilding.transform.Translate(-Vector3.right * Time.deltaTime * buildingMoveSpeed * ratio);

            if (backBuilding.transform.localPosition.x < -1200f)
            {
                backBuilding.transform.localPosition = new Vector2(-400f, -25f);
            }
        }
        

    
        // Move buildings
        for (int i = st; i != en; i = (i + 1) % stackSize) {
            buildingStack[i].transform.Translate(-Vector3.right * Time.deltaTime * buildingMoveSpeed);
            // Structures are placed with x as their right edge, so subtracting the width gives the
            // left edge. A structure scores once its left edge plus 150 is behind the player.
            // Attachments are created already scored, so only ground structures and beams count.
            float buildingPosX = buildingStack[i].transform.localPosition.x - buildingStack[i].GetComponent<RectTransform>().sizeDelta.x;
            if (!buildingScore[i] && buildingPosX + 150 < SpidermanPos.x) {
                // Update score
                GlobalInfo.score++;
                // A new best is written to PlayerPrefs the moment it is reached.
                if (GlobalInfo.best < GlobalInfo.score)
                {
                    GlobalInfo.best = GlobalInfo.score;
                    // Save GlobalInfo.best
                    PlayerPrefs.SetInt("best", GlobalInfo.best);
                }
                SetScoreText();
                buildingScore[i] = true;
            }
        }

        if(showCoin) {
            coin.transform.Translate(-Vector3.right * Time.deltaTime * buildingMoveSpeed);
            // The coin is removed 50 units past the left edge of the canvas.
            if(coin.transform.localPosition.x < -screenWidth / 2 - 50f) {
                Destroy(coin);
                showCoin = false;
            }

            if(!bVillain) {
                // Spawns the villain once per coin, when the coin's x plus the offset reaches the
                // right edge. It appears at the top-right corner.
                if(coin.transform.localPosition.x  + villainOffset < screenWidth / 2) {
                    playSound(villainSound);

                    villainMove = Instantiate(villain, Vector3.zero, Quaternion.identity);
                    // Setting parent keeps the world position. The spot is therefore set in
                    // building-parent space first and carried over when the villain is moved under
                    // the canvas.
                    villainMove.transform.parent = buildingParent.transform;
                    villainMove.transform.localPosition = new Vector3(screenWidth / 2, screenHeight / 2, 0);  // Under BuildingParent
                    villainMove.transform.parent = GameObject.Find("Canvas").transform;  // Under Canvas
                    
                    villainMove.transform.localScale = new Vector3(1f, 1f, 1f);
                    // Moves the villain two places earlier in draw order among its siblings.
                    villainMove.transform.SetSiblingIndex(villainMove.transform.GetSiblingIndex() - 2);
                    bVillain = true;
                }
            }
        }
        if(bVillain) {
            villainMove.transform.Translate(-Vector3.right * Time.deltaTime * buildingMoveSpeed);
            // The villain is destroyed 400 units past the left edge.
            if(villainMove.transform.localPosition.x < -screenWidth / 2 - 400) {
                Destroy(villainMove);
                bVillain = false;
            }
        }
        
        // bullet
        if(bBullet) {
            // The bullet moves at 2.5 times building speed. It is deactivated rather than
            // destroyed, so VillainShoot can reuse it.
            bullet.transform.Translate(-Vector3.right * Time.deltaTime * buildingMoveSpeed * 2.5f);
            if(bullet.transform.localPosition.x < -screenWidth / 2 - 400) {
                bullet.SetActive(false);
                bBullet = false;
            }
        }
        
        // Erase
        if (HaveToEraseBuilding())
        {
            Destroy(buildingStack[st]);
            // For id 2, every following attachment (id 7 and up) is destroyed with it.
            if(buildingID[st] == 2) {
                // Also destroy next top building
                st = (st + 1) % stackSize;
                
                while(buildingID[st] >= 7) {
                    Destroy(buildingStack[st]);
                    st = (st + 1) % stackSize;
                }
            }
            else if(buildingID[st] == 6) {
                // Also destroy next beam
                // Erasing two
                st = (st + 1) % stackSize;
                
                Destroy(buildingStack[st]);
                st = (st + 1) % stackSize;
            }
            else {
                st = (st + 1) % stackSize;
            }
        }
        // Add
        if (HaveToAddNextBuilding())
        {
            InsertNewBuilding();
        }
    }

    /// <summary>
    /// Requires a spawned villain, since the bullet starts at its position.
    /// </summary>
    private void VillainShoot() {
        bullet.SetActive(true);
        bullet.transform.localPosition = villainMove.transform.localPosition;
        bBullet = true;
    }
    
    private void SetScoreText() {
        score.GetComponent<Text>().text = GlobalInfo.score.ToString();
    }

    /// <summary>
    /// Fills until the gap after the last structure reaches the right edge (screenWidth / 2), then
    /// adds one more beyond it. On a 720-unit canvas the loop runs until GetLastX() &gt;= 360.
    /// </summary>
    private void InitializeBuildingStack() {
        while(GetLastX() < screenWidth / 2) {
            InsertNewBuilding();
        }
        InsertNewBuilding();
    }

    private void InsertNewBuilding() {
        // Picks an id from 0 to 6 by rejection. An empty buffer or a swing structure just before
        // allows only 0 or 1. Neither of the last two ids may repeat, and a crane (5) and a beam
        // crane (6) may not directly follow each other. For example, with prev1 = 0 and prev2 = 3,
        // only 1 passes.
        randNum = Random.Range(0, 7);
        
        // First building is not swingable; can't make swingable building continues
        while ((st == en && randNum >= 2) || (prevSwing && randNum >= 2) || prev1 == randNum || prev2 == randNum || (prev2 == 5 && randNum == 6) || (prev2 == 6 && randNum == 5))
        {
            randNum = Random.Range(0, 7);
        }

        prev1 = prev2;
        prev2 = randNum;
        
        InsertBuilding(randNum);
    }
    
    /// <summary>
    /// Appends one ground structure at en along with any attachments, and advances en once per
    /// entry written.
    /// </summary>
    private void InsertBuilding(int id) {
        Vector2 coinPos = new Vector2();
        GameObject groundObject;
        
        // Determine prefab
        if(id < 5) {
            groundObject = buildings[id];
        }
        else if(id == 5) {
            groundObject = crane;
        }
        else {
            groundObject = beam_crane;
        }
        
        buildingID[en] = id;
        buildingScore[en] = false;
        buildingStack[en] = Instantiate(groundObject, Vector3.zero, Quaternion.identity);
        // Reparenting keeps the world scale, so the local scale is reset to 1 afterwards.
        buildingStack[en].transform.parent = buildingParent.transform;
        buildingStack[en].transform.localScale = new Vector3(1f, 1f, 1f);
        
        // The right edge is the previous right edge plus delta plus this width. For example, with
        // the last at 200, delta 90 and width 300, x = 590 and the left edge is 290.
        float x = GetLastX() + buildingStack[en].GetComponent<RectTransform>().sizeDelta.x;
        // Position in Canvas should be solved
        float offY = -screenHeight / 2;

        if(id == 0 || id == 1) {
            offY -= 150f;       // Building should not be too low
        }
        else if(id != 4) {
            offY -= screenHeight / 10;
        }

        // Only branches that end on a swing target set this back to true. That restricts the next
        // pick to 0 or 1 and prevents a coin this round.
        prevSwing = false;
        buildingCount--;
        switch(id) {
            case 0:{
                buildingStack[en].transform.localPosition = new Vector3(x, offY, 0f);
                prevY = offY + buildingStack[en].GetComponent<RectTransform>().rect.height;
                if(buildingCount <= 0) {
                    // en has not advanced yet, so GetLastX() still gives this building's left
                    // edge. The coin lands at least coinPadding inside both edges.
                    coinPos.x = Random.Range(GetLastX() + coinPadding, x - coinPadding);
                    coinPos.y = prevY - 10f;
                    paddingLeft = coinPos.x - GetLastX();
                    paddingRight = x - coinPos.x;
                }
                en = (en + 1) % stackSize;
                
                // Additional objects on the roof
                randNum = Random.Range(0, 6);
                
                while(randNum == adprev1 || randNum == adprev2) {
                    randNum = Random.Range(0, 6);
                }
                adprev1 = adprev2;
                adprev2 = randNum;
                
                bool bBillboard = false;
                bool bBuildingTop = false;
                Vector3 billboardPos = new Vector3(0f, 0f, 0f), adsPos = new Vector3(0f, 0f, 0f),
                        buildingTopPos = new Vector3(0f, 0f, 0f);

                switch(randNum) {
                    case 1:     // building top 1
                        bBuildingTop = true;
                        buildingTopPos = new Vector3(x - 300f, offY + 362f, 0f);
                        break;
                    case 2:     // billboard + ads & building top 1
                        bBillboard = true;
                        billboardPos = new Vector3(x - 400f, offY + 362f, 0f);
                        adsPos = new Vector3(x - 408f, offY + 398f, 0f);
                        bBuildingTop = true;
                        buildingTopPos = new Vector3(x - 60f, offY + 362f, 0f);
                        break;
                        
                    case 3:     // billboard + ads
                        bBillboard = true;
                        billboardPos = new Vector3(x - 150f, offY + 362f, 0f);
                        adsPos = new Vector3(x - 158f, offY + 398f, 0f);
                        break;
                        
                    case 4:     // building top 1
                        bBuildingTop = true;
                        buildingTopPos = new Vector3(x - 180f, offY + 362f, 0f);
                        break;
                    
                    case 5:     // billboard + ads & building top 1
                        bBillboard = true;
                        billboardPos = new Vector3(x - 20f, offY + 362f, 0f);
                        adsPos = new Vector3(x - 28f, offY + 398f, 0f);
                        bBuildingTop = true;
                        buildingTopPos = new Vector3(x - 500f, offY + 362f, 0f);
                        break;
                }

                if(bBuildingTop) {
                    buildingID[en] = 8;
                    buildingScore[en] = true;
                    buildingStack[en] = Instantiate(buildingTop1, Vector3.zero, Quaternion.identity);
                    buildingStack[en].transform.parent = buildingParent.transform;
                    buildingStack[en].transform.localScale = new Vector3(1f, 1f, 1f);
                    buildingStack[en].transform.localPosition = buildingTopPos;
                    en = (en + 1) % stackSize;
                }
                
                if(bBillboard) {
                    buildingID[en] = 9;
                    buildingScore[en] = true;
                    buildingStack[en] = Instantiate(billboard, Vector3.zero, Quaternion.identity);
                    buildingStack[en].transform.parent = buildingParent.transform;
                    buildingStack[en].transform.localScale = new Vector3(1f, 1f, 1f);
                    buildingStack[en].transform.localPosition = billboardPos;
                    en = (en + 1) % stackSize;
               
                    buildingID[en] = 10;
                    buildingScore[en] = true;
                    buildingStack[en] = Instantiate(ads, Vector3.zero, Quaternion.identity);
                    buildingStack[en].transform.parent = buildingParent.transform;
                    buildingStack[en].transform.localScale = new Vector3(1f, 1f, 1f);
                    buildingStack[en].transform.localPosition = adsPos;
                    en = (en + 1) % stackSize;
                
                }
break;}
            
            case 1:{
                buildingStack[en].transform.localPosition = new Vector3(x, offY, 0f);
                prevY = offY + buildingStack[en].GetComponent<RectTransform>().rect.height;
                if(buildingCount <= 0) {
                    coinPos.x = Random.Range(GetLastX() + coinPadding, x - coinPadding);
                    coinPos.y = prevY;
                    paddingLeft = coinPos.x - GetLastX();
                    paddingRight = x - coinPos.x;
                }
                en = (en + 1) % stackSize;
                
                // Top building w/ buildingID 13
                buildingID[en] = 13;
                buildingScore[en] = true;
                buildingStack[en] = Instantiate(buildings[13], Vector3.zero, Quaternion.identity);
                buildingStack[en].transform.parent = buildingParent.transform;
                buildingStack[en].transform.localScale = new Vector3(1f, 1f, 1f);
                Vector3 buildingTopPos;
                buildingTopPos.x = x - 100;
                buildingTopPos.y = offY + 300f;
                buildingTopPos.z = 0f;
                buildingStack[en].transform.localPosition = buildingTopPos;
                en = (en + 1) % stackSize;
                break;}
            case 2:
            case 3:
            case 4:
                buildingStack[en].transform.localPosition = new Vector3(x, offY, 0f);
                // Swing structures neither update prevY nor spawn a coin.
                buildingStack[en].SendMessage("SetBuilding", SendMessageOptions.DontRequireReceiver);
                en = (en + 1) % stackSize;
                prevSwing = true;
                break;
            case 5:     // group of crane
                // The crane is pulled 10–59 units left. In one case out of three it gets no beam:
                // its height varies by about ±50 and its collider becomes a trigger, making it a
                // swing target.
                x -= Random.Range(10, 60);
                randNum = Random.Range(0, 3);
                if(randNum == 0) {
                    // No beam
                    
                    offY -= Random.Range(-50, 50);
                    buildingStack[en].GetComponent<BoxCollider2D>().isTrigger = true;
                    prevSwing = true;
                }
                else {
                    // Otherwise it is lowered 150–179, and the coin goes over a 500-unit span
                    // ending at x. paddingRight is whatever is left of those 500.
                    offY -= Random.Range(150, 180);
                    
                    // Building top y = offY + spriteRenderer height + 20f
                    coinPos.x = Random.Range(x - 500 + coinPadding, x - coinPadding);
                    coinPos.y = offY + buildingStack[en].GetComponent<RectTransform>().rect.height + 20f;
                    paddingLeft = coinPos.x - (x - 500);
                    paddingRight = 500f - paddingLeft;
                }
                buildingStack[en].transform.localPosition = new Vector3(x, offY, 0f);
                prevY = offY + buildingStack[en].GetComponent<RectTransform>().rect.height;
                en = (en + 1) % stackSize;
                break;
            case 6:     // group of beam
                // The beam crane is pushed 230–279 units right and is pre-scored. The beam that
                // follows (id 7) is the part that scores.
                x += Random.Range(200, 250) + 30;
                buildingStack[en].transform.localPosition = new Vector3(x, -screenHeight / 2, 0f);
                buildingScore[en] = true;
                en = (en + 1) % stackSize;
                // Beam is only one beam, so index is always 7
                buildingID[en] = 7;
                buildingScore[en] = false;
                buildingStack[en] = Instantiate(beam, Vector3.zero, Quaternion.identity);
                buildingStack[en].transform.parent = buildingParent.transform;
                buildingStack[en].transform.localScale = new Vector3(1f, 1f, 1f);
                
                // Must be over the buildings
                randNum = Random.Range(0, 3);
                // In one case out of three the beam sits 150–199 above the last roof as a trigger
                // swing target. Otherwise it sits 0–59 above and buildingCount is restored, so
                // this pair does not count toward the next coin.
                if (randNum == 0) {
                    offY = prevY + Random.Range(150, 200);
                    prevSwing = true;
                    buildingStack[en].GetComponent<BoxCollider2D>().isTrigger = true;
                }
                else {
                    offY = prevY + Random.Range(0, 60);
                    buildingCount++;
                }
                buildingStack[en].transform.localPosition = new Vector3(x, offY, 0f);
                en = (en + 1) % stackSize;
                break;
            default:
                buildingStack[en].transform.localPosition = new Vector3(x, offY, 0f);
                prevY = offY + buildingStack[en].GetComponent<RectTransform>().rect.height;
                if(id == 1) {
                    // For rooftop walls...
                    prevY -= 30f;
                }
                en = (en + 1) % stackSize;
                break;
        }

        // coinPos is only meaningful when this call set it, which happens in cases 0, 1 and the
        // crane-with-beam path.
        if(!prevSwing && buildingCount <= 0) {
            CreateSpiderCoin(coinPos);
        }
        
    }

    /// <summary>
    /// Places the coin, then picks the villain's side. A 50/50 draw picks left or right but falls
    /// back to the other side if the chosen one lacks 100 units of room. Left needs paddingLeft -
    /// 120 &gt; 100 and right needs paddingRight - 60 &gt; 100. For example, with paddingLeft 300,
    /// left is chosen and the offset falls between -180 and -100.
    /// </summary>
    private void CreateSpiderCoin(Vector2 coinPos) {
        coin = Instantiate(coincopy, Vector3.zero, Quaternion.identity);
        coin.transform.parent = buildingParent.transform;
        coin.transform.localScale = new Vector3(1f, 1f, 1f);
        coin.transform.localPosition = coinPos;
        showCoin = true;

        float prob = Random.Range(0f, 100f);
        int direction = 0;
        if(prob < 50f) {
            if(100 < paddingLeft - coinPadding) {
                direction = 0;
            }
            else {
                direction = 1;
            }
        }
        else {
            if(100 < paddingRight - coinPadding / 2) {
                direction = 1;
            }
            else {
                direction = 0;
            }
        }

        if(direction == 0) {
            villainOffset = -Random.Range(100f, paddingLeft - coinPadding);
        }
        else {
            villainOffset = Random.Range(100f, paddingRight - coinPadding / 2);
        }

        // Resets the coin countdown to 3 or 4.
        buildingCount = Random.Range(3, 5);
    }
    
    private float GetLastX()
    {
        // On an empty buffer the first structure starts a third of the canvas left of centre.
        if (st == en)
        {
            return -screenWidth / 3f;
        }

        // Walks back from the newest entry past attachments to the last ground structure. For
        // example, a building followed by top, billboard and ads walks back three slots. The
        // result is its right edge plus delta.
        int lastIdx = (en + stackSize - 1) % stackSize;
        while(buildingID[lastIdx] >= 7) {
            lastIdx = (lastIdx + stackSize - 1) % stackSize;
        }
        return buildingStack[lastIdx].transform.localPosition.x + delta;
    }

    // Should we add one more building?
    private bool HaveToAddNextBuilding()
    {
        // Keeps content queued until the next start point is half a canvas past the right edge.
        return GetLastX() < screenWidth;
    }

    // Should we delete first building?
    private bool HaveToEraseBuilding()
    {
        // x is the right edge, so this is true once the front entry is fully past the left edge.
        return st != en && buildingStack[st].transform.localPosition.x < -screenWidth / 2;
    }

    /// <summary>
    /// Receives the player position in canvas units, shifts it to a bottom-left origin, adds 37.5
    /// on each axis and scales to pixels. It then casts a ray 1000 long at 33°, direction (1, about
    /// 0.649).
    /// </summary>
    private void CanSwing(Vector3 pos) {
        SpidermanPos = pos;
        
        // Pos -> RectTransform
        Vector2 pos2 = new Vector2(pos.x + 37.5f + screenWidth / 2, pos.y + 37.5f + screenHeight / 2);
        pos2.x /= screenWidth / Screen.width;
        pos2.y /= screenHeight / Screen.height;
        RaycastHit2D hit = Physics2D.Raycast(pos2, new Vector2(1.0f, Mathf.Tan(swingAngle * Mathf.PI / 180)), speedAccDeltaX);
        // Only colliders tagged WebCol or FallCol accept a swing. Any other result tells the
        // player object it cannot swing.
        if(hit && (hit.collider.tag == "WebCol" || hit.collider.tag == "FallCol")) {
            GameObject.Find("Spiderman").SendMessage("SetCanSwing", true, SendMessageOptions.DontRequireReceiver);
            
            rope = Instantiate(ropecopy, Vector3.zero, Quaternion.identity);
            rope.transform.parent = buildingParent.transform;
            rope.transform.localScale = new Vector3(1f, 1f, 1f);
            web = Instantiate(webcopy, Vector3.zero, Quaternion.identity);
            web.transform.parent = buildingParent.transform;
            web.transform.localScale = new Vector3(1f, 1f, 1f);
            // The hit point is converted back to canvas units by the inverse of the steps above:
            // shift to centre origin, then scale.
            ropePos = hit.point;
            ropePos.x -= Screen.width / 2;
            ropePos.y -= Screen.height / 2;
            ropePos.x *= screenWidth / Screen.width;
            ropePos.y *= screenHeight / Screen.height;
            
            pos2.x -= Screen.width / 2;
            pos2.y -= Screen.height / 2;
            pos2.x *= screenWidth / Screen.width;
            pos2.y *= screenHeight / Screen.height;
            rope.transform.localPosition = ropePos;
            web.transform.localPosition = ropePos;
            SetRopePosAndRotation();
            isSwing = true;
        }
        else {
            GameObject.Find("Spiderman").SendMessage("SetCanSwing", false, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// The rope runs from a point offset (+6, -17) from the player to the anchor, 5 wide and as
    /// long as the distance between them. Its z rotation is -atan(dx/dy). For example, an anchor
    /// 100 right and 200 up gives length 223.6 and rotation -26.6°.
    /// </summary>
    private void SetRopePosAndRotation() {
        Vector3 spidermanRopePos;
        spidermanRopePos.x = SpidermanPos.x + 6f;
        spidermanRopePos.y = SpidermanPos.y - 17f;
        spidermanRopePos.z = 0;
        float dist = Mathf.Sqrt((spidermanRopePos.x - ropePos.x) * (spidermanRopePos.x - ropePos.x) + 
                          (spidermanRopePos.y - ropePos.y) * (spidermanRopePos.y - ropePos.y));
        rope.GetComponent<RectTransform>().sizeDelta = new Vector2(5f, dist);
        float x = ropePos.x - spidermanRopePos.x;
        float y = ropePos.y - spidermanRopePos.y;
        rope.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, -Mathf.Atan(x / y) * Mathf.Rad2Deg);
    }


    /// <summary>
    /// Takes all swing speed off at once and zeroes both accumulators, which stops the gradual
    /// drain in Update.
    /// </summary>
    private void SpidermanFall() {
        buildingMoveSpeed -= speedAccX;
        speedAccY = 0f;
        speedAccX = 0f;
    }

    /// <summary>
    /// Clearing isSwing lets Update begin draining the extra speed.
    /// </summary>
    private void ExitSwing() {
        isSwing = false;
        Destroy(rope);
        Destroy(web);
    }

    /// <summary>
    /// Repeated death messages are ignored after the first. The villain's physics freezes and
    /// GameManager is told the level failed.
    /// </summary>
    private void SpidermanDie() {
        if(!undead) {
            return;
        }
        undead = false;
        if(bVillain) {
            villainMove.GetComponent<Rigidbody2D>().simulated = false;
        }
        GameObject.Find("GameManager").SendMessage("OnLevelFail", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Clears the coin, villain and every buffered entry, resets the indices and id history, then
    /// refills from slot 0. The score itself is left unchanged.
    /// </summary>
    private void Revive() {
        // Destroy them
        if(showCoin) {
            showCoin = false;
            Destroy(coin);
        }
        if(bVillain) {
            bVillain = false;
            Destroy(villainMove);
        }
        for (int i = st; i != en; i = (i + 1) % stackSize) {
            Destroy(buildingStack[i]);
        }
        
        // Remove all buildings
        st = 0; en = 0;
        prev1 = prev2 = -1;
        
        // Init
        buildingCount = Random.Range(3, 5);
        InitializeBuildingStack();
        buildingScore[0] = true;
        print("revive");
        // player 
        BoxCollider2D firstBuildingCollider = buildingStack[0].GetComponent<BoxCollider2D>();
        float playerInitPosY = firstBuildingCollider.size.y / 2 + firstBuildingCollider.offset.y + buildingStack[0].GetComponent<RectTransform>().localPosition.y + 37.5f;
        GameObject.Find("Spiderman").SendMessage("SetPlayerInitPos", playerInitPosY, SendMessageOptions.DontRequireReceiver);
        GameObject.Find("Spiderman").SendMessage("Revive", SendMessageOptions.DontRequireReceiver);
        if(bVillain) {
            villainMove.GetComponent<Rigidbody2D>().simulated = true;
        }
        undead = true;
    }

    /// <summary>
    /// Villain physics follows the pause state, and the flag is forwarded to the player object.
    /// </summary>
    private void PauseGame(bool bPause) {
        gamePaused = bPause;
        if(bVillain) {
            villainMove.GetComponent<Rigidbody2D>().simulated = !bPause;
        }
        GameObject.Find("Spiderman").SendMessage("PauseGame", bPause, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The coin total is written to PlayerPrefs and shown on the object named CoinCount.
    /// </summary>
    private void EatCoin() {
        playSound(coinSound);
        Destroy(coin);
        showCoin = false;
        GlobalInfo.coin++;
        PlayerPrefs.SetInt("coin", GlobalInfo.coin);
        GameObject.Find("CoinCount").GetComponent<Text>().text = GlobalInfo.coin.ToString();
    }

    private void PlayBgSound() {
        bgSound.Play();
    }

    /// <summary>
    /// PlayOneShot plays the source's own clip and lets repeated plays overlap.
    /// </summary>
    private void playSound(AudioSource audio) {
        audio.PlayOneShot(audio.clip);
    }
}
