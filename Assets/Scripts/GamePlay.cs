/*
 * Runs one race session on a scrolling, curved-world road, with four modes chosen by gameType: lap
 * modes 1 and 2, a takedown chase in mode 3 and a smash-count mode in mode 4. Awake reads the
 * level and mode from PlayerPrefs, loads the theme scene additively and publishes itself as the
 * static agent. Start builds the opponents, rank dots, coins, checkpoints and three leapfrogging
 * road segments. Each unpaused frame, Update advances the timer, scrolls and recycles the road,
 * reads input, recomputes ranks and drives the curve values. Coroutines run pop-ups, opponent
 * spawns, camera effects and win sequences, and raceStatus (0 before the race, 1 during, 2 after)
 * gates most of this work.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;

public class GamePlay : MonoBehaviour {
    /// <summary>
    /// isRemote sends setInputs down the mobile path even on desktop, and any nonzero keyboard or
    /// joystick axis clears it; isAccelerate is one of the two conditions setCamera checks before
    /// zooming the field of view in.
    /// </summary>
    public bool isRemote, isAccelerate;
    /// <summary>
    /// When true, Start calls animateCameraAtBeginning; modes 3 and 4 clear it during setup, so
    /// only the lap modes run that opening tween.
    /// </summary>
    public bool animateCamera = true;
    public bool rotateCamera = true; 
      
    /// <summary>
    /// Start recomputes lapLength as a whole multiple of the combined road-prefab length. Awake
    /// zeroes totalCheckpoints unless gameType is 2, so checkpoints are spawned only in that mode.
    /// </summary>
    public int lapLength,totalOpponents, totalLaps, totalCheckpoints;
    public Color[] colors;
    public string[] colorNames;
    /// <summary>
    /// Enabled in Start and disabled by checkWhetherReached when the race ends; the canvas at index
    /// 0 also parents the knock-out labels from popUpKOLabel.
    /// </summary>
    public Transform[] gamePlayCanvases;
    public Transform gameOverCanvas;
    public Transform directionalLight;
    public Text popUpLabel, positionPopUpLabel, lapPopUpLabel;
    public Image positionAlert, positionAlertBg;
    public Transform opponentBackPointer;
    public Image targetIndicator;
    public Texture[] targetIndicators;
    public Image whiteAlertBg;
    public Transform[] roadPrefabs;
    public Texture[] skyTextures;
    public Transform playerPrefab;
    public Transform[] opponentPrefabs;
    public Transform signBoardPrefab, checkpointPrefab, koLabelPrefab, pointer;
    public Image rankLineParent, rankLine, rankDot;
    /// <summary>
    /// lapArch scrolls with the road and is moved to the next lap end each time it passes behind
    /// the camera; on the last lap startArch is hidden and finishArch is shown.
    /// </summary>
    public Transform lapArch, startArch, finishArch;
    public Material skyMaterial;
    public Transform winEffect;

    public Transform camParent;
    /// <summary>
    /// Three segments are reused in a cycle: once one falls far enough behind, moveRoads destroys
    /// it and spawns a new one after the segment that is currently furthest ahead.
    /// </summary>
    Transform road_111, road_222, road_333;
    /// <summary>
    /// Captured in Start so the pop-up tweens can grow the label from zero back to its authored
    /// scale.
    /// </summary>
    Vector3 lapPopUpLabelScale;
    Quaternion targetRotation;
    [HideInInspector]
    public GameObject opponentsParent, signBoardsParent;

    //full static variable
    public static GamePlay agent;
    /// <summary>
    /// Static and read throughout Start and Update, so it must be assigned before this component's
    /// Start runs; nothing in this class assigns it.
    /// </summary>
    public static Player player;
    [HideInInspector]
    public CurvedWorld_Controller controller;
    /// <summary>
    /// minX and maxX are the lateral limits used to place sign boards and traffic. The bend start
    /// and end distances and bend itself drive the curved-world controller in Update and setBend.
    /// </summary>
    public float minX, maxX, bendStartDistance, bendEndDistance, bend, hillStartDistance, hillEndDistance, hill;
    [HideInInspector]
    public float inputVertical, inputHorizontal, inputRLButtons, bendAngle, gameTime, fuel, health;
    [HideInInspector]
    public int nextLapEnd, targetLap, raceStatus, roadBlockNumber, coinsCollected;
    [HideInInspector]
    public int isPaused;
    [HideInInspector]
    public float nitro;
    [HideInInspector]
    public float handlingMultiplier, brakeMultiplier, levelSpeed;
    [HideInInspector]
    public int nitroCount, totalCoins;
    [HideInInspector]
    public int currentLevel;
    [HideInInspector]
    public int previousRank, previousLap, knockOutFlag, gameType, toBeDestroyed, totalDestroyed, targetColor, oppSpawnFlag, opponentsTakenDown, speedFlag;
    [HideInInspector]
    public int extraOpponents;
    [HideInInspector]
    public int inputFlag;
    [HideInInspector]
    public int winFlag;
    [HideInInspector]
    public Transform targetOpponent;

    public RectTransform helpAlert;
    string crashHelp, policeChaseHelp;
    public Texture[] instructions;
    /// <summary>
    /// Counts mode 3 spawns and scales each new target's health.
    /// </summary>
    int spawnCount;
    [HideInInspector]
    public float actualGametime;
    /// <summary>
    /// Help pop-ups and the held start (raceStatus 0 until Resume) apply only to levels up to this
    /// number.
    /// </summary>
    int HELP_MAX_LEVELS = 3;
    public enum CONTROLS_TYPE { Touch, Tilt };
    public CONTROLS_TYPE control_type = CONTROLS_TYPE.Tilt;

    private void Awake() {
        Application.targetFrameRate = 60;
        crashHelp = "Chase Dash & Bump any car From the \nSide To Crash it in a given time.\nYou loose if you hit the back of the enemy Car.";
        policeChaseHelp = "Chase & repeated Dash and Bump into \nthe targeted cars from all side to bust them.\nKeep away from other cars else you get busted.";
        helpAlert.gameObject.SetActive(false);

        //IMPORTANT! Loading level
        currentLevel = PlayerPrefs.GetInt("SelectedLevel");
        SceneManager.LoadScene("ThemeHolder_" + currentLevel, LoadSceneMode.Additive);

        // The preference is written as 1 just before it is read, so the Tilt branch is the one
        // taken here.
        PlayerPrefs.SetInt("ControlsType", 1);
        if (PlayerPrefs.GetInt("ControlsType") == 1) {
            control_type = CONTROLS_TYPE.Tilt;
        } else {
            control_type = CONTROLS_TYPE.Touch;
        }
        // gameType must be read before hidePopUpLabel starts below, because that coroutine checks
        // it.
        gameType = PlayerPrefs.GetInt("GameType");
        if (gameType != 2)
            totalCheckpoints = 0;

        // Assigned before any coroutine starts, because setup code and coroutines go through agent
        // as well as this.
        agent = this;
        raceStatus = 0;               //0-race not started, 1-race in progress, 2-race ended
        isPaused = 0;
        controller = transform.GetComponent(typeof(CurvedWorld_Controller)) as CurvedWorld_Controller;
        // Opponents and sign boards are grouped under these parents; setRanks, spawnOneOpponent,
        // spawnTraffic and focusDamagedOpponent all index opponentsParent's children by position.
        opponentsParent = new GameObject("Opponents");
        signBoardsParent = new GameObject("SignBoards");

        popUpLabel.text = "Level " + PlayerPrefs.GetInt("SelectedLevel");
        whiteAlertBg.gameObject.SetActive(false);
        // Shows the level banner for 3.5 seconds and, in mode 3, starts the help pop-up.
        StartCoroutine(hidePopUpLabel());

        // Reset per session so opponent texture assignment starts from zero.
        OppTextureManager.textureNumber = 0;
        print("Level " + PlayerPrefs.GetInt("SelectedLevel"));
        PlayerPrefs.SetInt("LastLevelPlayed", currentLevel);
        health = 3.0f;
    }

    void Start() {
        print("gameType " + gameType);
        lapPopUpLabelScale = lapPopUpLabel.transform.localScale;
        // Per-mode setup. Mode 1 takes its lap count from MapManager, and mode 2 uses a fixed two
        // laps; both hide the chase pointer and indicator.
        if (gameType == 1) {
            totalLaps = MapManager.agent.laps;
            targetIndicator.gameObject.SetActive(false);
            opponentBackPointer.gameObject.SetActive(false);
            startArch.gameObject.SetActive(true);
            finishArch.gameObject.SetActive(false);
        }
        if (gameType == 2) {
            totalLaps = 2;
            targetIndicator.gameObject.SetActive(false);
            opponentBackPointer.gameObject.SetActive(false);
        }
        // Mode 3 grants 80 seconds per opponent, so 3 opponents give 240 seconds. On early levels
        // the race is held at raceStatus 0 until the help is closed, unless the player chose not
        // to see it again.
        if (gameType == 3) {
            helpAlert.GetComponentInChildren<RawImage>().texture = instructions[1];
            totalLaps = 100;
            totalOpponents = MapManager.agent.policeModeTotalOpponents;
            extraOpponents = 0;
            gameTime = MapManager.agent.policeModeTotalOpponents * 80;
            actualGametime = gameTime;
            lapPopUpLabel.gameObject.SetActive(false);
            agent.raceStatus = (currentLevel <= HELP_MAX_LEVELS && dontShowPoliceChaseAlert != 1) ? 0 : 1;
            animateCamera = false;

            StartCoroutine(enableSpawningOpponents());
            lapArch.gameObject.SetActive(false);
            lapPopUpLabel.fontSize = (int)(lapPopUpLabel.fontSize*0.75f);
            // The indicator is full at five opponents, since fill equals the count divided by 5 (3
            // opponents give 0.6); focusDamagedOpponent removes 0.2 per takedown.
            targetIndicator.transform.GetChild(0).GetComponent<Image>().fillAmount = MapManager.agent.policeModeTotalOpponents / 5.0f;
            targetIndicator.fillAmount = MapManager.agent.policeModeTotalOpponents / 5.0f;
        }
        // Mode 4 grants 25 seconds per car to smash, so 4 cars give 100 seconds; it uses ten
        // regular opponents and starts the same held-start rule as mode 3.
        if (gameType == 4) {
            print("dontShowSmashAlert" + dontShowSmashAlert);
            if (dontShowSmashAlert == 0) {
                StartCoroutine(showHelpPopUp());
                print("..." + "dontShowSmashAlert" + dontShowSmashAlert);
            }
            totalLaps = 100;
            totalOpponents = 10;
            toBeDestroyed = MapManager.agent.smashCount;
            totalDestroyed = 0;
            targetColor = MapManager.agent.smashColor;
            gameTime = toBeDestroyed * 25;
            actualGametime = gameTime;


            print("currentLevel " + currentLevel);
            agent.raceStatus = (currentLevel <= HELP_MAX_LEVELS && dontShowSmashAlert != 1) ? 0 : 1;
            animateCamera = false;
            targetIndicator.gameObject.SetActive(false);
            opponentBackPointer.gameObject.SetActive(false);
            lapArch.gameObject.SetActive(false);
            lapPopUpLabel.fontSize = (int)(lapPopUpLabel.fontSize * 0.75f);
            lapPopUpLabel.transform.GetComponent<Gradient>().enabled = false;

            // At this point totalDestroyed is 0, so the pop-up shows the goal text with the car
            // count and time.
            StartCoroutine(showSmashedPopUp());
            handlingMultiplier *= 2.0f;
        }

        if (lapLength == 0)
            lapLength = 5000;
        targetLap = 0;
        fuel = 105.0f;
        int i, j;
        for (i = 0; i < gamePlayCanvases.Length; i++) {
            gamePlayCanvases[i].gameObject.SetActive(true);
        }
        gameOverCanvas.gameObject.SetActive(false);

        // Only the horizontal sky offset is reset; Update scrolls it sideways during bends.
        skyMaterial.mainTextureOffset = new Vector2(0, skyMaterial.mainTextureOffset.y);
        skyMaterial.mainTexture = ThemeHolder.agent.skyTexture;
        // roadBlockNumber is post-incremented, so the first segment uses prefab 0 and the second
        // uses prefab 1.
        road_111 = (Transform)Instantiate(ThemeHolder.agent.roadPrefabs[roadBlockNumber++], new Vector3(0, 0, 0), Quaternion.identity);
        road_111.position = new Vector3(0, 0, 0);
        road_111.gameObject.name = "road_111";
        road1_Collider = road_111.GetComponent<Collider>();
        // Uses the first segment's length for every prefab: 4 prefabs of 250 units give a
        // roadLength of 1000.
        int roadLength = ThemeHolder.agent.roadPrefabs.Length * (int)(road_111.GetComponent<Collider>().bounds.size.z);
        int mod = MapManager.agent.trackLength % roadLength;
        levelSpeed = MapManager.agent.levelPlayerSpeed;
        // Rounds the track length to the nearest multiple of roadLength. With roadLength 1000, a
        // track of 2600 leaves mod 600 (over 500) and gives 3000, while 2400 leaves mod 400 and
        // gives 2000.
        lapLength = roadLength * (MapManager.agent.trackLength / roadLength + (mod > roadLength / 2 ? 1 : 0));
        nextLapEnd = lapLength;
        road_111.position = new Vector3(0, 0, 0);
        road_222 = (Transform)Instantiate(ThemeHolder.agent.roadPrefabs[roadBlockNumber++], new Vector3(0, 0, 0), Quaternion.identity);
        // Each segment starts 0.3 units before the previous one ends, so neighbouring segments
        // overlap slightly.
        road_222.position = new Vector3(road_111.position.x, road_111.position.y, -0.3f + road_111.position.z + road_111.GetComponent<Collider>().bounds.size.z);
        road2_Collider = road_222.GetComponent<Collider>();
        // The third segment takes the last prefab rather than the one at roadBlockNumber, so
        // roadBlockNumber stays at 2 for the first recycle.
        road_333 = (Transform)Instantiate(ThemeHolder.agent.roadPrefabs[ThemeHolder.agent.roadPrefabs.Length - 1], new Vector3(0, 0, 0), Quaternion.identity);
        road_333.position = new Vector3(road_111.position.x, road_111.position.y, -0.3f + road_222.position.z + road_111.GetComponent<Collider>().bounds.size.z);
        road3_Collider = road_333.GetComponent<Collider>();
        int oppNumber;
        j = 1;
        float zPos = 25f;
        // Opponents sit in rows of four at x -15.5, -5.5, 4.5 and 14.5, with z stepping by 0.1 per
        // car and 30 per row. Opponents 1 to 4 are at z 25, 25.1, 25.2 and 25.3, and opponent 5
        // starts the next row at 55.4.
        for (oppNumber = 1; oppNumber <= totalOpponents + extraOpponents; oppNumber++) {
            // Regular opponents use prefab indices 0 to 7, since the integer Random.Range excludes
            // its upper bound; extras draw from index 8 to the end of the array.
            int number = Random.Range(0, 8);
            if (oppNumber > totalOpponents) {
                number = Random.Range(8, opponentPrefabs.Length);
            }
            Transform t = (Transform)Instantiate(opponentPrefabs[number], new Vector3(-25.5f + j * 10, 0, zPos), Quaternion.identity);
            t.parent = opponentsParent.transform;
            j++;
            if (oppNumber % 4 == 0) {
                zPos += 30f;
                j = 1;
            }
            zPos += 0.1f;
            Opponent oppScript = t.GetComponent<Opponent>();
            if (gameType == 1) {
                // In lap races, opponent oppNumber takes the selected index at 15 - oppNumber. The index must
                // therefore stay within 0 to 15, which allows at most 15 opponents.
                oppScript.assignedIndex = Monitor.getSelectedPlayersIndexes()[15 - oppNumber];
                oppScript.name = Monitor.playerNames[oppScript.assignedIndex];
            }
            // Outside mode 1, assignedIndex is whatever the prefab carries; the modulo keeps the
            // texture index within 0 to 15.
            t.GetComponent<OppTextureManager>().setTexture(oppScript.assignedIndex % 16);
            // Speed bands rise with opponent number. With 8 opponents, opponent 1 gets 0.55–0.65
            // of levelSpeed/17.5, opponents 2–3 get 0.65–0.75, 4–5 get 0.75–0.85 and the rest get
            // 0.85–0.95.
            float levelOppSpeed = levelSpeed / 17.5f;
            oppScript.maxSpeed = levelOppSpeed * (Random.Range(0.55f, 0.9f));
            if (oppNumber < (totalOpponents / 4)) {
                oppScript.maxSpeed = levelOppSpeed * (Random.Range(0.55f, 0.65f));
            } else
               if (oppNumber < (totalOpponents / 2)) {
                oppScript.maxSpeed = levelOppSpeed * (Random.Range(0.65f, 0.75f));
            } else
               if (oppNumber < (totalOpponents * 0.75f)) {
                oppScript.maxSpeed = levelOppSpeed * (Random.Range(0.75f, 0.85f));
            } else
                oppScript.maxSpeed = levelOppSpeed * (Random.Range(0.85f, 0.95f));

            if (gameType == 1 || gameType == 2) {
                oppScript.acceleration = oppScript.maxSpeed * 0.003f;
            }
            // In mode 3 opponents match the player's acceleration with 95% of the player's top
            // speed, and the player starts at half top speed.
            if (gameType == 3) {
                oppScript.maxSpeed = player.maxSpeed * 0.95f;
                oppScript.acceleration = player.acceleration;
                player.speed.z = player.maxSpeed * 0.5f;
            }
            if (gameType == 4) {
                oppScript.maxSpeed = player.maxSpeed * Random.Range(0.5f, 0.7f);
                oppScript.acceleration = oppScript.maxSpeed * 0.0015f;
            }
            if (oppNumber > totalOpponents) {
                oppScript.type = 1;
            }

            //ranking dots
            Image rank = (Image)Instantiate(rankDot);
            rank.transform.SetParent(MapManager.agent.transform, false);
            rank.rectTransform.anchoredPosition = new Vector2(0, 0);
            oppScript.rankDot = rank;
            // Mode 4 hides the dot and pushes each car 100 to 549 units ahead, matching
            // currDistance to the offset.
            if (gameType == 4) {
                (oppScript.rankDot).gameObject.SetActive(false);
                int distFromPlayer = Random.Range(100, 550);
                oppScript.transform.position = new Vector3(oppScript.transform.position.x, oppScript.transform.position.y, oppScript.transform.position.z + distFromPlayer);
                oppScript.currDistance = distFromPlayer;
            }
        }
        // Run once here so ranks and previousRank are set before the first frame.
        setRanks();

        // The player's marker on the rank line is green and twice the width of the template.
        Image line = (Image)Instantiate(rankLine);
        line.transform.SetParent(rankLineParent.transform);
        player.rankLine = line;
        line.rectTransform.anchoredPosition = new Vector2(5, -300);
        line.rectTransform.sizeDelta = new Vector2(line.rectTransform.sizeDelta.x * 2, line.rectTransform.sizeDelta.y);
        line.color = Color.green;
        // Mode 3 parks every opponent, then spawnTraffic reactivates children from index 5 upward
        // as traffic.
        if (gameType == 3) {
            hideOpponents();
            StartCoroutine(spawnTraffic());
        }

        // The camera object is reparented under the player's CameraParent, so it follows the car;
        // camParent is the transform TurnCamEffect rotates.
        transform.parent = player.transform.Find("CameraParent");
        camParent = player.transform.Find("CameraParent");
        // Coin sets are spread evenly with integer division: lapLength 3000 and 2 sets put them at
        // z 1000 and 2000. A set whose first child is itself a Coin is destroyed instead of
        // counted.
        for (i = 0; i < MapManager.agent.coinSets.Length; i++) {
            Transform t = (Transform)Instantiate(MapManager.agent.coinSets[i], new Vector3(0, 0, (i + 1) * (lapLength / (MapManager.agent.coinSets.Length + 1))), Quaternion.identity);
            if (t.GetChild(0).tag == "Coin") {
                Destroy(t.gameObject);
            } else {
                // Rally and knock-out bring every coin back each lap; the timed modes count one lap.
                for (int c = 0; c < t.childCount; c++) {
                    if (t.GetChild(c).tag == "Coin") {
                        totalCoins += (gameType == 1 || gameType == 2) ? totalLaps : 1;
                    }
                }
            }
        }
        // Checkpoints are spaced the same way: 3 checkpoints on a 4000 lap sit at z 1000, 2000 and
        // 3000.
        for (i = 0; i < totalCheckpoints; i++) {
            Transform t = (Transform)Instantiate(checkpointPrefab, new Vector3(0, 2.5f, (i + 1) * (lapLength / (totalCheckpoints + 1))), Quaternion.identity);
        }
        if (animateCamera)
            animateCameraAtBeginning();
        
        if (AdsRemover.agent != null) {
            AdsRemover.agent.hideRemoveAdsButton();
        }
        // Waits briefly, then loads the first bend and starts the level music.
        StartCoroutine(delayedCall());
        PlayerPrefs.GetInt("AdsRemoved");
        // Cached here for setCamera and the FOV coroutines, which run only after Start.
        cam = GetComponent<Camera>();
        isAccelerate = false;

    }

    /// <summary>
    /// setCamera blends the field of view between initFOV and targetFOV at these rates.
    /// </summary>
    Camera cam;
    public float zoomInSpeed = 3f;
    public float zoomOutSpeed = 5f;
    public float initFOV = 40f;
    public float targetFOV = 35f;


    /// <summary>
    /// Order matters within a frame: the timer runs, then roads scroll and input is read before
    /// ranks and the finish check use the new positions.
    /// </summary>
    void Update() {
        if (isPaused == 0) {
            if (raceStatus == 1 || raceStatus == 2) {
                if (gameType == 1 || gameType == 2) {
                    gameTime += Time.deltaTime;
                } else if (gameType == 3 || gameType == 4) {
                    if (winFlag == 0) {
                        gameTime -= Time.deltaTime;
                        // The timed modes end on a zero clock by marking the player knocked out;
                        // winFlag 1 freezes the clock instead.
                        if (gameTime < 0.0f) {
                            gameTime = 0.0f;
                            player.isKnockedOut = 1;
                        }
                    }
                }
            }
        } else if (isPaused == 1) {
            return;
        }
        if (raceStatus != 0) {
            moveRoads();
        }
        if (raceStatus != 2) {
            setInputs();
        }
        setCamera();
        setRanks();
        checkWhetherReached();
        // Curve control. Before bendStartDistance, Bias_Y is the distance left to the bend, so the
        // curve shows ahead. After it, bend counts down by speed/50 per frame (speed 5 takes 10
        // frames from 1 to 0). Then Bend_Y follows the remaining fraction, e.g. start 1000, end
        // 1400 and distance 1200 give 0.5.
        if (gameType == 1 || gameType == 2 || (gameType == 3 && raceStatus != 0)) {
            if ((bendStartDistance - player.distance) > 0) {
                controller._V_CW_Bias_Y = bendStartDistance - player.distance;
            } else
            {
                if (bend > 0) {

                    bend -= player.speed.z / 50.0f;
                    // The sky scrolls sideways by speed/1000 per frame in the direction of the
                    // bend, and opposite for a left bend further down.
                    skyMaterial.mainTextureOffset = new Vector2(skyMaterial.mainTextureOffset.x + player.speed.z / 1000f, skyMaterial.mainTextureOffset.y);
                    if (bend < 0) {
                        bend = 0;
                    }
                } else if (bend == 0 && controller._V_CW_Bend_Y > 0) {
                    controller._V_CW_Bend_Y = (bendEndDistance - player.distance) / (bendEndDistance - bendStartDistance);
                    targetRotation = new Quaternion(transform.rotation.x, 0, controller._V_CW_Bend_Y * -0.2f, transform.rotation.w);

                    skyMaterial.mainTextureOffset = new Vector2(skyMaterial.mainTextureOffset.x + player.speed.z / 1000f, skyMaterial.mainTextureOffset.y);
                    if (raceStatus == 1 && winFlag == 0) {
                        // While racing, the player drifts sideways by handlingMultiplier, weighted
                        // by the fraction of top speed, so a faster car is pushed out harder.
                        player.transform.position = Vector3.Lerp(player.transform.position, new Vector3(player.transform.position.x + handlingMultiplier, player.transform.position.y, player.transform.position.z), Time.deltaTime * 4 * (player.speed.z / player.maxSpeed));
                    }

                    // Once the fraction turns negative the player has passed bendEndDistance;
                    // MapManager is asked for the next bend, and Bias_Y and Bend_Y are re-seeded
                    // from the current bendStartDistance and bend fields.
                    if (controller._V_CW_Bend_Y < 0) {
                        MapManager.agent.loadNextBend();
                        controller._V_CW_Bias_Y = bendStartDistance - player.distance;
                        controller._V_CW_Bend_Y = bend;
                    }
                }
                // Mirror of the branch above for a bend with negative sign: bend counts up to 0,
                // and the sign is flipped when Bend_Y is computed.
                if (bend < 0) {

                    bend += player.speed.z / 50.0f;
                    skyMaterial.mainTextureOffset = new Vector2(skyMaterial.mainTextureOffset.x - player.speed.z / 1000f, skyMaterial.mainTextureOffset.y);
                    if (bend > 0) {
                        bend = 0;
                    }
                } else if (bend == 0 && controller._V_CW_Bend_Y < 0) {
                    controller._V_CW_Bend_Y = -(bendEndDistance - player.distance) / (bendEndDistance - bendStartDistance);
                    targetRotation = new Quaternion(transform.rotation.x, 0, controller._V_CW_Bend_Y * -0.2f, transform.rotation.w);

                    skyMaterial.mainTextureOffset = new Vector2(skyMaterial.mainTextureOffset.x - player.speed.z / 1000f, skyMaterial.mainTextureOffset.y);
                    if (raceStatus == 1 && winFlag == 0) {
                        player.transform.position = Vector3.Lerp(player.transform.position, new Vector3(player.transform.position.x - handlingMultiplier, player.transform.position.y, player.transform.position.z), Time.deltaTime * 4 * (player.speed.z / player.maxSpeed));
                    }
                    if (controller._V_CW_Bend_Y > 0) {
                        MapManager.agent.loadNextBend();
                        controller._V_CW_Bias_Y = bendStartDistance - player.distance;
                        controller._V_CW_Bend_Y = bend;
                    }
                }
            }
        }
        // Camera roll follows steering: an inputHorizontal of 1 sets the z component to -0.1,
        // blended in at 5 × deltaTime per frame.
        targetRotation = new Quaternion(transform.rotation.x, 0, inputHorizontal * -0.1f, transform.rotation.w);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 5);

        if (gameType == 3 && raceStatus != 0) {
            manageHPType();
        }

        if (gameType == 4) {
            manageSmashAndCrash();
        }
    }

    /// <summary>
    /// Mode 4 starts its help from Start, so only mode 3's help is started here.
    /// </summary>
    IEnumerator hidePopUpLabel() {
        if (gameType == 3 && dontShowPoliceChaseAlert==0) {
            StartCoroutine(showHelpPopUp());
        }
        yield return new WaitForSeconds(3.5f);
        popUpLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The 0.1 second delay comes before the first loadNextBend call. The music track is the level
    /// modulo the track count, so level 7 with 3 tracks plays index 1.
    /// </summary>
    IEnumerator delayedCall() {
        yield return new WaitForSeconds(0.1f);
        MapManager.agent.loadNextBend();

        if (SoundBase.Instance != null) {
            int musicIndex = PlayerPrefs.GetInt("SelectedLevel") % SoundBase.Instance.gameplayMusics.Length;
            SoundBase.Instance.GetComponent<AudioSource>().clip = SoundBase.Instance.gameplayMusics[musicIndex];
            SoundBase.Instance.GetComponent<AudioSource>().loop = true;
            SoundBase.Instance.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// When the 2.5 second tween finishes, iTween calls setBehindPlayer on this GameObject by name,
    /// so that method must keep that exact name.
    /// </summary>
    void animateCameraAtBeginning() {
        transform.position = new Vector3(transform.position.x, transform.position.y - 0, transform.position.z - 0);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x, transform.position.y + 0, transform.position.z + 0), "time", 2.5f, "easetype", iTween.EaseType.easeOutQuad,
            "oncomplete", "setBehindPlayer",
            "onCompleteTarget", gameObject));
    }

    /// <summary>
    /// Tweens the camera 30 units forward in world z over one second.
    /// </summary>
    public void shakeCamera() {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x, transform.position.y, transform.position.z + 30),
            "time", 1f, "easetype", iTween.EaseType.easeOutSine));
    }

    /// <summary>
    /// Detaching first lets the pointer be placed 2 units above t in world space before it is
    /// parented to t and starts following it.
    /// </summary>
    public void setPointer(Transform t) {
        pointer.parent = null;
        pointer.position = new Vector3(t.position.x, t.position.y + 2, t.position.z);
        pointer.parent = t;
    }

    /// <summary>
    /// The sign of bendAngle picks the side for the boards: negative puts them at maxX+2, positive
    /// at minX-2. bend is then clamped to ±1, so -30 gives 60/40 and becomes 1, 30 gives -1, and 0
    /// leaves x at 0 with bend set to -1.
    /// </summary>
    public void setBend() {
        float x = 0;
        if (agent.bendAngle < 0) {
            bend = (90 + agent.bendAngle) / 40;
            x = maxX + 2;
        }
        if (agent.bendAngle > 0) {
            bend = (agent.bendAngle - 90) / 40;
            x = minX - 2;
        }
        if (bend > 0) {
            bend = 1;
        } else {
            bend = -1;
        }
        controller._V_CW_Bend_X = 0.01f;
        controller._V_CW_Bend_Y = bend;
        float startOffset = bendStartDistance - player.distance;
        float endOffset = bendEndDistance - player.distance;
        // Boards are centred on (100 + startOffset + endOffset)/2. With offsets 200 and 700 the
        // centre is 500, there are 20 boards' worth of span, and pairs sit 30 units apart either
        // side, for i from 1 to 10.
        Transform t = (Transform)Instantiate(signBoardPrefab, new Vector3(x, 0, (100 + startOffset + endOffset) / 2), Quaternion.identity);
        t.parent = signBoardsParent.transform;
        int boardCount = ((int)(endOffset - startOffset)) / 25;
        for (int i = 1; i <= boardCount / 2; i++) {
            Transform t1 = (Transform)Instantiate(signBoardPrefab, new Vector3(x, 0, ((100 + startOffset + endOffset) / 2 + i * ((100 + endOffset - startOffset) / boardCount))), Quaternion.identity);
            Transform t2 = (Transform)Instantiate(signBoardPrefab, new Vector3(x, 0, ((100 + startOffset + endOffset) / 2 - i * ((100 + endOffset - startOffset) / boardCount))), Quaternion.identity);
            t1.parent = signBoardsParent.transform;
            t2.parent = signBoardsParent.transform;
            // Boards on the positive-x side are turned 180° to face the opposite way.
            if (x > 0) {
                t1.eulerAngles = new Vector3(t1.eulerAngles.x, 180, t1.eulerAngles.z);
                t2.eulerAngles = new Vector3(t2.eulerAngles.x, 180, t2.eulerAngles.z);
            }
        }
        if (x > 0) {
            t.eulerAngles = new Vector3(t.eulerAngles.x, 180, t.eulerAngles.z);
        }
    }

    /// <summary>
    /// Per-frame mode 3 logic. Setting oppSpawnFlag to 2 before starting spawnOneOpponent makes the
    /// first spawn start once; later spawns come from focusDamagedOpponent.
    /// </summary>
    void manageHPType() {
        if (oppSpawnFlag == 1) {
            oppSpawnFlag = 2;
            StartCoroutine(spawnOneOpponent());
        }
        // Any nonzero speedFlag needs a targetOpponent: steering is zeroed and the camera looks at
        // the target. Both cars crawl at 0.3 during the spawn camera or while the target's RollOn
        // reports it airborne.
        if (speedFlag != 0) {
            inputHorizontal = 0;
            if (speedFlag == 2) {
                player.speed.z = 0.3f;
                targetOpponent.GetComponent<Opponent>().speed.z = 0.3f;
            }
            if (targetOpponent.GetComponent<RollOn>().isInAir == 1) {
                player.speed.z = 0.3f;
                targetOpponent.GetComponent<Opponent>().speed.z = 0.3f;
            }
            transform.LookAt(targetOpponent);
        }

        // With 10 seconds or less left the warning shows once, latched by player.fuelLowFlag; it
        // is hidden again if gameTime rises above 10.
        if (gameTime <= 10) {
            if (!popUpLabel.IsActive() && player.fuelLowFlag == 0) {
                popUpLabel.text = "Time's up";
                popUpLabel.gameObject.SetActive(true);
                player.fuelLowFlag = 1;
                if (SoundBase.Instance != null) {
                    SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.fuelLow);
                }
            }
        } else if (player.fuelLowFlag == 1 && agent.popUpLabel.IsActive()) {
            agent.popUpLabel.gameObject.SetActive(false);
        }

        // The back pointer shows only while a target with health above 0 is behind the player, and
        // it follows the target's x.
        if (targetOpponent != null && targetOpponent.position.z < player.transform.position.z && targetOpponent.GetComponent<Opponent>().health > 0) {
            opponentBackPointer.gameObject.SetActive(true);
            opponentBackPointer.position = new Vector3(targetOpponent.position.x, opponentBackPointer.position.y, opponentBackPointer.position.z);
        } else {
            opponentBackPointer.gameObject.SetActive(false);
        }
        
        // After a win the car keeps full throttle, the light's yaw tracks the player, and the
        // camera eases back 0.002 local units per frame.
        if (winFlag == 1) {
            inputVertical = 1;
            directionalLight.transform.eulerAngles = new Vector3(directionalLight.transform.eulerAngles.x, player.transform.eulerAngles.y, directionalLight.transform.eulerAngles.z);
            transform.localPosition += new Vector3(0, 0, -0.002f);
        }
    }

    /// <summary>
    /// Per-frame mode 4 logic. It uses the same ten-second warning as mode 3, plus the win check
    /// and steering locks.
    /// </summary>
    void manageSmashAndCrash() {
        if (gameTime <= 10) {
            if (!popUpLabel.IsActive() && player.fuelLowFlag == 0) {
                popUpLabel.text = "Time's up";
                popUpLabel.gameObject.SetActive(true);
                player.fuelLowFlag = 1;
                if (SoundBase.Instance != null) {
                    SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.fuelLow);
                }
            }
        } else if (player.fuelLowFlag == 1 && agent.popUpLabel.IsActive()) {
            agent.popUpLabel.gameObject.SetActive(false);
        }
        // displaySmashCrashStats sets winFlag to 1 right away, so this condition starts the
        // coroutine once.
        if (totalDestroyed >= toBeDestroyed && winFlag == 0) {
            StartCoroutine(displaySmashCrashStats());
        }
        if (winFlag == 1) {
            inputVertical = 1;
            inputHorizontal = 0;
            directionalLight.transform.eulerAngles = new Vector3(directionalLight.transform.eulerAngles.x, player.transform.eulerAngles.y, directionalLight.transform.eulerAngles.z);
        }
        // A knocked-out player loses steering.
        if (player.isKnockedOut == 1) {
            inputHorizontal = 0;
        }
    }

    /// <summary>
    /// Spawns eight effects in pairs over about 2.5 seconds (0.5 + 0.5 + 0.5 + 1), then marks the
    /// player WON.
    /// </summary>
    IEnumerator displaySmashCrashStats() {
        winFlag = 1;
        animateWinEffect();
        animateWinEffect();
        yield return new WaitForSeconds(0.5f);
        animateWinEffect();
        animateWinEffect();
        yield return new WaitForSeconds(0.5f);
        animateWinEffect();
        animateWinEffect();
        yield return new WaitForSeconds(0.5f);
        animateWinEffect();
        animateWinEffect();
        yield return new WaitForSeconds(1f);
        player.reached = (int)Player.PlayerState.WON;
    }

    /// <summary>
    /// Each effect appears at a random offset around the player: ±4 in x, 2 to 4.5 up and ±3 in z.
    /// </summary>
    void animateWinEffect() {
        Instantiate(winEffect, player.transform.position + new Vector3(Random.Range(-4f, 4f), Random.Range(2f, 4.5f), Random.Range(-3f, 3f)), Quaternion.identity);
    }

    /// <summary>
    /// Delays the first mode 3 target by three seconds, after which manageHPType sees the flag and
    /// spawns it.
    /// </summary>
    IEnumerator enableSpawningOpponents() {
        yield return new WaitForSeconds(3.0f);
        oppSpawnFlag = 1;
    }

    /// <summary>
    /// Parks every opponent inactive at z 1000 with currDistance 1000 and hides its rank dot.
    /// </summary>
    void hideOpponents() {
        for (int i = 0; i < opponentsParent.transform.childCount; i++) {
            Opponent opp = opponentsParent.transform.GetChild(i).GetComponent<Opponent>();
            opponentsParent.transform.GetChild(i).gameObject.SetActive(false);
            opp.rankDot.gameObject.SetActive(false);
            opp.transform.position = new Vector3(opp.transform.position.x, opp.transform.position.y, 1000);
            opp.currDistance = 1000;
        }
    }

    /// <summary>
    /// Targets are taken in child order by opponentsTakenDown, so the count must stay below the
    /// number of children. The previous target is deactivated first.
    /// </summary>
    IEnumerator spawnOneOpponent() {
        if (targetOpponent != null) {
            targetOpponent.gameObject.SetActive(false);
        }
        targetOpponent = opponentsParent.transform.GetChild(opponentsTakenDown);

        targetOpponent.gameObject.SetActive(true);
        targetOpponent.position = new Vector3(0, targetOpponent.position.y, player.transform.position.z + 100);
        Opponent oppScript = targetOpponent.GetComponent<Opponent>();
        oppScript.rankDot.gameObject.SetActive(true);
        
       
        spawnCount++;
        if (gameType == 3) {
            // Health grows with each spawn: the first target gets 17 × 2 = 34 and the second 51.
            oppScript.health = 17 * (spawnCount + 1);
            oppScript.actualHealth = oppScript.health;
        }
        print("oppScript.distance: " + oppScript.distance);
        oppScript.lap = player.lap;
        oppScript.speed.z = player.speed.z * 0.9f;
        // One short frame-scale wait comes before currDistance and distance are set 300 ahead of
        // the player.
        yield return new WaitForSeconds(0.02f);
        oppScript.currDistance = player.currDistance + 300;
        oppScript.distance = player.distance + 300;
        yield return new WaitForSeconds(1f);
        // The camera's local pose is saved so it can fly to 2 above and 8 behind the target and
        // then return. speedFlag 2 holds both cars at 0.3 in the meantime.
        Vector3 positionBackUp = this.transform.localPosition;
        print("Pos " + positionBackUp);
        Quaternion rotationBackUp = this.transform.rotation;
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(targetOpponent.position.x, this.transform.position.y + 2, targetOpponent.position.z - 8),
            "time", 1));
        player.speedBackUp = player.speed.z;
        speedFlag = 2;
        yield return new WaitForSeconds(1f);
        whiteAlertBg.gameObject.SetActive(true);

        yield return new WaitForSeconds(2f);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", positionBackUp,
            "time", 1, "islocal", true));
        yield return new WaitForSeconds(1f);
        // Restores the player's speed and releases speedFlag, then lets the target start at half
        // the player's speed.
        player.speed.z = player.speedBackUp;
        speedFlag = 0;
        this.transform.rotation = rotationBackUp;
        oppScript.speed.z = player.speed.z * 0.5f;
    }

    //MAIN THING
    public IEnumerator spawnTraffic() {
        int i;
        print("spawnTraffic");
        Transform t = null;
        for (i = 5; i < opponentsParent.transform.childCount; i++) {
            Opponent oppScript = opponentsParent.transform.GetChild(i).GetComponent<Opponent>();
            opponentsParent.transform.GetChild(i).gameObject.SetActive(false);
            // The child was deactivated on the line above, so activeInHierarchy is false here and
            // every child from index 5 up is respawned.
            if (!oppScript.transform.gameObject.activeInHierarchy) {
                t = opponentsParent.transform.GetChild(i);
                t.gameObject.SetActive(true);
                t.position = new Vector3(Random.Range(minX, maxX), t.position.y, player.transform.position.z + 100 + Random.Range(-50, 50));
                print("oppX: " + t.position.x);
                oppScript = t.GetComponent<Opponent>();
                oppScript.lap = player.lap;
                // Traffic cruises at a fixed 20% to 40% of the player's top speed, with its rank
                // dot, health bar and pointer hidden.
                float oppInitSpeed = player.maxSpeed * Random.Range(0.2f, 0.4f);
                oppScript.maxSpeed = oppInitSpeed;
                oppScript.speed.z = oppInitSpeed;

                oppScript.rankDot.gameObject.SetActive(false);
                oppScript.healthBar.parent.gameObject.SetActive(false);
                oppScript.pointer.gameObject.SetActive(false);
                yield return new WaitForSeconds(0.02f);
                // The integer range puts traffic 1000 to 1499 ahead in race distance; each car
                // then waits six seconds before the next one appears.
                int lessDist = (1000 + Random.Range(0, 500));
                oppScript.currDistance = player.currDistance + lessDist;
                oppScript.distance = player.distance + lessDist;
                yield return new WaitForSeconds(6.0f);
            }
        }
    }

    /// <summary>
    /// Called for a takedown. It freezes the current target at 0.3 and sets speedFlag 3
    /// (manageHPType locks steering and aims the camera), advances both counters and drains 0.2
    /// from the indicator, one fifth, matching the division by 5 in Start.
    /// </summary>
    public IEnumerator focusDamagedOpponent() {
        Quaternion rotationBackUp = this.transform.rotation;
        Vector3 positionBackUp = this.transform.localPosition;
        Vector3 worldPositionBackUp = this.transform.position;
        Opponent damagedOpp = opponentsParent.transform.GetChild(opponentsTakenDown).GetComponent<Opponent>();
        damagedOpp.speedBackUp = damagedOpp.speed.z;
        damagedOpp.speed.z = 0.3f;
        speedFlag = 3;
        player.speedBackUp = player.speed.z;
        opponentsTakenDown++;
        totalDestroyed++;
        targetIndicator.transform.GetChild(0).GetComponent<Image>().fillAmount -= 0.2f;
        // After two seconds the camera pose and player speed are restored and the takedown pop-up
        // shows.
        yield return new WaitForSeconds(2.0f);
        this.transform.rotation = rotationBackUp;
        this.transform.localPosition = new Vector3(positionBackUp.x, positionBackUp.y, positionBackUp.z);
        StartCoroutine(showTakeDownPopUp());
        player.speed.z = player.speedBackUp;
        speedFlag = 0;
        // With the last takedown, the same eight-effect sequence plays over about three seconds
        // before WON is set.
        if (opponentsTakenDown >= totalOpponents) {
            winFlag = 1;
            animateWinEffect();
            animateWinEffect();
            yield return new WaitForSeconds(0.5f);
            animateWinEffect();
            animateWinEffect();
            yield return new WaitForSeconds(0.5f);
            animateWinEffect();
            animateWinEffect();
            yield return new WaitForSeconds(0.5f);
            animateWinEffect();
            animateWinEffect();
            yield return new WaitForSeconds(1.5f);
            player.reached = (int)Player.PlayerState.WON;
            print("finish");

        }
        // If targets remain, the next one spawns two seconds later and the cycle repeats until
        // opponentsTakenDown reaches totalOpponents.
        yield return new WaitForSeconds(2.0f);
        if (opponentsTakenDown < totalOpponents) {
            StartCoroutine(spawnOneOpponent());
        }

    }

    /// <summary>
    /// A rank is 1 plus the number of racers strictly further along, so ties do not push anyone
    /// down. With the player at 500 and opponents at 700, 600 and 400, the player is 3rd and the
    /// opponent at 400 is 4th.
    /// </summary>
    void setRanks() {
        player.rank = 1;
        for (int i = 0; i < opponentsParent.transform.childCount; i++) {
            Opponent oppScript = opponentsParent.transform.GetChild(i).GetComponent<Opponent>();
            if (oppScript.distance > player.distance) {
                player.rank++;
            }
            oppScript.rank = 1;
            for (int j = 0; j < opponentsParent.transform.childCount; j++) {
                if (opponentsParent.transform.GetChild(j).GetComponent<Opponent>().distance > oppScript.distance) {
                    oppScript.rank++;
                }
            }
            if (player.distance > oppScript.distance) {
                oppScript.rank++;
            }
        }
        // previousRank is 0 only before the first call from Start, so this seeds it without
        // showing a pop-up.
        if (previousRank == 0) {
            previousRank = player.rank;
            positionPopUpLabel.gameObject.SetActive(false);
        }
        if (player.rank != previousRank && gameType != 3 && gameType != 4) {
            // Started and stopped by name, so a new rank restarts the pop-up's second.
            StopCoroutine("showPositionPopUp");
            StartCoroutine("showPositionPopUp");
            previousRank = player.rank;
        }
        // The lap pop-up is shown when player.lap changes; modes 3 and 4 use lapPopUpLabel for
        // their own messages, so they are excluded.
        if (player.lap != previousLap && gameType != 3 && gameType != 4) {
            StopCoroutine(showLapPopUp());
            StartCoroutine(showLapPopUp());
            previousLap = player.lap;
        }

        //hacking for traffic mode
        if (gameType == 2 && raceStatus == 1) {
            if (player.rank == totalOpponents + 1) {
                if (positionAlert.transform.GetComponent<UIBlink>() == null) {
                    positionAlert.gameObject.AddComponent<UIBlink>();
                }
            } else {
                if (positionAlert.transform.GetComponent<UIBlink>() != null) {
                    Destroy(positionAlert.transform.GetComponent<UIBlink>());
                    positionAlert.transform.GetComponent<Image>().enabled = false;
                }
            }

            if (player.rank == totalOpponents + 1) {
                if (positionAlertBg.transform.GetComponent<UIBlink>() == null) {
                    positionAlertBg.gameObject.AddComponent<UIBlink>();
                }
            } else {
                if (positionAlertBg.transform.GetComponent<UIBlink>() != null) {
                    Destroy(positionAlertBg.transform.GetComponent<UIBlink>());
                    positionAlertBg.transform.GetComponent<Image>().enabled = false;
                }
            }
        }

        if (gameType == 1 || gameType == 2) {
            // In lap modes, reached == ENDED shifts the later names up and puts the player in 16th
            // place. This assumes namesAsPerPositions has at least 16 entries.
            if (player.reached == (int)Player.PlayerState.ENDED) {
                // Entries from the player's old slot through index 14 shift up by one; a player
                // ranked 3 moves indices 3–15 into 2–14.
                for (int i = player.rank - 1; i < 15; i++) {
                    RankPalletsManager.agent.namesAsPerPositions[i] = RankPalletsManager.agent.namesAsPerPositions[i + 1];
                }
                player.rank = 16;
                RankPalletsManager.agent.namesAsPerPositions[player.rank - 1] = player.name;
            }
        }
        // Chase and smash modes have fixed ranks: 2 while playing, 1 on a win (WON), and 10
        // on a loss (TIME_UP or BUSTED).
        if (gameType == 3) {
            player.rank = 2;
            if (targetOpponent != null) {
                targetOpponent.GetComponent<Opponent>().rank = 1;
            }

            if (player.reached == (int)Player.PlayerState.TIME_UP) {
                player.rank = 10;
            }
            if (player.reached == (int)Player.PlayerState.WON) {
                player.rank = 1;
            }
        }
        if (gameType == 4) {
            player.rank = 2;
            if (player.reached == (int)Player.PlayerState.TIME_UP) {
                gameTime = 0;
                player.rank = 10;
            }
            if (player.reached == (int)Player.PlayerState.BUSTED) {
                gameTime = 0;
                player.rank = 10;
            }
            if (player.reached == (int)Player.PlayerState.WON) {
                player.rank = 1;
            }
        }
    }

    /// <summary>
    /// The text reads, e.g., "Takedowns: 2\n3 remaining", or the completion text once the count
    /// reaches totalOpponents.
    /// </summary>
    public IEnumerator showTakeDownPopUp() {
        if (opponentsTakenDown >= totalOpponents) {
            lapPopUpLabel.text = "All Takedowns Complete";
        } else {
            lapPopUpLabel.text = "Takedowns: " + opponentsTakenDown + "\n" + (totalOpponents - opponentsTakenDown) + " remaining";
        }
        lapPopUpLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        lapPopUpLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Branches are checked in order, so busted wins over the progress texts. The busted branch
    /// scales the font by 1.5 on top of Start's 0.75, e.g. 40 becomes 30 and then 45. The label
    /// pops from zero scale and hides after three seconds.
    /// </summary>
    public IEnumerator showSmashedPopUp() {
        print("showSmashedPopUp: " + player.isKnockedOut);
        if (player.isKnockedOut == 1) {
            lapPopUpLabel.fontSize = (int)(lapPopUpLabel.fontSize * 1.5f);
            lapPopUpLabel.text = "Busted";
        } else if (totalDestroyed == 0) {
            lapPopUpLabel.text = "Smash " + toBeDestroyed + " cars\n in " + gameTime + " seconds.";
            print("showing...");
        } else if (totalDestroyed == toBeDestroyed) {
            lapPopUpLabel.text = "Target\nAchived";
        } else {
            lapPopUpLabel.text = "Smashed: " + totalDestroyed + "\n" + (toBeDestroyed - totalDestroyed) + " remaining";
        }
        lapPopUpLabel.transform.localScale = Vector3.zero;
        lapPopUpLabel.gameObject.SetActive(true);
        iTween.ScaleTo(lapPopUpLabel.gameObject, iTween.Hash("scale", lapPopUpLabelScale, "time", 0.7f, "easetype", iTween.EaseType.easeOutBack));
        yield return new WaitForSeconds(3);
        lapPopUpLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits one frame, then opens the help only for modes 3 and 4 on levels up to HELP_MAX_LEVELS,
    /// choosing the text and image by mode. Closing it goes through Resume.
    /// </summary>
    public IEnumerator showHelpPopUp() {
        print("Inside showHelpPopUp " + currentLevel);
        yield return null;
        if (gameType == 3 || gameType == 4) {
            if (currentLevel <= HELP_MAX_LEVELS) {
                helpAlert.gameObject.SetActive(true);
                helpAlert.GetComponentInChildren<Text>().text = (gameType == 4) ? crashHelp : policeChaseHelp;
                helpAlert.GetComponentInChildren<RawImage>().texture = (gameType == 4) ? instructions[0] : instructions[1];
                helpAlert.localPosition = new Vector3(0, 0, 0);
                helpAlert.localScale = Vector3.zero;
                Vector3 resPos = new Vector3(0, 0, 0);
                iTween.ScaleTo(helpAlert.gameObject, iTween.Hash("scale", Vector3.one, "time", 1, "easetype", iTween.EaseType.easeOutBack));
                iTween.MoveTo(helpAlert.gameObject, iTween.Hash("position", resPos, "time", 1, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>
    /// Sets the label colour to red and does not restore it here.
    /// </summary>
    public IEnumerator showWrongSmashedPopUp() {
        print("showSmashedPopUp: " + player.isKnockedOut);
        lapPopUpLabel.color = Color.red;
        lapPopUpLabel.text = "Wrong Smash!\n" + (toBeDestroyed - totalDestroyed) + " remaining";
        lapPopUpLabel.transform.localScale = Vector3.zero;
        lapPopUpLabel.gameObject.SetActive(true);
        iTween.ScaleTo(lapPopUpLabel.gameObject, iTween.Hash("scale", lapPopUpLabelScale, "time", 0.7f, "easetype", iTween.EaseType.easeOutElastic));
        yield return new WaitForSeconds(3);
        lapPopUpLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// setRanks stops and starts this by its string name, so it must keep this exact name.
    /// </summary>
    IEnumerator showPositionPopUp() {
        positionPopUpLabel.text = "" + player.rank;
        positionPopUpLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        positionPopUpLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The last lap is the one where player.lap equals totalLaps.
    /// </summary>
    IEnumerator showLapPopUp() {
        if (player.lap == totalLaps) {
            lapPopUpLabel.text = "Last Lap";
        } else {
            lapPopUpLabel.text = "Lap " + player.lap;
        }
        lapPopUpLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        lapPopUpLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// On mobile platforms or when isRemote is set, steering comes from touch buttons or tilt;
    /// otherwise it comes from the Input axes.
    /// </summary>
    void setInputs() {
        if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0) {
            isRemote = false;
        }
        if (isRemote || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
            if (control_type == CONTROLS_TYPE.Touch) {
                // Touch steering ramps by 0.07 per frame and stops once it reaches 1: 14 steps
                // give 0.98 and the 15th gives 1.05. When released, it decays by 0.1 per frame and
                // clamps at 0.
                if (inputRLButtons == 1 && inputHorizontal < 1) {
                    inputHorizontal += 0.07f;
                }
                if (inputRLButtons == -1 && inputHorizontal > -1) {
                    inputHorizontal -= 0.07f;
                }
                if (inputRLButtons == 0) {
                    if (inputHorizontal > 0) {
                        inputHorizontal -= 0.1f;
                        if (inputHorizontal < 0) {
                            inputHorizontal = 0;
                        }
                    }
                    if (inputHorizontal < 0) {
                        inputHorizontal += 0.1f;
                        if (inputHorizontal > 0) {
                            inputHorizontal = 0;
                        }
                    }
                }
            } else if (control_type == CONTROLS_TYPE.Tilt) {
                // Tilt has a ±0.01 dead zone and is doubled, so a tilt of 0.3 steers at 0.6.
                if (Input.acceleration.x > 0.01 || Input.acceleration.x < -0.01) {
                    inputHorizontal = Input.acceleration.x * 2;
                } else {
                    inputHorizontal = 0;
                }
            }
        } else {
            // Desktop steering is scaled by 1.33 in mode 1 and by 2 otherwise.
            if (gameType == 1)
                inputHorizontal = Input.GetAxis("Horizontal") * 1.33f;
            else
                inputHorizontal = Input.GetAxis("Horizontal") * 2.0f;
            inputVertical = Input.GetAxis("Vertical");
            if (Input.GetAxis("Vertical") > 0) {
                inputFlag = 1;
            }
        }
        // Modes 3 and 4 drive at full throttle until inputFlag is set.
        if (gameType == 3 || gameType == 4) {
            if (inputFlag == 0) {
                inputVertical = 1.0f;
            }
        }
    }

    /// <summary>
    /// Zoom runs only while Player.isNitroOn is 3; NitrusCamEffect's second overload restores that
    /// value when it finishes.
    /// </summary>
    void setCamera() {
        if (Player.isNitroOn == 3) {
            if (isAccelerate || inputVertical != 0) {
                cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, targetFOV, Time.deltaTime * zoomInSpeed);
            } else {
                cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, initFOV, Time.deltaTime * zoomOutSpeed);
            }
        }
    }

    /// <summary>
    /// Blends camParent toward toRotation at 3 × unscaledDeltaTime per frame for two seconds
    /// measured by Time.time.
    /// </summary>
    public IEnumerator TurnCamEffect( Vector3 toRotation) {
        float startTime = Time.time;
        float endTime = 2.0f;

        while (Time.time < startTime + endTime) {
            camParent.localRotation = Quaternion.Lerp(camParent.localRotation, Quaternion.Euler(toRotation), 3 * Time.unscaledDeltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// The FOV target gains up to 5 degrees at top speed, so half top speed adds 2.5; the blend
    /// runs for two seconds.
    /// </summary>
    public IEnumerator NitrusCamEffect(float fieldOfView) {
        float startTime = Time.time;
        float endTime = 2.0f;

        while (Time.time < startTime + endTime) {
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fieldOfView + 5 * (player.speed.z / player.maxSpeed), 3 * Time.unscaledDeltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Runs the same blend for three seconds at a slower rate, then writes nitroOn to
    /// Player.isNitroOn, e.g. 3 lets setCamera zoom again.
    /// </summary>
    public IEnumerator NitrusCamEffect(float fieldOfView, int nitroOn) {
        float startTime = Time.time;
        float endTime = 3.0f;

        while (Time.time < startTime + endTime) {
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fieldOfView + 5 * (player.speed.z / player.maxSpeed), 2 * Time.unscaledDeltaTime);
            yield return null;
        }
        print("isNitroOn is Reset.");
        Player.isNitroOn = nitroOn;
    }

    /// <summary>
    /// Cached bounds sources for the three segments, replaced whenever moveRoads respawns a
    /// segment.
    /// </summary>
    Collider road1_Collider;
    Collider road2_Collider;
    Collider road3_Collider;

    /// <summary>
    /// The road scrolls toward -z at 0.85 of the player's per-frame speed, scaled to 60 fps by
    /// deltaTime × 60, while the lap arch moves at full speed.
    /// </summary>
    void moveRoads() {
        road_111.position = new Vector3(road_111.position.x, road_111.position.y, road_111.position.z - player.speed.z * 0.85f * Time.deltaTime * 60);
        road_222.position = new Vector3(road_222.position.x, road_222.position.y, road_222.position.z - player.speed.z * 0.85f * Time.deltaTime * 60);
        road_333.position = new Vector3(road_333.position.x, road_333.position.y, road_333.position.z - player.speed.z * 0.85f * Time.deltaTime * 60);
        lapArch.position = new Vector3(lapArch.position.x, lapArch.position.y, lapArch.position.z - player.speed.z * Time.deltaTime * 60);
        // Once the arch is 10 units behind, it is placed nextLapEnd − distance ahead and
        // nextLapEnd moves on by one lap. With a 3000 lap the arch jumps to the 3000 mark and
        // nextLapEnd becomes 6000.
        if (lapArch.position.z <= -10) {
            lapArch.position = new Vector3(lapArch.position.x, lapArch.position.y, nextLapEnd - player.distance);
            nextLapEnd += lapLength;
            targetLap++;
            if (player.lap == totalLaps) {
                startArch.gameObject.SetActive(false);
                finishArch.gameObject.SetActive(true);
            }
        }
        // A segment is recycled once it is more than 200 units plus half its length behind. The
        // replacement goes after the segment ahead in the cycle (1 after 3, 2 after 1, 3 after 2),
        // with the same 0.3 overlap.
        if (road_111.position.z < -(200 + road1_Collider.bounds.size.z / 2)) {
            Destroy(road_111.gameObject);
            road_111 = (Transform)Instantiate(ThemeHolder.agent.roadPrefabs[roadBlockNumber++], new Vector3(road_333.position.x, road_333.position.y, road_333.position.z + road3_Collider.bounds.size.z), Quaternion.identity);
            road_111.position = new Vector3(road_333.position.x, road_333.position.y, -0.3f + road_333.position.z + road3_Collider.bounds.size.z);
            road1_Collider = road_111.GetComponent<Collider>();
        }
        if (road_222.position.z < -(200 + road2_Collider.bounds.size.z / 2)) {
            Destroy(road_222.gameObject);
            road_222 = (Transform)Instantiate(ThemeHolder.agent.roadPrefabs[roadBlockNumber++], new Vector3(road_111.position.x, road_111.position.y, road_111.position.z + road_111.GetComponent<Collider>().bounds.size.z), Quaternion.identity);
            road_222.position = new Vector3(road_111.position.x, road_111.position.y, -0.3f + road_111.position.z + road1_Collider.bounds.size.z);
            road2_Collider = road_222.GetComponent<Collider>();
        }
        if (road_333.position.z < -(200 + road3_Collider.bounds.size.z / 2)) {
            Destroy(road_333.gameObject);
            road_333 = (Transform)Instantiate(ThemeHolder.agent.roadPrefabs[roadBlockNumber++], new Vector3(road_222.position.x, road_222.position.y, road_222.position.z + road2_Collider.bounds.size.z), Quaternion.identity);
            road_333.position = new Vector3(road_222.position.x, road_222.position.y, -0.3f + road_222.position.z + road2_Collider.bounds.size.z);
            road3_Collider = road_333.GetComponent<Collider>();
        }
        // roadBlockNumber is wrapped to 0 once it equals the prefab count, so prefabs are used in
        // a repeating sequence.
        if (roadBlockNumber == ThemeHolder.agent.roadPrefabs.Length) {
            roadBlockNumber = 0;
        }
    }

    /// <summary>
    /// Reacts to the first frame in which player.reached is nonzero during a race; moving
    /// raceStatus to 2 makes the canvas swap happen once, and it also stops input and the mode
    /// timers' knock-out logic.
    /// </summary>
    void checkWhetherReached() {
        if (player.reached != 0) {
            if (raceStatus == 1) {
                raceStatus = 2;
                inputHorizontal = 0;
                for (int i = 0; i < gamePlayCanvases.Length; i++) {
                    gamePlayCanvases[i].gameObject.SetActive(false);
                }
                gameOverCanvas.gameObject.SetActive(true);
                
            }
        }
    }

    /// <summary>
    /// Formats as minutes:seconds:hundredths with two-digit padding, e.g. 75.456 gives "01:15:45";
    /// times of 100 minutes or more produce three minute digits.
    /// </summary>
    public string getTimeString(float givenTime) {
        int minutes = ((int)givenTime) / 60;
        int seconds = ((int)givenTime) % 60;
        int millis = ((int)(givenTime * 100)) % 100;
        string finalMinutes = "" + minutes;
        string finalSeconds = "" + seconds;
        string finalMilis = "" + millis;
        if (minutes < 10) {
            finalMinutes = "0" + minutes;
        }
        if (seconds < 10) {
            finalSeconds = "0" + seconds;
        }
        if (millis < 10) {
            finalMilis = "0" + millis;
        }
        return finalMinutes + ":" + finalSeconds + ":" + finalMilis;
    }

    /// <summary>
    /// Sets knockOutFlag and plays the checkpoint sound; this class sets the flag but does not read
    /// it.
    /// </summary>
    public void knockOutLastOne() {
        knockOutFlag = 1;
        print("knockOutLastOne...");
        if (SoundBase.Instance != null) {
            SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.checkpoint);
        }
    }
    /// <summary>
    /// Places the label at the horizontal centre, 85% up the screen, and scales it with screen
    /// height against 768, so a 1536-pixel screen doubles it. The text depends on whether the
    /// player or an opponent was knocked out.
    /// </summary>
    public void popUpKOLabel() {
        RectTransform koPop = Instantiate(koLabelPrefab, new Vector2(Screen.width / 2f, Screen.height * 0.85f), koLabelPrefab.rotation) as RectTransform;
        koPop.SetParent(gamePlayCanvases[0]);
        koPop.localScale = koPop.localScale * (Screen.height / 768.0f);
        Text koPopText = koPop.transform.GetComponent<Text>();
        if (player.isKnockedOut == 1) {
            koPopText.text = "knocked-out";
            koPopText.color = Color.red;
        } else {
            koPopText.text = "opponent " + (totalOpponents + 1) + " knocked-out";
            koPopText.color = Color.green;
        }
    }



    /// <summary>
    /// Pauses the session (Update skips frames while isPaused is 1) and opens the help; Resume
    /// undoes both.
    /// </summary>
    public void Help() {
        isPaused = 1;
        StartCoroutine(showHelpPopUp());
    }

    public void Resume() {
        StartCoroutine(DisableHelp());
    }

    /// <summary>
    /// Shrinks the help over one second and hides it after 1.2 seconds, then sets raceStatus to 1
    /// and unpauses. This is also what starts a mode 3 or 4 race that was held at raceStatus 0.
    /// </summary>
    public IEnumerator DisableHelp() {
        yield return null;
        iTween.ScaleTo(helpAlert.gameObject, iTween.Hash("scale", Vector3.zero, "time", 1, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(1.2f);
        helpAlert.gameObject.SetActive(false);
        agent.raceStatus = 1;
        isPaused = 0;
    }

    /// <summary>
    /// The choice is stored only in static fields, so it survives scene reloads but is not written
    /// to PlayerPrefs.
    /// </summary>
    public void DontshowAgain() {
        print("GameType " + gameType);
        if (gameType == 4) {
            dontShowSmashAlert = 1;
        } else if(gameType == 3) {
            dontShowPoliceChaseAlert = 1;
        }
        Resume();
    }
    /// <summary>
    /// Read in Start and hidePopUpLabel to skip the help and the held start.
    /// </summary>
    static int dontShowPoliceChaseAlert = 0;
    static int dontShowSmashAlert = 0;
}
