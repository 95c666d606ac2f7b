/*
 * Builds the whole game scene in code, then delivers what the engine would: button presses,
 * trigger and collision messages, and frames. Build resets the engine and adds the singleton
 * components first. It then adds GameController, the controls, the parking zone, the obstacle, the
 * cut scene and the animated worker, wiring each callback as a UnityEvent. Every AddComponent on
 * an active object runs Awake at once, but Start waits for the first Wait. Act and Wait share the
 * inParkingZone flag, so stay messages flow only between an enter and an exit.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the game scene in code, every field set as the editor would hold it,
/// and delivers the button presses, physics contacts and frames that Unity would.
/// </summary>
public class Scene
{
    /// <summary>
    /// Length of one simulated frame in seconds; Wait turns seconds into frames with it, so Wait(2)
    /// runs 100 frames.
    /// </summary>
    public const float Frame = 0.02f;
    public GameObject parkingZone, obstacle, cutSceneTrigger, worker;
    public AnimatorStateHandler stateHandler;
    /// <summary>
    /// Set by the enter and exit actions; Wait reads it to decide whether each frame delivers
    /// OnTriggerStay.
    /// </summary>
    private bool inParkingZone;

    /// <summary>The selected vehicle's collider: the one vehicle that GameController left active.</summary>
    public Collider Vehicle => Array.Find(GameController.Instance.vehicleArray, v => v.activeSelf).GetComponent<Collider>();

    /// <summary>A fresh scene, awake but not started: the preferences are saved before the first frame.</summary>
    public static Scene Build()
    {
        // Clears objects, scheduled calls, preferences, the clock and timeScale first, so anything
        // saved after Build survives into the first frame.
        Engine.Reset();
        var scene = new Scene();
        new GameObject("GameSettings").AddComponent<GameSettings>();
        new GameObject("Timer").AddComponent<Timer>();
        new GameObject("Ads").AddComponent<AdsHandler>();

        // Added while its fields are still empty, so its Awake sees none of them; everything
        // assigned below is in place when the first Wait runs Start.
        var game = new GameObject("GameController").AddComponent<GameController>();
        // Level 0 gives 60 seconds and level 1 gives 90; the timer test relies on level 1's 90.
        game.levelInfo = new[] { Level(0, new Vector3(10, 0.5f, 5), 90, 60), Level(1, new Vector3(-20, 0.5f, 40), 180, 90) };
        game.vehicleArray = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Both cars carry the Player tag and a Collider, and Vehicle hands that Collider to
            // the contact handlers.
            game.vehicleArray[i] = new GameObject("Car" + i) { tag = "Player" };
            game.vehicleArray[i].AddComponent<Collider>();
        }
        game.gameCompleteScreen = Inactive("CompleteScreen");
        game.gameFailedScreen = Inactive("FailedScreen");
        game.objectiveScreen = Inactive("ObjectiveScreen");
        // With this set, the tests expect the objective screen to be shown and time paused after
        // the first frame.
        game.showObjectiveScreen = true;

        var controls = new GameObject("Controls").AddComponent<CarControls>();
        foreach (var icon in new[] { "steerIcon", "tiltIcon", "arrowIcon" })
            typeof(CarControls).GetField(icon, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controls, new GameObject(icon));

        scene.parkingZone = new GameObject("ParkingZone");
        var parking = scene.parkingZone.AddComponent<ParkingHandler>();
        // The image's object starts inactive; the tests expect entering the zone to show it and
        // leaving to hide it.
        parking.parkingImage = Inactive("ParkingImage").AddComponent<Image>();
        // A sprite must be present: with it removed, the tests expect Start to log a missing-image
        // error.
        parking.parkingImage.sprite = new Sprite();
        parking.ParkingCompleteEvent = Event(game.LevelCompleted);

        scene.obstacle = new GameObject("Obstacle");
        scene.obstacle.AddComponent<Collider>();
        var obstacleHandler = scene.obstacle.AddComponent<CollisionAndTriggerHandler>();
        obstacleHandler.isCollisionToBeCalled = true;
        obstacleHandler.collisionCallBack = Event(game.levelFailed);

        var levelAnimation = new GameObject("CutScene").AddComponent<LevelAnimationController>();
        levelAnimation.rccCamera = new GameObject("CarCamera");
        // Camera i gets timeToActive i + 1, so the three cameras hold 1, 2 and 3.
        levelAnimation.camerasManagement = Enumerable.Range(0, 3)
            .Select(i => new CameraWithProps { cameraObj = new GameObject("Camera" + i), timeToActive = i + 1 }).ToArray();
        scene.cutSceneTrigger = new GameObject("CutSceneTrigger");
        var cutScene = scene.cutSceneTrigger.AddComponent<CollisionAndTriggerHandler>();
        cutScene.isTriggerToBeCalled = true;
        cutScene.triggerCallBack = Event(levelAnimation.startAnimation);

        scene.worker = new GameObject("Worker");
        // The Animator is added before MyAnimatorController so it already exists when the
        // controller wakes.
        scene.worker.AddComponent<Animator>();
        var toggle = scene.worker.AddComponent<MyAnimatorController>();
        // transitAnimations takes an index into this list: 0 is Working, 1 is Waving.
        toggle.parametersList = new[] { new AnimatorOptions { nameOfParameter = "Working" }, new AnimatorOptions { nameOfParameter = "Waving" } };
        // Each pass turns Working on entry and Waving on exit: the first pass on, the second off.
        scene.stateHandler = new AnimatorStateHandler { animatorEvents = new AnimatorEvents[2] };
        // Each entry gets its own pair of UnityEvents, both calling into the same controller.
        for (int i = 0; i < 2; i++)
            scene.stateHandler.animatorEvents[i] = new AnimatorEvents
            {
                onStateEnterEvents = Event(() => toggle.transitAnimations(0)),
                onStateExitEvents = Event(() => toggle.transitAnimations(1))
            };
        return scene;
    }

    /// <summary>
    /// Makes a level's start point with position start and yaw angle, plus its parent, one object
    /// to enable and one to disable.
    /// </summary>
    static LevelInfo Level(int number, Vector3 start, float angle, float time)
    {
        var point = new GameObject("Level" + number + "Start").transform;
        point.position = start;
        point.eulerAngles = new Vector3(0, angle, 0);
        // The enable target starts inactive and the disable target active, so a test can see each
        // one switched.
        return new LevelInfo
        {
            vehiclePosition = point,
            levelTime = time,
            parentLevelObject = new GameObject("Level" + number),
            objectsToEnable = new[] { Inactive("Level" + number + "Gate") },
            objectsToDisable = new[] { new GameObject("Level" + number + "Barrier") }
        };
    }

    /// <summary>
    /// Components added after this do not wake until SetActive(true).
    /// </summary>
    static GameObject Inactive(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// Wraps a single listener so a plain method or lambda can fill a UnityEvent field.
    /// </summary>
    static UnityEvent Event(Action call)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(call);
        return unityEvent;
    }

    /// <summary>Does one of the example's action words.</summary>
    public void Act(string action)
    {
        // An unknown word throws, which ends the example's run.
        switch (action)
        {
            case "ok": GameController.Instance.objectiveOkButton(); break;
            case "controls": CarControls.Instance.changeControls(); break;
            case "reset": GameController.Instance.resetCar(); break;
            // The flag is set before the message so that the next Wait already sends stay
            // messages; SendMessage reaches every component with that method name, private ones
            // included.
            case "enter": inParkingZone = true; parkingZone.SendMessage("OnTriggerEnter", Vehicle); break;
            case "exit": inParkingZone = false; parkingZone.SendMessage("OnTriggerExit", Vehicle); break;
            // The collision carries the selected vehicle's object, as a contact with the player
            // would.
            case "hit": obstacle.SendMessage("OnCollisionEnter", new Collision { gameObject = Vehicle.gameObject }); break;
            case "cutscene": cutSceneTrigger.SendMessage("OnTriggerEnter", Vehicle); break;
            case "anim":
                // Enter then exit in one action, with a default state info and layer 0.
                stateHandler.OnStateEnter(worker.GetComponent<Animator>(), default, 0);
                stateHandler.OnStateExit(worker.GetComponent<Animator>(), default, 0);
                break;
            default: throw new ArgumentException("unknown action: " + action);
        }
    }

    /// <summary>
    /// Lets frames pass; while the vehicle is in the parking zone each frame in which time runs
    /// delivers OnTriggerStay, as the physics steps would.
    /// </summary>
    public void Wait(float seconds)
    {
        // Seconds are rounded to whole frames, so Wait(2.8f) runs 140 frames.
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
        {
            // The stay message comes before the step and only while time runs, so a paused game
            // receives none.
            if (inParkingZone && Time.timeScale > 0)
                parkingZone.SendMessage("OnTriggerStay", Vehicle);
            // With timeScale 0 the step adds no game time, so timers, Invoke and Destroy stand
            // still.
            Engine.Step(Frame);
        }
    }

    /// <summary>One line of what the scene shows now.</summary>
    public string Status()
    {
        var vehicle = Vehicle.gameObject.transform;
        var animator = worker.GetComponent<Animator>();
        // Objects appear in creation order; destroyed ones have left Engine.objects and are not
        // listed.
        return "active: " + string.Join(" ", Engine.objects.Where(o => o.activeSelf).Select(o => o.name))
            + " | timeScale " + Time.timeScale
            + " | vehicle " + vehicle.position + " angles " + vehicle.eulerAngles
            + " | fill " + parkingZone.GetComponent<ParkingHandler>().parkingImage.fillAmount
            + " | unlocked " + PlayerPrefs.GetInt(PrefsConstants.UNLOCKED_LEVELS_COUNT, 0)
            + " | wheel " + RCC_Settings.Instance.useSteeringWheelForSteering
            + " tilt " + RCC_Settings.Instance.useAccelerometerForSteering
            + " | worker Working " + animator.GetBool("Working") + " Waving " + animator.GetBool("Waving") + " move " + animator.GetBool("move");
    }
}
