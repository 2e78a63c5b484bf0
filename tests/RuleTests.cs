/*
 * Each test runs on the reset saves, sound log, volume, time scale and captured console from the
 * Play base, issues game commands through Do or Drive, then checks saved prefs, scene objects, AI
 * state or the log. Drive(level, police) starts a level with the side chosen and the controls
 * picked, so most tests start already driving. Several tests load a second level in the same test
 * to show a rule holds across levels or sides.
 */
using System.Linq;
using EVP;
using UnityEngine;
using Xunit;
using State = GameControllerScript.GameState;
using Direction = VehicleAI.DirectionState;

// The rules and branches that the game's features rest on.
public class RuleTests : Play
{
    [Fact]
    public void ThiefVehicleGetsTheThiefAntiRoll()
    {
        Do("pref AntiRoll0Thief 0.8", "pref AntiRoll0Police 0.1");
        Drive(16, false);
        Assert.Equal(0.8f, Get<VehicleController>("HD2Night").antiRoll);
    }

    [Fact]
    public void ThiefUnlockCounterOnlyMovesForward()
    {
        Drive(20, false);
        Do("click GameController LevelClear", "wait 0.02");
        // Clearing level 20 as the thief stores 6; clearing level 17 afterwards must leave it at
        // 6, so the counter never moves back.
        Assert.Equal(6, PlayerPrefs.GetInt("LevelsClearedThief"));
        Assert.Equal(10000, PlayerPrefs.GetInt("Cash"));
        Drive(17, false);
        Do("click GameController LevelClear");
        Assert.Equal(6, PlayerPrefs.GetInt("LevelsClearedThief"));
    }

    [Fact]
    public void DeleteAllClearsTheSavedData()
    {
        Do("pref Cash 5000", "load 0", "wait 0.02", "click Garage deleteall");
        Assert.False(PlayerPrefs.HasKey("Cash") || PlayerPrefs.HasKey("initialization0Police"));
    }

    [Fact]
    public void GarageRefusesUnownedFullOrUnaffordableUpgrades()
    {
        // A police vehicle is owned while thief mode is active, so the upgrade is refused and cash
        // stays at 3500.
        Do("pref Cash 3500", "pref Vehicle 1Police 1", "pref SelectedVehicle 1", "load 0", "wait 0.02", "click Garage AntiRollUpdate");
        Assert.Equal(3500, PlayerPrefs.GetInt("Cash"));
        Do("pref isPoliceMode 1", "load 0", "wait 0.02");
        // Five clicks go past the bar's end: the value stops at 1 and cash falls from 3500 to
        // 1500, so clicks past the cap charge nothing.
        for (int i = 0; i < 5; i++) Do("click Garage AntiRollUpdate");
        Assert.Equal(1, PlayerPrefs.GetFloat("AntiRollBar1Police"));
        Assert.Equal(1500, PlayerPrefs.GetInt("Cash"));
        // Two motor clicks cut cash from 1500 to 500, leaving the motor bar a quarter full.
        Do("click Garage MotorUpdate", "click Garage MotorUpdate");
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(0.25f, Get<UnityEngine.UI.Image>("MotorBar").fillAmount);
    }

    [Fact]
    public void EndlessTimeCountsUpWhileTheTimeChallengeCountsDownFrom400()
    {
        // Mode 2 is the endless run; after 4 seconds the clock reads 00:04 and the fences stay
        // hidden.
        Do("pref mode 2", "load 2", "wait 4", "click GameController selectControls 2", "wait 0.02");
        Assert.StartsWith("00:04:", Controller.gameTime.text);
        Assert.False(Find("Fences").activeSelf);
        Do("pref TimeChallenge 1");
        Drive(2);
        Do("wait 2");
        // The challenge counts down from 400 seconds, so 2 seconds in it shows 398 s, which is
        // 06:38.
        Assert.StartsWith("06:38:", Controller.gameTime.text);
        Do("wait 200");
        // After 200 seconds more, the time voice must have played exactly once.
        Assert.Single(AudioSource.played, "Voice: time voice");
    }

    [Fact]
    public void ThiefLevelClearsAtOnceAndTheLastLevelHidesNext()
    {
        Drive(30, false);
        Do("click GameController LevelClear", "wait 0.02");
        Assert.Equal(State.isLevelClear, Controller.currentState);
        Assert.False(Find("NextLevelButton").activeSelf);
        // With no next level, the same-level button sits at x 220.
        Assert.Equal(220, Find("SameLevelButton").transform.localPosition.x);
    }

    [Fact]
    public void MenusRestartOrLoadTheNextLevel()
    {
        Drive(4);
        Do("click GameController LevelClear", "wait 10", "click GameController levelClearMenu 2", "wait 1");
        Assert.Equal(5, Application.loadedLevel);
        // Moving the player car 200 units away, then taking game-over option 1, must reload level
        // 5 at its objective state.
        Do("move HD2Night 200 0 0", "click GameController gameOverMenu 1", "wait 1");
        Assert.Equal(5, Application.loadedLevel);
        Assert.Equal(State.isObjective, Controller.currentState);
    }

    [Fact]
    public void MarkersSteerTheAICar()
    {
        Drive(2);
        Do("click StartScene aiActive");
        foreach (var (marker, state) in new[] { ("l", Direction.LEFT), ("r", Direction.RIGHT), ("b", Direction.BACK), ("f", Direction.FRONT) })
        {
            // Each marker is brought next to the AI car to set its direction, then sent 500 units
            // away so it can't affect the next case.
            Do("move " + marker + " 0 1 0", "wait 0.5");
            Assert.Equal(state, Get<VehicleAI>("AICar").directionState);
            Do("move " + marker + " 500 0 0");
        }
        Do("move l 0 1 0", "wait 1");
        // Steering near -1 shows the left marker sets a full left turn.
        Assert.True(Get<VehicleController>("AICar").steerInput < -0.9f);
    }

    [Fact]
    public void StuckAICarReversesUntilItFacesThePlayerThenDetoursByTheHelperPoints()
    {
        Drive(2);
        Do("click StartScene aiActive", "wait 10.1");
        Assert.Equal(Direction.FRONT, Get<VehicleAI>("AICar").directionState);
        Assert.Contains("i am facing you", Log);
        Do("move HD2Night 50 0 0", "wait 5");
        Assert.Equal(Direction.REVERSE, Get<VehicleAI>("AICar").directionState);
        Assert.Equal(-1, Get<VehicleController>("AICar").throttleInput);
        // A forward speed is forced on the reversing car so it can turn back to FRONT and pick its
        // first helper point.
        Get<Rigidbody>("AICar").velocity = new Vector3(0, 0, 10);
        Do("wait 4");
        Assert.Equal(Direction.FRONT, Get<VehicleAI>("AICar").directionState);
        Assert.Same(Find("Helper0").transform, Get<VehicleAI>("AICar").currentHelperPoint);
        Do("move AICar 60 0 0", "move AICar 60 0 30");
        // The Dir object must point straight at Helper0b once the AI car has been moved past
        // Helper0.
        Vector3 toNext = (Find("Helper0b").transform.position - Find("Dir").transform.position).normalized;
        Assert.True(Vector3.Distance(toNext, Find("Dir").transform.forward) < 0.01f);
        // The same detour is checked again on level 16 on the thief side.
        Drive(16, false);
        Do("click StartScene aiActive", "move HD2Night 50 0 0", "wait 10.1", "move AICar 60 0 30", "move AICar 60 0 50");
        toNext = (Find("Helper0b").transform.position - Find("Dir").transform.position).normalized;
        Assert.True(Vector3.Distance(toNext, Find("Dir").transform.forward) < 0.01f);
    }

    [Fact]
    public void DestroyedAICarBrakesToAStopWithCappedTuning()
    {
        Drive(2);
        Do("click StartScene aiActive", "wait 10.1", "click AICar DestroyedVehicle", "wait 4");
        Assert.Equal(Direction.DESTROY, Get<VehicleAI>("AICar").directionState);
        var car = Get<VehicleController>("AICar");
        Assert.True(car.brakeInput > 0.99f && car.throttleInput < 0.01f);
        Assert.Equal(1, car.antiRoll);
        Assert.Equal(2, car.tireFriction);
        Assert.Equal(120, car.maxSpeedForward);
    }

    [Fact]
    public void PathfinderAddsOneWaypointOnlyWhenTheWayIsClearAndTimeResets()
    {
        Do("load 2", "wait 3.1");
        var helpers = Get<WaypointsHelperContainer>("PathHelpers");
        Assert.Single(helpers.waypoints);
        Vector3 toPlayer = (Find("HD2Night").transform.position - helpers.waypoints[0].position).normalized;
        Assert.True(Vector3.Distance(toPlayer, helpers.waypoints[0].forward) < 0.01f);
        // Moving the obstacle into the way leaves no waypoints and logs that the path isn't empty.
        Do("load 2", "move Obstacle -100 0 -50");
        Assert.Empty(Get<WaypointsHelperContainer>("PathHelpers").waypoints);
        Assert.Contains("path not empty", Log);
        Do("load 2");
        // Even with GameController inactive, a time scale set to 0 must be back at 1 one frame
        // later.
        Find("GameController").SetActive(false);
        Time.timeScale = 0;
        Do("wait 0.02");
        Assert.Equal(1, Time.timeScale);
    }
}
