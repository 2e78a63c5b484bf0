/*
 * Xunit tests that each replay one part of the game and check what it left behind. Each test hands
 * Do a list of script commands named pref, load, wait, click, key and move, or calls Drive, all
 * inherited from Play. The checks then read scene objects through Find and Get, the controller's
 * state and texts, and PlayerPrefs. They also read what the stubs recorded: AudioSource.played,
 * GUI.drawn, Gizmos.drawn and the Log text. Paired waits often bracket a timing, with one check
 * just before the expected moment and one just after it.
 */
using System.Linq;
using EVP;
using UnityEngine;
using Xunit;
using State = GameControllerScript.GameState;

// One test for each thing the game does, from the level start to the ads.
public class JobTests : Play
{
    /// <summary>
    /// The prefs target vehicle 2 in police mode, and MaxDriveForce2Police 3000 must reach the
    /// truck's maxDriveForce. antiRoll is still expected to be 1 even though AntiRoll2Police holds
    /// 4.0.
    /// </summary>
    [Fact]
    public void LevelStartSpawnsTheSelectedUpgradedVehicleWithItsShadows()
    {
        Do("pref isPoliceMode 1", "pref mode 1", "pref SelectedVehicle 2", "pref MaxDriveForce2Police 3000.0", "pref AntiRoll2Police 4.0",
            "load " + Scenes.TrailerLevel, "wait 0.1");
        GameObject truck = Find("HD2Night");
        Assert.Equal(6, truck.GetComponent<BoxCollider>().size.z);
        Assert.Equal(3000, truck.GetComponent<VehicleController>().maxDriveForce);
        Assert.Equal(1, truck.GetComponent<VehicleController>().antiRoll);
        // Both shadows sit on their follow points. The trailer shadow also copies its point's
        // rotation, while the truck's shadow stays at identity.
        Assert.Equal(truck.transform.Find("ShadowFollowPoint").position, Find("Shadow").transform.position);
        Transform trailer = truck.transform.Find("Cargo_Box").Find("TrailerShadowPoint");
        Assert.Equal(trailer.position, Find("TrailerShadow").transform.position);
        Assert.Equal(trailer.rotation, Find("TrailerShadow").transform.rotation);
        Assert.Equal(Quaternion.identity, Find("Shadow").transform.rotation);
        Assert.True(Find("Fences").activeSelf);
        Assert.Equal(State.isObjective, Controller.currentState);
        Assert.True(Find("ObjectiveDialogue").activeSelf);
    }

    /// <summary>
    /// The waits bracket the automatic switch: the objective still shows at 2.9 s and control
    /// selection has begun by 3.1 s. After the reload, clicking GameplayButtons 0 at 0.1 s reaches
    /// control selection within 0.02 s, well before that switch.
    /// </summary>
    [Fact]
    public void ObjectiveMovesToControlSelectionByItselfOrByButton()
    {
        Do("load 2", "wait 2.9");
        Assert.Equal(State.isObjective, Controller.currentState);
        Do("wait 0.2");
        Assert.Equal(State.isControlSelection, Controller.currentState);
        Assert.True(Find("ControlDialogue").activeSelf);
        Assert.False(Find("ObjectiveText").activeSelf);
        Do("load 2", "wait 0.1", "click GameController GameplayButtons 0", "wait 0.02");
        Assert.Equal(State.isControlSelection, Controller.currentState);
    }

    /// <summary>
    /// selectControls 1 is expected to give the Steering scheme. The music is logged once by 1.9 s
    /// and a second time by 2.0 s. The played list keeps its entries across the reload, so the
    /// rerun with Sound at 1 and scheme 0 raises the count by only one, to 3.
    /// </summary>
    [Fact]
    public void ControlChoiceStartsGameplayWithThatScheme()
    {
        Do("load 2", "wait 0.1", "click GameController GameplayButtons 0", "click GameController selectControls 1", "wait 1.9");
        Assert.Equal(State.isGamePlay, Controller.currentState);
        Assert.True(Find("SteeringControls").activeSelf && Find("PauseButton").activeSelf);
        Assert.False(Find("ButtonControls").activeSelf || Find("TiltControls").activeSelf);
        Assert.Same(Find("HD2Night").transform, Get<VehicleCameraController>("MainCamera").target);
        Assert.Equal(VehicleStandardInput.ControlType.Steering, Get<VehicleStandardInput>("HD2Night").controlType);
        Assert.Single(AudioSource.played, "Music: music");
        Do("wait 0.1");
        Assert.Equal(2, AudioSource.played.Count(p => p == "Music: music"));
        Do("pref Sound 1", "load 2", "wait 0.1", "click GameController GameplayButtons 0", "click GameController selectControls 0", "wait 2.1");
        Assert.Equal(3, AudioSource.played.Count(p => p == "Music: music"));
    }

    /// <summary>
    /// The clock must read 00:02 at 18.5 s, with the time voice logged exactly once. The game must
    /// end between 20.5 s and 21.5 s.
    /// </summary>
    [Fact]
    public void LevelTimerCountsDownAndEndsTheGame()
    {
        Drive(1);
        Do("wait 18.5");
        Assert.StartsWith("00:02:", Controller.gameTime.text);
        Assert.Single(AudioSource.played, "Voice: time voice");
        Do("wait 2");
        Assert.Equal(State.isGamePlay, Controller.currentState);
        Do("wait 1");
        Assert.Equal(State.isGameOver, Controller.currentState);
        Assert.True(Find("GameOverDialogue").activeSelf);
    }

    /// <summary>
    /// Pausing sets timeScale and the listener volume to 0 and logs the pause ad, and escape
    /// restores both to 1. A second escape after another 0.02 s wait pauses again, and
    /// pauseElements 2 resumes.
    /// </summary>
    [Fact]
    public void PauseFreezesTheLevelAndEscapeResumesIt()
    {
        Drive(2);
        Do("click GameController pauseGame", "wait 2");
        Assert.Equal(State.isPause, Controller.currentState);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("ad: pause", Log);
        Assert.True(Find("PauseDialogue").activeSelf);
        Do("key escape");
        Assert.Equal(State.isGamePlay, Controller.currentState);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        Do("wait 0.02", "key escape");
        Assert.Equal(State.isPause, Controller.currentState);
        Do("click GameController pauseElements 2");
        Assert.Equal(State.isGamePlay, Controller.currentState);
    }

    /// <summary>
    /// The clear voice, the winning music and the clear count of 3 come at once. The 10000 cash
    /// lands between 9.9 s and 10.1 s, together with the score text, the ad and the dialogue, with
    /// time stopped.
    /// </summary>
    [Fact]
    public void PoliceLevelClearShowsTheClearScreenAfterItsDelay()
    {
        Drive(2);
        Do("click GameController LevelClear");
        Assert.Contains("Voice: mission complete voice", AudioSource.played);
        Assert.Contains("Music: winning", AudioSource.played);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsClearedAmature"));
        Do("wait 9.9");
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        Do("wait 0.2");
        Assert.Equal(10000, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("10000", Controller.levelClearScore.text);
        Assert.Contains("ad: level clear", Log);
        Assert.True(Find("LevelClearDialogue").activeSelf);
        Assert.True(Find("NextLevelButton").activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// With Cash at 500, the water ends the game at once and the score shows 500 unchanged. Sound
    /// goes out by 4.1 s while time still runs, and time stops between 4.1 s and 6.1 s. The
    /// game-over voice is absent after the first drive and is logged after the second, which moves
    /// to 200, 0, 200.
    /// </summary>
    [Fact]
    public void EnteringWaterEndsTheGameAndSavesTheScore()
    {
        Do("pref Cash 500");
        Drive(2);
        Do("move HD2Night 200 0 0");
        Assert.Equal(State.isGameOver, Controller.currentState);
        Assert.False(Get<AudioListener>("MainCamera").enabled);
        Assert.Contains("ad: game over", Log);
        Assert.Equal("500", Controller.gameOverScore.text);
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
        Do("wait 4.1");
        Assert.True(Controller.bgMusic.mute);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, Time.timeScale);
        Do("wait 2");
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("Voice: game over voice", AudioSource.played);
        Drive(2);
        Do("move HD2Night 200 0 200");
        Assert.Equal(State.isGameOver, Controller.currentState);
        Assert.Contains("Voice: game over voice", AudioSource.played);
    }

    /// <summary>
    /// Three textures are drawn while loading. Scene 2 is still loaded at 0.98 s and scene 0 by 1.0
    /// s, where a blue texture spans the 1280 screen width.
    /// </summary>
    [Fact]
    public void ExitToMenuShowsTheLoadingBarUntilTheMenuIsLoaded()
    {
        Drive(2);
        Do("click GameController pauseGame", "click GameController pauseElements 0", "wait 0.1");
        Assert.Equal(State.isLoading, Controller.currentState);
        Assert.True(Find("LoadingBG").activeSelf);
        Assert.Equal(3, GUI.drawn.Count);
        Do("wait 0.88");
        Assert.Equal(2, Application.loadedLevel);
        Do("wait 0.02");
        Assert.Equal(0, Application.loadedLevel);
        Assert.NotNull(Find("Garage"));
        Assert.Contains(GUI.drawn, d => d.texture.name == "blue" && d.rect.width == Screen.width);
    }

    /// <summary>
    /// GameplayButtons 1 lights the left front only; that light goes dark by 0.5 s and the left
    /// rear is lit by 1.0 s. Button 2 switches to the right side and 3 lights both. A second 3
    /// leaves both front lights off after 1 s.
    /// </summary>
    [Fact]
    public void IndicatorsBlinkOneSideOrBoth()
    {
        Drive(2);
        Do("click GameController GameplayButtons 1");
        Assert.True(Find("LeftFrontLight").activeSelf && !Find("RightFrontLight").activeSelf);
        Do("wait 0.5");
        Assert.False(Find("LeftFrontLight").activeSelf);
        Do("wait 0.5");
        Assert.True(Find("LeftRearLight").activeSelf);
        Do("click GameController GameplayButtons 2");
        Assert.True(Find("RightFrontLight").activeSelf && !Find("LeftFrontLight").activeSelf);
        Do("click GameController GameplayButtons 3");
        Assert.True(Find("RightFrontLight").activeSelf && Find("LeftFrontLight").activeSelf);
        Do("click GameController GameplayButtons 3", "wait 1");
        Assert.False(Find("RightFrontLight").activeSelf || Find("LeftFrontLight").activeSelf);
    }

    /// <summary>
    /// Indexes 0 to 4 play five vehicle clips in this order, and index 5 only logs the wrong-entry
    /// message.
    /// </summary>
    [Fact]
    public void SoundButtonsPlayTheVehicleClips()
    {
        Drive(2);
        for (int i = 0; i < 6; i++) Do("click GameController playSound " + i);
        Assert.Equal(new[] { "reverse", "brake", "wiper", "horn", "radio chatter" }.Select(c => "HD2Night: " + c), AudioSource.played.Where(p => p.StartsWith("HD2Night")));
        Assert.Contains("Wrong entry in playSound", Log);
    }

    /// <summary>
    /// The target starts on Item0 and after the move sits on one of three items, so the check
    /// accepts any of them. The clock is expected at 08:40. With TimeChallenge at 0, all three
    /// objects start inactive.
    /// </summary>
    [Fact]
    public void TimeChallengePlacesAndMovesTheTargetAndAddsTime()
    {
        Do("pref mode 2", "pref TimeChallenge 1");
        Drive(2);
        Assert.Equal(Find("Item0").transform.position, Find("TimeTarget").transform.position);
        Do("click TimeChallengeItems getItem", "click GameController TimeChallenge", "wait 0.5");
        Assert.Contains(new[] { "Item0", "Item1", "Item2" }, n => Find(n).transform.position.Equals(Find("TimeTarget").transform.position));
        Assert.StartsWith("08:40:", Controller.gameTime.text);
        Do("pref TimeChallenge 0", "load 2", "wait 0.02");
        Assert.False(Find("TimeTarget").activeSelf || Find("TimeChallengeItems").activeSelf || Find("TimeArrow").activeSelf);
    }

    /// <summary>
    /// Loading the garage gives vehicle 2's thief prefs values the test never set. Buying four
    /// upgrades from 5000 leaves 2100, so they cost 2900 in all, and the new values land in the
    /// vehicle 0 police keys.
    /// </summary>
    [Fact]
    public void GarageSeedsVehiclesAndSellsUpgrades()
    {
        Do("pref Cash 5000", "pref isPoliceMode 1", "pref Vehicle 0Police 1", "load 0", "wait 0.02");
        Assert.Equal(2500, PlayerPrefs.GetFloat("MaxDriveForce2Thief"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("ForceCurveShape2Thief"));
        Assert.Equal("Cash $5000", Get<UnityEngine.UI.Text>("CashText").text);
        Do("click Garage showModifyPanel", "click Garage MotorUpdate", "click Garage AccelerationUpdate", "click Garage AntiRollUpdate", "click Garage BrakesUpdate");
        Assert.True(Find("ModifyPanel").activeSelf && Get<MainMenuScript>("MainMenu").isModify);
        Assert.Equal(3000, PlayerPrefs.GetFloat("MaxDriveForce0Police"));
        Assert.Equal(32, PlayerPrefs.GetFloat("MaxSpeedForward0Police"));
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("AntiRoll0Police"), 3);
        Assert.Equal(3400, PlayerPrefs.GetFloat("MaxBrakeForce0Police"));
        Assert.Equal(2100, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("Cash $2100", Get<UnityEngine.UI.Text>("CashText").text);
        Assert.Equal(0.25f, Get<UnityEngine.UI.Image>("BrakeBar").fillAmount);
        Do("click Garage hideModifyPanel");
        Assert.True(Find("MainMenuPanel").activeSelf && !Find("ModifyPanel").activeSelf);
    }

    /// <summary>
    /// The intro music starts at volume 0.2 and reaches 0.7 by 4.1 s, when the intro camera is at
    /// index 2. aiActive hands the view to the vehicle camera and sets the AI car active.
    /// </summary>
    [Fact]
    public void ChaseIntroFliesTheCameraThenHandsOverToTheAICars()
    {
        Do("load 2", "wait 0.02");
        Assert.False(Find("Arrow").activeSelf);
        Assert.Equal(0.2f, Controller.bgMusic.volume);
        Assert.Contains("IntroVoice: instructions", AudioSource.played);
        Do("wait 4.1");
        Assert.Equal(2, Get<StartCamRotation>("MainCamera").index);
        Assert.Equal(0.7f, Controller.bgMusic.volume);
        Do("click StartScene aiActive");
        Assert.False(Get<StartCamRotation>("MainCamera").enabled);
        Assert.True(Get<VehicleCameraController>("MainCamera").enabled);
        Assert.True(Find("Arrow").activeSelf);
        Assert.True(Get<VehicleAI>("AICar").isActive);
    }

    /// <summary>
    /// Moving the AI car through 0, 0, 95 and 100, 0, 195 leaves its waypoint at 2 with play going
    /// on, and at 0, 0, 295 the game ends. After Drive(16, false), the AI targets the player, and
    /// after 3 s Dir must face the player within 0.01.
    /// </summary>
    [Fact]
    public void AICarsFollowTheTrackOrChaseThePlayer()
    {
        Drive(2);
        Do("click StartScene aiActive", "move AICar 0 0 95", "move AICar 100 0 195");
        Assert.Equal(2, Get<VehicleAI>("AICar").currentWaypoint);
        Assert.Equal(State.isGamePlay, Controller.currentState);
        Do("move AICar 0 0 295");
        Assert.Equal(State.isGameOver, Controller.currentState);
        Drive(16, false);
        Do("click StartScene aiActive", "wait 3");
        Assert.Same(Find("HD2Night").transform, Get<VehicleAI>("AICar").target);
        Vector3 toPlayer = (Find("HD2Night").transform.position - Find("Dir").transform.position).normalized;
        Assert.True(Vector3.Distance(toPlayer, Find("Dir").transform.forward) < 0.01f);
    }

    /// <summary>
    /// Drive(2) expects a police player and a thief AI car. After Drive(16, false) the sides swap,
    /// and the AI's police paint is checked in material slot 1, not 0.
    /// </summary>
    [Fact]
    public void PaintFollowsTheSides()
    {
        Drive(2);
        Transform player = Find("HD2Night").transform, ai = Find("AICar").transform;
        Assert.Equal("police body", player.Find("Body").GetComponent<Renderer>().materials[0].name);
        Assert.True(player.Find("Siren").gameObject.activeSelf && !player.Find("DriverThief").gameObject.activeSelf);
        Assert.Equal("thief body", ai.Find("Body").GetComponent<Renderer>().materials[0].name);
        Assert.False(ai.Find("Siren").gameObject.activeSelf);
        Drive(16, false);
        player = Find("HD2Night").transform;
        ai = Find("AICar").transform;
        Assert.Equal("thief body", player.Find("Body").GetComponent<Renderer>().materials[0].name);
        Assert.True(player.Find("DriverThief").gameObject.activeSelf && !player.Find("Siren").gameObject.activeSelf);
        Assert.Equal("police matte", ai.Find("Body").GetComponent<Renderer>().materials[1].name);
        Assert.True(ai.Find("Siren").gameObject.activeSelf);
    }

    /// <summary>
    /// Three zombie clones must exist 1 s after loading. With the trigger moved to the origin, the
    /// log must hold no NullReferenceException.
    /// </summary>
    [Fact]
    public void ZombiesSpawnUntilTheRangeHoldsTheMaximum()
    {
        Do("load 2", "wait 1");
        Assert.Equal(3, EngineLoop.Objects.Count(g => g.name == "Zombie(Clone)"));
        Do("load 2", "move ZombieTrigger 0 0 0", "wait 1");
        Assert.DoesNotContain("NullReferenceException", Log);
    }

    /// <summary>
    /// The sign text turns on when the truck goes from -200 to the origin and turns off when it
    /// goes back. At 300, 0, 300 a log line must read exactly HD2Night after trimming. The wheel
    /// must turn within 2.2 s, and the gizmos must show five spheres and five lines.
    /// </summary>
    [Fact]
    public void SceneHelpersReactToThePlayerAndDrawTheirWaypoints()
    {
        Drive(2);
        Do("move HD2Night -200 0 0", "move HD2Night 0 0 0");
        Assert.True(Find("SignText").activeSelf);
        Do("move HD2Night -200 0 0");
        Assert.False(Find("SignText").activeSelf);
        Do("move HD2Night 300 0 300");
        Assert.Contains("HD2Night", Log.Split('\n').Select(l => l.Trim()));
        Quaternion before = Find("Wheel").transform.rotation;
        Do("wait 2.2");
        Assert.NotEqual(before, Find("Wheel").transform.rotation);
        Assert.Equal(5, Gizmos.drawn.Count(d => d.StartsWith("sphere")));
        Assert.Equal(5, Gizmos.drawn.Count(d => d.StartsWith("line")));
    }

    /// <summary>
    /// After Drive(1), pausing and resuming logs the pause ad. Level clear then reaches its state
    /// by 10.1 s without logging the level clear ad.
    /// </summary>
    [Fact]
    public void AdsReachTheManagerButSceneOneSkipsTheLevelClearAd()
    {
        Drive(1);
        Do("click GameController pauseGame", "click GameController pauseElements 2", "click GameController LevelClear", "wait 10.1");
        Assert.Contains("ad: pause", Log);
        Assert.Equal(State.isLevelClear, Controller.currentState);
        Assert.DoesNotContain("ad: level clear", Log);
    }
}
