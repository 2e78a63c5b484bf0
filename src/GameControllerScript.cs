/*
 * Runs one level of a driving game as a state machine over GameState. Start reads PlayerPrefs to
 * choose the mode, timer and vehicle, spawns the truck and waits in isObjective until
 * controlSelectionFunction moves to isControlSelection; selectControls then starts play. Update
 * redraws the clock every frame and then calls SwitchStates, which shows only the dialogue that
 * matches currentState. UpdateTime ticks the level timer once a second and ends the game when it
 * drops below zero. Pause, level clear and game over freeze Time.timeScale, duck or mute audio and
 * trigger ads, while the menu button methods load scenes asynchronously behind a progress bar
 * drawn in OnGUI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Keeps state only for the current scene; Score, Cash, mode and progress values travel between
/// scenes through PlayerPrefs keys that it reads in Start and writes on level clear and game over.
/// </summary>
public class GameControllerScript : MonoBehaviour
{
    public AdsManager adCallerScript;

    /// <summary>
    /// Update calls SwitchStates every frame, so whichever value is set here decides which dialogue
    /// stays visible. Activating a dialogue directly is undone on the next frame unless the state
    /// matches it.
    /// </summary>
    public enum GameState
    {
        isObjective,
        isControlSelection,
        isGamePlay,
        isPause,
        isLevelClear,
        isGameOver,
        isLoading,
    };

    //Level Specific Parameters to be Set Manually
    private float presentLevelTimer;
    /// <summary>
    /// Holds the timer value from the end of Start and never changes after that; Update compares
    /// the running timer against half of it to decide when the time alert plays.
    /// </summary>
    private float startLevelTimer;

    int mins;
    int secs;
    /// <summary>
    /// Holds the last clock string built in Update; pause, level clear and game over copy it into
    /// their own texts, so those screens show the time from the last gameplay frame.
    /// </summary>
    string levelTime;

    private float gameScore;

    //Game State to Control Gameplay methods
    [HideInInspector]
    public GameState currentState;

    //Player Reference After Instantiation
    private GameObject playerRef;
    /// <summary>
    /// Taken from the spawned truck in instPlayer and used by the indicator and sound buttons, so
    /// those buttons need instPlayer to have run first.
    /// </summary>
    private LightController playerLights;

    [Header("Player Vehicles")]
    public GameObject[] truckArray;
    /// <summary>
    /// When set, instPlayer also sends the trailer shadow after a point under the truck's
    /// "Cargo_Box" child, so the prefab must contain that hierarchy.
    /// </summary>
    public bool isTrailer;

    [Header("Level Elements")]
    public Transform instPoint;
    public Transform DestinationPoint;
    public GameObject cameraObj;

    public GameObject shadow;
    public GameObject trailerShadow;
    /// <summary>
    /// Number of seconds Start waits before it calls controlSelectionFunction; the int becomes the
    /// float delay that Invoke takes.
    /// </summary>
    public int cutSceneSubsTime;


    [Header("Canvas Elements")]

    //Game Controls
    public GameObject[] controls;

    //Gameplay Details
    public GameObject[] objectiveElements;

    public GameObject objectiveDialogue;
    public GameObject gameplayDialogue;
    public GameObject pauseDialogue;
    public GameObject controlDialogue;
    public GameObject levelClearDialogue;
    public GameObject gameOverDialogue;
    public GameObject loadingDialogue;

    [Header("Time and Score")]
    //Game Time and Score
    public Text gameTime;

    public Text gameScoreDisplay;

    public Text pauseGameTime;
    public Text levelClearTime;
    public Text gameOverTime;

    public Text pauseScore;
    public Text levelClearScore;
    public Text gameOverScore;
    //Winning Text

    public GameObject winningText;
    public GameObject nextLevelButton;
    public GameObject sameLevelButton;

    [Header("Controls Canvas Elements")]
    //Individual Controls Check
    public GameObject buttonControls;

    public GameObject steeringControls;
    public GameObject tiltControls;

    /// <summary>
    /// Set by selectControls. The values 0, 1 and 2 select buttons, steering and tilt both in
    /// SetControls and in ToggleControlElements; any other value changes no input type and shows no
    /// control panel.
    /// </summary>
    private int typeOfControl;
    //Music

    [Header("Sound/Music")]
    public AudioSource bgMusic;

    public AudioClip winningSound;
    public AudioClip instructions;
    /// <summary>
    /// Keeps the clip that bgMusic had in the scene, because LevelClear and gameOver replace or
    /// clear bgMusic.clip and PlayMusic puts this one back.
    /// </summary>
    private AudioClip tempClip;

    [Header("Loading")]
    //Loading Bar
    public GameObject loadingBG;

    public Texture truck;
    public Texture blackBG;
    public Texture blueBG;
    /// <summary>
    /// Set by every menu action that loads a scene; showProgress polls it until the load finishes.
    /// </summary>
    private AsyncOperation loadingProgress;
    public GameObject fences;
    /// <summary>
    /// Fake loading percentage from 0 to 100, moved forward by showProgress and read by OnGUI as
    /// the bar width.
    /// </summary>
    private float counter;
    [Header("Extra")]
    public bool isEndless;
    public Modify modify;
    /// <summary>
    /// In endless scenes Start overwrites the Inspector value with the "TimeChallenge" preference;
    /// in other scenes the Inspector value stays as it is.
    /// </summary>
    public bool isTimeChallenge;
    public float subClearTime;


    /// <summary>
    /// Chooses which PlayerPrefs key suffix UpdateVehicle reads, which progress key LevelClear
    /// writes, and how long LevelClear waits before the clear screen appears.
    /// </summary>
    private bool isPoliceMode;

    public AudioSource audioSourceSub;

    public AudioClip TimeVoice;
    public AudioClip GameOverVoice;
    public AudioClip MissionCompleteVoice;

    /// <summary>
    /// Makes sure the half-time voice plays only once per scene; nothing resets it, so time added
    /// by TimeChallenge does not replay the alert.
    /// </summary>
    private bool timeAlert;

    /// <summary>
    /// Frame counter shown as the third field of the clock. It counts frames rather than real
    /// milliseconds, so its speed depends on the frame rate.
    /// </summary>
    private int countMilliSecond;
    private int millisecs;

    /// <summary>
    /// Local x position that LevelClear gives the same-level button once the next-level button is
    /// hidden.
    /// </summary>
    private float posx = 220.0f;

    /// <summary>
    /// Start time in seconds, indexed by scene: mode 0 reads the scene index, mode 1 reads the
    /// scene index plus 15, and a time-challenge run reads entry 0. There are 31 entries, so every
    /// index used must stay between 0 and 30.
    /// </summary>
    public int[] gameTimer = new int[] {
        400, 20, 360, 360, 360, 360, 360, 360, 360, 360, 360, 360, 360, 360, 360,
        360, 360, 360, 360, 360, 360, 360, 360, 360, 360, 360, 360, 360, 360, 360, 360
    };

    //Loading Code
    private IEnumerator showProgress()
    {
        // Shows the loading background first so it covers the screen while the new scene streams
        // in.
        loadingBG.SetActive(true);
        // Runs once per frame until the async load reports done. The counter moves fast at the
        // start and slows down later: 120 frames to reach 60, about 400 more to reach 80, and
        // about 2000 more to reach 100.
        while (!loadingProgress.isDone)
        {
            if (counter < 60f)
            {
                counter += 0.5f;
            }
            else if (counter < 80f)
            {
                counter += 0.05f;
            }
            else if (counter < 100f)
            {
                counter += 0.01f;
            }
            yield return null;
        }
        // Snaps the bar to full when the load ends, even if the slow phase never reached 100.
        counter = 100;
    }



    private void SetCamera()
    {
        // The camera can only follow the truck after instPlayer has spawned it.
        cameraObj.GetComponent<EVP.VehicleCameraController>().target = playerRef.transform;
    }

    private void SetControls()
    {
        // Copies the player's choice into the vehicle's input component; any value other than 0, 1
        // or 2 leaves the prefab's own input type unchanged.
        switch (typeOfControl)
        {
            case 0://Buttons Controls
                playerRef.GetComponent<EVP.VehicleStandardInput>().controlType = EVP.VehicleStandardInput.ControlType.Buttons;
                break;

            case 1://Steerring Controls
                playerRef.GetComponent<EVP.VehicleStandardInput>().controlType = EVP.VehicleStandardInput.ControlType.Steering;
                break;

            case 2://Tilt Controls
                playerRef.GetComponent<EVP.VehicleStandardInput>().controlType = EVP.VehicleStandardInput.ControlType.Gyro;
                break;

            default:
                break;
        }
    }

    void Start()
    {

        // A missing key reads as 0, so the player counts as thief mode unless "isPoliceMode" was
        // stored as a positive value.
        if (PlayerPrefs.GetInt("isPoliceMode") > 0)
        {
            isPoliceMode = true;
        }
        else
        {
            isPoliceMode = false;
        }
        // Only endless scenes take the time-challenge flag from PlayerPrefs.
        if (isEndless)
        {
            if (PlayerPrefs.GetInt("TimeChallenge") > 0)
            {
                isTimeChallenge = true;
            }
            else
            {
                isTimeChallenge = false;
            }
        }

        AudioListener.pause = false;
        // Copies the saved cash into the running score. gameOver writes Score back into Cash, and
        // that is how the amount carries over after a lost level.
        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Cash"));
        // Ticks once per second. Invoke timing follows Time.timeScale, so while the game is paused
        // or cleared with timeScale 0 the timer stops counting.
        InvokeRepeating("UpdateTime", 0, 1);


        Time.timeScale = 1f;
        // Moves from the objective screen to control selection after the cut-scene delay, unless a
        // button already did so; controlSelectionFunction only acts while the state is still
        // isObjective.
        Invoke("controlSelectionFunction", cutSceneSubsTime);
        currentState = GameState.isObjective;

        PlayerPrefs.SetInt("Pause", 0);
        PlayerPrefs.SetInt("GameOver", 0);
        PlayerPrefs.SetInt("LevelClear", 0);

        // The listener is silenced only when both "Music" and "Sound" are 1; every other
        // combination sets full volume here.
        if (PlayerPrefs.GetInt("Music") == 1 && PlayerPrefs.GetInt("Sound") == 1)
        {
            AudioListener.volume = 0.0f;
        }
        else
        {
            AudioListener.volume = 1.0f;
        }

        // Saved before any change to bgMusic so that PlayMusic can restore this clip later.
        tempClip = bgMusic.clip;
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            bgMusic.Play();
            bgMusic.loop = false;
        }

        // Picks the starting time by mode. For example, mode 0 in scene 4 starts at gameTimer[4],
        // which is 360 seconds, and mode 1 in scene 4 reads gameTimer[19]. Fences are turned on
        // only in mode 1. Any other mode value leaves the timer at 0.
        if (PlayerPrefs.GetInt("mode") == 1)
        {
            presentLevelTimer = gameTimer[Application.loadedLevel + 15];
            fences.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("mode") == 0)
        {
            presentLevelTimer = gameTimer[Application.loadedLevel];
            fences.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("mode") == 2)
        {

            // A plain endless run starts the timer at 0 and counts up; a time challenge counts
            // down from gameTimer[0], which is 400 seconds.
            if (!isTimeChallenge)
            {
                presentLevelTimer = 0;
            }
            else
            {
                presentLevelTimer = gameTimer[0];
            }
            fences.SetActive(false);
        }
        // Captured after the mode branches so that the half-time alert measures against the real
        // starting value.
        startLevelTimer = presentLevelTimer;


        // The spawn has to happen at the end of Start, because UpdateVehicle inside instPlayer
        // reads isPoliceMode, which is set at the top of Start.
        instPlayer(PlayerPrefs.GetInt("SelectedVehicle"));
    }

    private void clearScreen()
    {
        currentState = GameState.isLevelClear;
        // Scene index 1 shows no level-clear ad; every other scene calls the ad manager.
        if (Application.loadedLevel != 1)
        {
            Debug.Log("in Ad area clear level ");
            adCallerScript.callLevelClearAd();
        }
        winningText.SetActive(false);
        // Adds 10000 only while Cash is at most 2,000,000,000. Because an int tops out at
        // 2,147,483,647, this test keeps the addition from overflowing.
        if (PlayerPrefs.GetInt("Cash") <= 2000000000)
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 10000);
        }
        levelClearScore.text = PlayerPrefs.GetInt("Cash").ToString();
        playerRef.GetComponent<EVP.VehicleAudio>().enabled = false;
        AudioListener.volume = 0.0f;
        // Freezing time last also stops UpdateTime and any pending Invoke calls that run on scaled
        // time.
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Pass 1 to show the shared controls together with the single panel chosen by typeOfControl.
    /// Pass any other value to hide all of them.
    /// </summary>
    private void ToggleControlElements(int on)
    {
        if (on == 1)
        {
            switch (typeOfControl)
            {
                case 0://Buttons Controls
                    buttonControls.SetActive(true);
                    steeringControls.SetActive(false);
                    tiltControls.SetActive(false);
                    foreach (GameObject go in controls)
                    {
                        go.SetActive(true);
                    }
                    break;

                case 1://Steerring Controls
                    buttonControls.SetActive(false);
                    steeringControls.SetActive(true);
                    tiltControls.SetActive(false);
                    foreach (GameObject go in controls)
                    {
                        go.SetActive(true);
                    }
                    break;

                case 2://Tilt Controls
                    buttonControls.SetActive(false);
                    steeringControls.SetActive(false);
                    tiltControls.SetActive(true);
                    foreach (GameObject go in controls)
                    {
                        go.SetActive(true);
                    }
                    break;

                default:
                    Debug.Log("Problem in the ShowControlElements Funtion");
                    break;
            }
        }
        else
        {
            // The hide path turns off all three panels no matter which one is showing, so it is
            // safe to call from any state.
            foreach (GameObject go in controls)
            {
                go.SetActive(false);
            }
            buttonControls.SetActive(false);
            steeringControls.SetActive(false);
            tiltControls.SetActive(false);
        }
    }

    private void switchToPlayMode()
    {
        // Takes effect only during control selection, so pressing a control button again during
        // play does not reset the camera or the input type.
        if (currentState == GameState.isControlSelection)
        {
            controlDialogue.SetActive(false);
            ToggleControlElements(1);
            currentState = GameState.isGamePlay;
            SetCamera();
            SetControls();
            // The looping music starts two seconds after play begins.
            Invoke("PlayMusic", 2);
        }
    }

    void OnGUI()
    {
        // Only the loading state draws anything here. OnGUI runs every frame in every state, so
        // the switch keeps the bar hidden at all other times.
        switch (currentState)
        {
            case GameState.isLoading:
                float percentage = counter;

                // All three textures sit in the bottom tenth of the screen. The black strip spans
                // the full width.
                GUI.DrawTexture(new Rect(0f / 100 * Screen.width, Screen.height * 90f / 100, Screen.width, Screen.height * 10f / 100),
                    blackBG);

                // The truck icon is one tenth of the screen wide and its left edge sits at counter
                // percent of the width; on a 1920-pixel screen at 50 it starts at x 960.
                GUI.DrawTexture(new Rect(percentage / 100 * Screen.width, Screen.height * 90f / 100, Screen.width * 10f / 100, Screen.height * 10f / 100),
                    truck);
                // The blue fill grows from the left edge to counter percent of the width, so it
                // ends where the truck icon begins.
                GUI.DrawTexture(new Rect(0f / 100 * Screen.width, Screen.height * 90f / 100, percentage / 100 * Screen.width, Screen.height * 10f / 100),
                    blueBG);
                break;
        }
    }



    private void UpdateTime()
    {
        // Normal levels count down and only while playing, so time spent on the objective or
        // control screens is free.
        if (!isEndless) //If Not Endless, Timer Counts Down
        {
            if (currentState == GameState.isGamePlay)
            {
                gameScoreDisplay.text = PlayerPrefs.GetInt("Score").ToString();
                // Called once per second, so each call removes one second; the score text is
                // refreshed on the same tick.
                presentLevelTimer--;

                // The game ends on the tick after the timer reaches 0. For example, with 1 second
                // left it goes 1, then 0 with the game still running, then -1, which ends it. The
                // state is set before gameOver is called, so gameOver skips its voice branch on
                // this path.
                if (presentLevelTimer < 0)
                {
                    currentState = GameState.isGameOver;
                    gameOver();
                    gameOverDialogue.SetActive(true);
                    ToggleControlElements(0);
                    countMilliSecond = 0;
                    bgMusic.mute = true;
                }
            }
        }
        else if (isEndless)
        {
            // A plain endless run counts up in every state, including the objective and control
            // screens, as long as timeScale is not 0.
            if (!isTimeChallenge) //If Endless, Timer Counts Up
            {
                // Adds one second per tick; there is no upper limit and no game over in this mode.
                presentLevelTimer++;
            }


            //For Endless Time Challenge Mode, TIMER Counts Down
            else
            {
                if (currentState == GameState.isGamePlay)
                {
                    gameScoreDisplay.text = PlayerPrefs.GetInt("Score").ToString();
                    presentLevelTimer--;

                    if (presentLevelTimer < 0)
                    {
                        currentState = GameState.isGameOver;
                        gameOver();
                        gameOverDialogue.SetActive(true);
                        ToggleControlElements(0);
                        countMilliSecond = 0;
                        bgMusic.mute = true;
                    }
                }
            }
        }
    }

    private void PlayMusic()
    {
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            // Restores the original scene clip, because LevelClear may have swapped in the winning
            // sound.
            bgMusic.clip = tempClip;
            bgMusic.Play();
            bgMusic.loop = true;
        }
    }

    private void instPlayer(int index)
    {
        // The index comes from "SelectedVehicle" and must fall inside truckArray.
        playerRef = Instantiate(truckArray[index], instPoint.position, instPoint.rotation);


        UpdateVehicle(playerRef);
        // The spawned truck is renamed so that other objects can find it by this name.
        playerRef.name = "HD2Night";
        playerLights = playerRef.GetComponent<LightController>();
        // Needs a child named "ShadowFollowPoint" on the truck prefab for the shadow to follow.
        shadow.GetComponent<FollowScript>().followObject(playerRef.transform.Find("ShadowFollowPoint"), false);
        if (isTrailer)
        {
            trailerShadow.GetComponent<FollowScript>().followObject(playerRef.transform.Find("Cargo_Box").Find("TrailerShadowPoint").transform, true);
            Debug.Log("trailerAttached");
        }
        else
        {
            // The check uses Unity's object truth test, so a scene without a trailer shadow skips
            // this step.
            if (trailerShadow)
            {
                trailerShadow.GetComponent<FollowScript>().followTransform = null;
            }
        }

        cameraObj.SetActive(true);
    }

    private void SwitchStates()
    {
        // Each case turns on exactly one of the seven dialogues and turns off the other six.
        // Escape is checked here, so it pauses during play and resumes while paused.
        switch (currentState)
        {
            case GameState.isObjective:
                objectiveDialogue.SetActive(true);
                controlDialogue.SetActive(false);
                gameplayDialogue.SetActive(false);
                pauseDialogue.SetActive(false);
                levelClearDialogue.SetActive(false);
                gameOverDialogue.SetActive(false);
                loadingDialogue.SetActive(false);
                break;

            case GameState.isControlSelection:
                objectiveDialogue.SetActive(false);
                controlDialogue.SetActive(true);
                gameplayDialogue.SetActive(false);
                pauseDialogue.SetActive(false);
                levelClearDialogue.SetActive(false);
                gameOverDialogue.SetActive(false);
                loadingDialogue.SetActive(false);
                break;

            case GameState.isGamePlay:
                objectiveDialogue.SetActive(false);
                controlDialogue.SetActive(false);
                gameplayDialogue.SetActive(true);
                pauseDialogue.SetActive(false);
                levelClearDialogue.SetActive(false);
                gameOverDialogue.SetActive(false);
                loadingDialogue.SetActive(false);

                // Escape calls pauseGame, which sets isPause; on a later frame the isPause case
                // reads Escape again to resume.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    pauseGame();
                }
                break;

            case GameState.isPause:
                objectiveDialogue.SetActive(false);
                controlDialogue.SetActive(false);
                gameplayDialogue.SetActive(false);
                pauseDialogue.SetActive(true);
                levelClearDialogue.SetActive(false);
                gameOverDialogue.SetActive(false);
                loadingDialogue.SetActive(false);

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    pauseElements(2);
                }
                break;

            case GameState.isLevelClear:
                objectiveDialogue.SetActive(false);
                controlDialogue.SetActive(false);
                gameplayDialogue.SetActive(false);
                pauseDialogue.SetActive(false);
                levelClearDialogue.SetActive(true);
                gameOverDialogue.SetActive(false);
                loadingDialogue.SetActive(false);
                break;

            case GameState.isGameOver:
                objectiveDialogue.SetActive(false);
                controlDialogue.SetActive(false);
                gameplayDialogue.SetActive(false);
                pauseDialogue.SetActive(false);
                levelClearDialogue.SetActive(false);
                gameOverDialogue.SetActive(true);
                loadingDialogue.SetActive(false);
                break;

            case GameState.isLoading:
                objectiveDialogue.SetActive(false);
                controlDialogue.SetActive(false);
                gameplayDialogue.SetActive(false);
                pauseDialogue.SetActive(false);
                levelClearDialogue.SetActive(false);
                gameOverDialogue.SetActive(false);
                loadingDialogue.SetActive(true);
                break;

            default:
                break;
        }
    }

    #region Gameplay Methods

    public void pauseGame()
    {
        // The pause ad is requested before time is frozen.
        adCallerScript.callPauseAd();
        pauseDialogue.SetActive(true);
        currentState = GameState.isPause;
        ToggleControlElements(0);

        // Freezing time stops the vehicle, UpdateTime and any scaled Invoke calls until
        // pauseElements(2) sets the scale back to 1.
        Time.timeScale = 0;
        AudioListener.volume = 0;

        pauseGameTime.text = levelTime;
        pauseScore.text = PlayerPrefs.GetInt("Score").ToString();
    }

    public void gameOver()
    {
        // These delays run on scaled time, so they fire only as long as timeScale stays above 0.
        Invoke("muteMainAudioAfterGameOver", 4);
        Invoke("timeScaleZeroAfterGameOver", 6);
        // The voice plays only when the state is not yet isGameOver. UpdateTime and
        // GameOverInWater set that state before they call, so on those paths this branch is
        // skipped.
        if (currentState != GameState.isGameOver)
        {
            bgMusic.volume = 0.2f;
            audioSourceSub.PlayOneShot(GameOverVoice, 1);
            // Restores bgMusic to 0.7 once the voice clip's length has passed.
            StartCoroutine(mainSound(GameOverVoice));
        }

        adCallerScript.callGameOverAd();
        currentState = GameState.isGameOver;
        bgMusic.mute = true;
        bgMusic.clip = null;
        ToggleControlElements(0);
        gameOverDialogue.SetActive(true);
        gameOverTime.text = levelTime;
        // Writes the running score back into Cash so it carries over to the next scene.
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Score"));
        gameOverScore.text = PlayerPrefs.GetInt("Score").ToString();
        // Silences everything four seconds later, the same moment the main music is muted.
        Invoke("ListenerOff", 4);
    }


    void ListenerOff()
    {
        AudioListener.volume = 0;
    }

    void muteMainAudioAfterGameOver()
    {
        bgMusic.mute = true;
    }

    void timeScaleZeroAfterGameOver()
    {
        Time.timeScale = 0;
    }

    private void callLevelClear()
    {
        // Sets the same state that clearScreen has already set; it arrives later only when the two
        // run on different delays.
        currentState = GameState.isLevelClear;
    }

    public void LevelClear()
    {
        bgMusic.volume = 0.2f;
        audioSourceSub.PlayOneShot(MissionCompleteVoice, 1);
        StartCoroutine(mainSound(MissionCompleteVoice));
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            bgMusic.clip = winningSound;
            bgMusic.loop = false;
            bgMusic.Play();
        }
        bgMusic.loop = false;
        ToggleControlElements(0);
        // From scene index 30 onward there is no next level, so its button is hidden and the
        // same-level button moves to posx.
        if (Application.loadedLevel >= 30)
        {
            nextLevelButton.SetActive(false);
            sameLevelButton.GetComponent<RectTransform>().localPosition = new Vector3(posx,
                sameLevelButton.GetComponent<RectTransform>().localPosition.y,
                sameLevelButton.GetComponent<RectTransform>().localPosition.z);
        }
        // Progress is saved only when it moves forward or stays equal. For example, clearing scene
        // 5 in police mode stores 6 unless the stored value is already higher. Mode 2 saves no
        // progress.
        if (PlayerPrefs.GetInt("mode") == 0)
        {
            if (isPoliceMode)
            {
                if (PlayerPrefs.GetInt("LevelsClearedAmature") <= (Application.loadedLevel + 1))
                {
                    PlayerPrefs.SetInt("LevelsClearedAmature", Application.loadedLevel + 1);
                }
            }
            else//Is Thief Mode
            {
                // Thief progress subtracts 15 from the scene index. Clearing scene 17 stores 3
                // when the stored value is 3 or less.
                if (PlayerPrefs.GetInt("LevelsClearedThief") <= (Application.loadedLevel + 1 - 15))
                {
                    PlayerPrefs.SetInt("LevelsClearedThief", (Application.loadedLevel + 1 - 15));
                }
            }
        }
        else if (PlayerPrefs.GetInt("mode") == 1)
        {
            if (PlayerPrefs.GetInt("LevelsClearedPro") <= (Application.loadedLevel + 1))
            {
                PlayerPrefs.SetInt("LevelsClearedPro", (Application.loadedLevel + 1));
            }
        }
        levelClearTime.text = levelTime;
        if (isPoliceMode)
        {
            // Police mode waits 10 seconds of scaled time before the clear screen, which gives the
            // mission voice time to play.
            Invoke("clearScreen", 10);
            Invoke("callLevelClear", 14);
        }
        else
        {
            // A zero delay still runs through Invoke, so the clear screen appears after this
            // method returns, not during it.
            Invoke("clearScreen", 0);
            Invoke("callLevelClear", 0);
        }
    }

    #endregion

    #region Button Methods

    public void controlSelectionFunction()
    {
        // Reached from Start's delayed call and from GameplayButtons(0); both act only once, while
        // the state is still the objective screen.
        if (currentState == GameState.isObjective)
        {
            currentState = GameState.isControlSelection;
            foreach (GameObject go in objectiveElements)
            {
                go.SetActive(false);
            }

            controlDialogue.SetActive(true);
        }
    }

    public void pauseElements(int action)
    {
        switch (action)
        {
            case 0://Exit to Main Menu
                currentState = GameState.isLoading;
                // Scene 0 is loaded for the main menu; the loading state makes OnGUI draw the bar
                // while showProgress fills it.
                loadingProgress = Application.LoadLevelAsync(0);
                StartCoroutine(showProgress());
                break;

            case 1://Restart Level
                currentState = GameState.isLoading;
                loadingProgress = Application.LoadLevelAsync(Application.loadedLevel);
                StartCoroutine(showProgress());
                break;

            case 2://Resume Game
                Time.timeScale = 1;
                currentState = GameState.isGamePlay;
                pauseDialogue.SetActive(false);
                ToggleControlElements(1);
                // Volume comes back only when "Sound" is 0. In every other case the listener stays
                // at the 0 that pauseGame set.
                if (PlayerPrefs.GetInt("Sound") == 0)
                {
                    AudioListener.volume = 1;
                }

                break;

            default:
                break;
        }
    }

    public void levelClearMenu(int action)
    {
        switch (action)
        {
            case 0://Exit to Main Menu
                currentState = GameState.isLoading;
                loadingProgress = Application.LoadLevelAsync(0);
                StartCoroutine(showProgress());
                break;

            case 1://Restart Level
                currentState = GameState.isLoading;
                loadingProgress = Application.LoadLevelAsync(Application.loadedLevel);
                StartCoroutine(showProgress());
                break;

            case 2://Next Level
                currentState = GameState.isLoading;
                // Loads the scene that follows in build order; LevelClear hides this button from
                // scene index 30 onward.
                loadingProgress = Application.LoadLevelAsync(Application.loadedLevel + 1);
                StartCoroutine(showProgress());
                break;

            default:
                break;
        }
    }

    public void gameOverMenu(int action)
    {
        switch (action)
        {
            case 0://Exit to Main Menu
                currentState = GameState.isLoading;

                loadingProgress = Application.LoadLevelAsync(0);
                StartCoroutine(showProgress());
                break;

            case 1://Restart Level
                currentState = GameState.isLoading;
                loadingProgress = Application.LoadLevelAsync(Application.loadedLevel);
                StartCoroutine(showProgress());
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Values 1 to 3 forward to the spawned truck's lights, so they need instPlayer to have run.
    /// Value 4 and unknown values do nothing; pausing is handled by pauseGame.
    /// </summary>
    public void GameplayButtons(int action)
    {
        switch (action)
        {
            case 0://Show Objectives
                controlSelectionFunction();
                break;

            case 1://Left Indicator
                playerLights.leftIndOn();
                break;

            case 2://Right Indicator
                playerLights.rightIndOn();
                break;

            case 3://Double Indicator
                playerLights.doubleIndicators();
                break;

            case 4://Pause Game
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Sound requests are forwarded to the truck's light controller; any value outside 0 to 4 only
    /// logs a message.
    /// </summary>
    public void playSound(int soundToPlay)
    {
        switch (soundToPlay)
        {
            case 0://Reverse Sound
                playerLights.playReverseSound();
                break;

            case 1://Brake Sound
                playerLights.playBrakeSound();
                break;

            case 2://Wiper Sound
                playerLights.playWiperSound();
                break;

            case 3://Horn
                playerLights.playHornSound();
                break;

            case 4://Radio Chatter
                playerLights.playRadioChatter();
                break;

            default:
                Debug.Log("Wrong entry in playSound");
                break;
        }
    }

    public void selectControls(int controlsType)
    {
        // The choice is stored first because switchToPlayMode reads it in SetControls and
        // ToggleControlElements.
        typeOfControl = controlsType;
        switchToPlayMode();
    }

    #endregion

    void Update()
    {
        // The clock text changes only during play; SwitchStates below runs in every state.
        if (currentState == GameState.isGamePlay)
        {
            if (isEndless)
            {
                if (!isTimeChallenge)
                {
                    //TIMER Counts Up For Endless Mode
                    mins = (int)(presentLevelTimer / 60);
                    // Splits whole seconds into minutes and seconds. For example, 125 gives 02:05.
                    secs = (int)(presentLevelTimer % 60);
                    millisecs = (int)(presentLevelTimer % 60);
                    // The third field is a frame count that wraps to 0 after 98, so in this
                    // count-up mode it runs from 00 to 98.
                    countMilliSecond += 1;
                    // Once the counter passes 98 it goes back to 0 on the same frame.
                    if (countMilliSecond > 98)
                        countMilliSecond = 0;
                    levelTime = string.Format("{0:00}:{1:00}:{2:00}", mins, secs, countMilliSecond);
                    gameTime.text = levelTime;
                }
                else
                {
                    //TIMER Counts Down for Endless Challenge Mode
                    mins = (int)(presentLevelTimer / 60);
                    secs = (int)(presentLevelTimer % 60);
                    millisecs = (int)(presentLevelTimer % 60);
                    countMilliSecond += 1;
                    // In countdown modes the frame field wraps at 60 and is shown as 60 minus the
                    // count, so it runs from 60 down to 01.
                    if (countMilliSecond == 60)
                        countMilliSecond = 0;
                    levelTime = string.Format("{0:00}:{1:00}:{2:00}", mins, secs, 60 - countMilliSecond);
                    gameTime.text = levelTime;
                    Debug.Log("presentLevelTimer " + presentLevelTimer);
                    // Plays the time warning once, when the remaining time drops below half of the
                    // starting value. With 400 seconds at the start, it fires when the timer falls
                    // below 200.
                    if (!timeAlert && presentLevelTimer < (startLevelTimer / 2))
                    {
                        bgMusic.volume = 0.2f;
                        audioSourceSub.PlayOneShot(TimeVoice, 1);
                        StartCoroutine(mainSound(TimeVoice));
                        timeAlert = true;
                    }
                }
            }
            else
            {
                //Timer Counts Down for 3-D Levels
                mins = (int)(presentLevelTimer / 60);
                secs = (int)(presentLevelTimer % 60);
                millisecs = (int)(presentLevelTimer % 60);
                countMilliSecond += 1;
                if (countMilliSecond == 60)
                    countMilliSecond = 0;
                // Uses the same 60-minus-count countdown field as the endless challenge above.
                levelTime = string.Format("{0:00}:{1:00}:{2:00}", mins, secs, 60 - countMilliSecond);
                gameTime.text = levelTime;
                // Once timeAlert is set, the half-time check is skipped on every later frame.
                if (!timeAlert)
                {
                    // The alert plays once, when less than half of the level's time is left.
                    if (presentLevelTimer < (startLevelTimer / 2))
                    {
                        bgMusic.volume = 0.2f;
                        audioSourceSub.PlayOneShot(TimeVoice, 1);
                        StartCoroutine(mainSound(TimeVoice));
                        timeAlert = true;
                    }
                }
            }
        }
        // Runs after the clock so the dialogues match any state change made this frame, including
        // a pause from Escape.
        SwitchStates();
    }

    public void UpdateVehicle(GameObject vehicle)
    {
        if (isPoliceMode)
        {
            EVP.VehicleController HD2 = vehicle.GetComponent<EVP.VehicleController>();
            // Each key is the stat name, then the selected vehicle index, then the mode suffix,
            // for example "MaxDriveForce2Police". A missing key reads as 0.
            HD2.driveForceToMaxSlip = PlayerPrefs.GetFloat("DriveForceToMaxSlip" + PlayerPrefs.GetInt("SelectedVehicle") + "Police");
            HD2.maxDriveForce = PlayerPrefs.GetFloat("MaxDriveForce" + PlayerPrefs.GetInt("SelectedVehicle") + "Police");
            HD2.tireFriction = PlayerPrefs.GetFloat("TireFriction" + PlayerPrefs.GetInt("SelectedVehicle") + "Police");
            HD2.maxSpeedForward = PlayerPrefs.GetFloat("MaxSpeedForward" + PlayerPrefs.GetInt("SelectedVehicle") + "Police");
            HD2.maxSpeedReverse = PlayerPrefs.GetFloat("MaxSpeedReverse" + PlayerPrefs.GetInt("SelectedVehicle") + "Police");
            HD2.antiRoll = PlayerPrefs.GetFloat("AntiRoll" + PlayerPrefs.GetInt("SelectedVehicle") + "Police");
            HD2.maxBrakeForce = PlayerPrefs.GetFloat("MaxBrakeForce" + PlayerPrefs.GetInt("SelectedVehicle") + "Police");
            HD2.brakeForceToMaxSlip = PlayerPrefs.GetFloat("BrakeForceToMaxSlip" + PlayerPrefs.GetInt("SelectedVehicle") + "Police");
            // Anti-roll is capped at 1 and tire friction at 2 whatever the stored values are;
            // lower values are kept as stored.
            if (HD2.antiRoll > 1)
            {
                HD2.antiRoll = 1f;
            }
            if (HD2.tireFriction > 2)
            {
                HD2.tireFriction = 2f;
            }
        }
        else
        {
            // Same eight stats as the police branch, but read with the "Thief" suffix and capped
            // the same way.
            EVP.VehicleController HD2 = vehicle.GetComponent<EVP.VehicleController>();
            HD2.driveForceToMaxSlip = PlayerPrefs.GetFloat("DriveForceToMaxSlip" + PlayerPrefs.GetInt("SelectedVehicle") + "Thief");
            HD2.maxDriveForce = PlayerPrefs.GetFloat("MaxDriveForce" + PlayerPrefs.GetInt("SelectedVehicle") + "Thief");
            HD2.tireFriction = PlayerPrefs.GetFloat("TireFriction" + PlayerPrefs.GetInt("SelectedVehicle") + "Thief");
            HD2.maxSpeedForward = PlayerPrefs.GetFloat("MaxSpeedForward" + PlayerPrefs.GetInt("SelectedVehicle") + "Thief");
            HD2.maxSpeedReverse = PlayerPrefs.GetFloat("MaxSpeedReverse" + PlayerPrefs.GetInt("SelectedVehicle") + "Thief");
            HD2.antiRoll = PlayerPrefs.GetFloat("AntiRoll" + PlayerPrefs.GetInt("SelectedVehicle") + "Thief");
            HD2.maxBrakeForce = PlayerPrefs.GetFloat("MaxBrakeForce" + PlayerPrefs.GetInt("SelectedVehicle") + "Thief");
            HD2.brakeForceToMaxSlip = PlayerPrefs.GetFloat("BrakeForceToMaxSlip" + PlayerPrefs.GetInt("SelectedVehicle") + "Thief");
            if (HD2.antiRoll > 1)
            {
                HD2.antiRoll = 1f;
            }
            if (HD2.tireFriction > 2)
            {
                HD2.tireFriction = 2f;
            }
        }
        
    }

    public void TimeChallenge()
    {
        // Adds two minutes to whatever time is left; for example, 30 seconds becomes 150. In a
        // count-up endless run this also pushes the shown time forward.
        presentLevelTimer += 120;
    }

    public void GameOverInWater()
    {
        // The state is set before gameOver is called, so the game-over voice is skipped on this
        // path, while the ad, score save and delayed mute still run.
        currentState = GameState.isGameOver;
        gameOver();
        gameOverDialogue.SetActive(true);

        ToggleControlElements(0);
    }

    IEnumerator mainSound(AudioClip ac)
    {
        // Waits for the clip's length in scaled time; if timeScale is 0 the volume stays ducked
        // until time resumes.
        yield return new WaitForSeconds(ac.length);
        bgMusic.volume = 0.7f;
    }
}
