// Builds the scenes from the game's real classes, as Unity loads them: scene 0 is the garage,
// any other index a chase level. No art: blank clips, textures and materials stand in.
using EVP;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    public const int TrailerLevel = 3;
    const int MarkerLayer = 8, GeneratorLayer = 9, ZombieLayer = 10, ObstacleLayer = 11;

    public static void Build(int index)
    {
        if (index == 0) Garage(); else Level(index);
    }

    static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Make(string name, Transform parent = null) => Make(name, 0, 0, 0, parent);

    static GameObject Hidden(string name, Transform parent = null)
    {
        GameObject go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false, int layer = 0)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        go.layer = layer;
        return box;
    }

    static Text Label(string name) => Make(name).AddComponent<Text>();
    static Image Bar(string name) => Make(name).AddComponent<Image>();
    static AudioClip Clip(string name) => new AudioClip(name, 3);

    static AudioSource Source(string name, AudioClip clip = null)
    {
        var source = Make(name).AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }

    // Thief paint, with the police paint, siren and drivers that SetVehicleMat switches.
    static SetVehicleMat Paintwork(GameObject car)
    {
        var mat = car.AddComponent<SetVehicleMat>();
        var body = Make("Body", car.transform).AddComponent<Renderer>();
        body.materials = new[] { new Material("thief body"), new Material("thief matte") };
        mat.vehiclePartsBody = new[] { body };
        mat.policeMatBody = new Material("police body");
        mat.policeMatMatte = new Material("police matte");
        mat.siran = Make("Siren", car.transform);
        mat.driverPolice = Make("DriverPolice", car.transform);
        mat.driverThief = Make("DriverThief", car.transform);
        mat.flipIndex1 = 1;
        return mat;
    }

    static void Garage()
    {
        var menu = Make("MainMenu").AddComponent<MainMenuScript>();
        menu.isPolice = PlayerPrefs.GetInt("isPoliceMode") > 0;
        menu.vehicleCounter = PlayerPrefs.GetInt("SelectedVehicle");
        var modify = Make("Garage").AddComponent<Modify>();
        modify.mainMenuScript = menu;
        modify.modifyPanel = Hidden("ModifyPanel");
        modify.MainMenuPanel = Make("MainMenuPanel");
        modify.txtCash = Label("CashText");
        modify.moterBar = Bar("MotorBar");
        modify.acceBar = Bar("AccelerationBar");
        modify.brakeBar = Bar("BrakeBar");
        modify.AntiRollBar = Bar("AntiRollBar");
        modify.moterPrice = 1000;
        modify.accelerationPrice = 800;
        modify.antiRollPrice = 500;
        modify.brakesPrice = 600;
        modify.MaxDriveForce = 500;
        modify.MaxDriveSlip = 0.5f;
        modify.DriveForceToMaxSlip = 100;
        modify.ForceCurveShape = 0.1f;
        modify.TireFriction = 0.1f;
        modify.MaxSpeedForward = 5;
        modify.MaxSpeedReverse = 2;
        modify.MaxBrakeForce = 400;
        modify.BrakeForceToMaxSlip = 100;
        modify.AntiRoll = 0.1f;
        modify.iniMaxDriveForce = 2500;
        modify.iniMaxDriveSlip = 4;
        modify.iniDriveForceToMaxSlip = 1000;
        modify.iniForceCurveShape = 0.5f;
        modify.iniTireFriction = 1;
        modify.iniMaxSpeedForward = 27;
        modify.iniMaxSpeedReverse = 10;
        modify.iniMaxBrakeForce = 3000;
        modify.iniBrakeForceToMaxSlip = 1000;
        modify.iniAntiRoll = 0.3f;
    }

    static GameObject Vehicle(int number)
    {
        GameObject truck = Make("Truck" + number);
        truck.tag = "Player";
        Box(truck, 2, 2, 4 + number).center = new Vector3(0, 1, 0);
        truck.AddComponent<VehicleController>();
        truck.AddComponent<VehicleStandardInput>();
        truck.AddComponent<VehicleAudio>();
        var audio = truck.AddComponent<AudioSource>();
        var lights = truck.AddComponent<LightController>();
        lights.vehicleAudio = audio;
        lights.leftIndicators = new[] { Hidden("LeftFrontLight", truck.transform), Hidden("LeftRearLight", truck.transform) };
        lights.rightIndicators = new[] { Hidden("RightFrontLight", truck.transform), Hidden("RightRearLight", truck.transform) };
        lights.reverseSound = Clip("reverse");
        lights.brakeSound = Clip("brake");
        lights.wiperSound = Clip("wiper");
        lights.hornSound = Clip("horn");
        lights.radioChatter = Clip("radio chatter");
        SetVehicleMat mat = Paintwork(truck);
        mat.isForPlayerMat = true;
        Make("ShadowFollowPoint", 0, 0.1f, 0, truck.transform);
        Make("TrailerShadowPoint", 0, 0.1f, 0, Make("Cargo_Box", 0, 0, -6, truck.transform).transform);
        EngineLoop.Prefab(truck);
        return truck;
    }

    static void Level(int index)
    {
        bool police = PlayerPrefs.GetInt("isPoliceMode") > 0;
        GameObject controller = Make("GameController");
        var game = controller.AddComponent<GameControllerScript>();
        game.adCallerScript = controller.AddComponent<AdsManager>();
        game.truckArray = new[] { Vehicle(0), Vehicle(1), Vehicle(2) };
        game.isTrailer = index == TrailerLevel;
        game.isEndless = PlayerPrefs.GetInt("mode") == 2;
        game.cutSceneSubsTime = 3;
        game.instPoint = Make("InstPoint").transform;
        game.instPoint.eulerAngles = new Vector3(0, 90, 0);
        game.DestinationPoint = Make("Destination", 0, 0, 300).transform;
        game.shadow = Make("Shadow");
        game.shadow.AddComponent<FollowScript>();
        game.trailerShadow = Make("TrailerShadow");
        game.trailerShadow.AddComponent<FollowScript>();
        game.fences = Make("Fences");

        game.objectiveDialogue = Make("ObjectiveDialogue");
        game.objectiveElements = new[] { Make("ObjectiveText", game.objectiveDialogue.transform) };
        game.controlDialogue = Hidden("ControlDialogue");
        game.gameplayDialogue = Hidden("GameplayDialogue");
        game.pauseDialogue = Hidden("PauseDialogue");
        game.levelClearDialogue = Hidden("LevelClearDialogue");
        game.gameOverDialogue = Hidden("GameOverDialogue");
        game.loadingDialogue = Hidden("LoadingDialogue");
        game.controls = new[] { Hidden("PauseButton"), Hidden("IndicatorButtons"), Hidden("SoundButtons") };
        game.buttonControls = Hidden("ButtonControls");
        game.steeringControls = Hidden("SteeringControls");
        game.tiltControls = Hidden("TiltControls");
        game.gameTime = Label("GameTime");
        game.gameScoreDisplay = Label("GameScore");
        game.pauseGameTime = Label("PauseTime");
        game.pauseScore = Label("PauseScore");
        game.levelClearTime = Label("LevelClearTime");
        game.levelClearScore = Label("LevelClearScore");
        game.gameOverTime = Label("GameOverTime");
        game.gameOverScore = Label("GameOverScore");
        game.winningText = Make("WinningText");
        game.nextLevelButton = Make("NextLevelButton");
        game.sameLevelButton = new GameObject("SameLevelButton", typeof(RectTransform));
        game.sameLevelButton.transform.localPosition = new Vector3(0, -100, 0);
        game.loadingBG = Hidden("LoadingBG");
        game.truck = new Texture("truck");
        game.blackBG = new Texture("black");
        game.blueBG = new Texture("blue");

        game.bgMusic = Source("Music", new AudioClip("music", 120));
        game.audioSourceSub = Source("Voice");
        game.winningSound = Clip("winning");
        game.instructions = Clip("instructions");
        game.TimeVoice = Clip("time voice");
        game.GameOverVoice = Clip("game over voice");
        game.MissionCompleteVoice = Clip("mission complete voice");

        GameObject camera = Make("MainCamera", 0, 10, -20);
        camera.tag = "MainCamera";
        camera.AddComponent<AudioListener>();
        camera.AddComponent<VehicleCameraController>().enabled = false;
        game.cameraObj = camera;
        var intro = camera.AddComponent<StartCamRotation>();
        intro.movePointsParents = Make("CameraMovePoints").transform;
        intro.lookAtPointsParents = Make("CameraLookPoints").transform;
        for (int i = 0; i < 3; i++)
        {
            Make("Move" + i, 20 * i, 20 - 5 * i, -40 + 10 * i, intro.movePointsParents);
            Make("Look" + i, 0, 0, 10 * i, intro.lookAtPointsParents);
        }
        intro.MoveTwordsTime = new[] { 2f, 2f, 2f };
        intro.speed = 20;
        intro.jump = 2;
        Make("Arrow", 0, 4, 0).tag = "Arrow";

        var track = Make("Track").AddComponent<RCCAIWaypointsContainer>();
        float[,] points = { { 0, 100 }, { 100, 200 }, { 0, 300 }, { -100, 200 } };
        for (int i = 0; i < 4; i++)
        {
            track.waypoints.Add(Make("Waypoint" + i, points[i, 0], 0, points[i, 1], track.transform).transform);
        }
        GameObject helpers = Make("HelperPoints");
        for (int i = 0; i < 2; i++)
        {
            Transform helper = Make("Helper" + i, 60 - 120 * i, 0, 0, helpers.transform).transform;
            Make("Helper" + i + "a", 0, 0, 30, helper);
            Make("Helper" + i + "b", 0, 0, 60, helper);
        }
        string[] markers = { "l", "r", "f", "b" };
        for (int i = 0; i < 4; i++)
        {
            Box(Make(markers[i], 500 + 10 * i, 0, 0), 6, 6, 1, false, MarkerLayer);
        }

        GameObject car = Make("AICar", 0, 0, -30);
        Box(car, 2, 2, 4).center = new Vector3(0, 0.5f, 0);
        car.AddComponent<VehicleController>();
        car.AddComponent<Rigidbody>();
        var ai = car.AddComponent<VehicleAI>();
        ai.dir = Make("Dir", 0, 1, 0, car.transform).transform;
        ai.directionMask = 1 << MarkerLayer;
        ai.currentHelperPointParent = helpers.transform;
        ai.currentHelperPointNextPointDistance = 5;
        ai.distanceFromTarget = 20;
        ai.dampInput = 5;
        ai.finalPoint = 3;
        ai.checkRadius = 1;
        ai.MaxSpeedForward = 120;
        ai.MaxSpeedReverse = 20;
        ai.TireFriction = 3;
        ai.AntiRoll = 2;
        ai.MaxDriveForce = 4000;
        ai.MaxBrakeForce = 3000;
        ai.BrakeForceToMaxSlip = 1000;
        Paintwork(car).isThiefMode = police;

        var start = Make("StartScene").AddComponent<StartScene>();
        start.vehicleCameraController = camera.GetComponent<VehicleCameraController>();
        start.vehicleAI = new[] { ai };
        start.startCamRotation = intro;
        start.audioSourceMain = game.bgMusic;
        start.audioSourceSub = Source("IntroVoice");
        start.startInstruction = game.instructions;

        GameObject water = Make("Water", 200, 0, 0);
        Box(water, 50, 2, 50, true);
        water.AddComponent<WaterGameOver>();
        GameObject lake = Make("Lake", 200, 0, 200);
        Box(lake, 50, 2, 50, true);
        lake.AddComponent<waterDestroy>().s = game;

        GameObject sign = Make("SignTrigger", -200, 0, 0);
        Box(sign, 10, 4, 10, true);
        sign.AddComponent<textActivate>().text = Hidden("SignText");

        var items = Make("TimeChallengeItems").AddComponent<TimeChallengeItemGenerator>();
        items.generatePoints = new[] { Make("Item0", 0, 0, 150).transform, Make("Item1", 80, 0, 250).transform, Make("Item2", -80, 0, 250).transform };
        items.finalDest = Make("TimeTarget").transform;
        items.arrow = Make("TimeArrow");

        var generator = Make("ZombieGenerator", 10, 0, 400).AddComponent<ZombieGenerator>();
        Box(Make("ZombieSpawn", generator.transform), 1, 1, 1, true, GeneratorLayer);
        GameObject zombie = Make("Zombie");
        Box(zombie, 1, 2, 1, false, ZombieLayer);
        EngineLoop.Prefab(zombie);
        generator.zombie = zombie;
        var zombies = Make("ZombieTrigger", 0, 0, 400).AddComponent<TriggerZombies>();
        zombies.radius = 30;
        zombies.maxZombie = 3;
        zombies.mask = 1 << GeneratorLayer;
        zombies.maskZombie = 1 << ZombieLayer;

        GameObject traffic = Make("TrafficCar", -300, 0, 0);
        traffic.AddComponent<NavMeshAgent>().speed = 5;
        Make("Wheel", 1, 0.5f, 1, traffic.transform).AddComponent<WheelRotation>();

        Box(Make("Barrier", 300, 0, 300), 4, 4, 4).gameObject.AddComponent<collisionScript>();
        Make("TimeReset").AddComponent<TestScript>();

        var finder = Make("PathFinder", -100, 0, -100).AddComponent<TestPathfind>();
        finder.helperPoints = Make("PathHelpers").transform;
        finder.helperPoints.gameObject.AddComponent<WaypointsHelperContainer>();
        GameObject point = Make("PathPoint");
        EngineLoop.Prefab(point);
        finder.prefeb = point.transform;
        finder.obsMask = 1 << ObstacleLayer;
        Box(Make("Obstacle", -400, 0, -400), 10, 10, 2, false, ObstacleLayer);
    }
}
