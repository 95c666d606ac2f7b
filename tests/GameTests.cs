/*
 * Checks the game's scripts end to end through the example's scene. Each test builds the scene,
 * saves the menu preferences and runs one frame, then drives it with the same action words and
 * waits as the example. Assertions read object activity, Time.timeScale, saved preferences and
 * console output captured by Output. Engine state, the singletons and the console are static, so
 * the assembly turns off parallel runs and every test rebuilds the scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scene with fresh preferences and drives it with the example's actions.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Preferences are saved after Build, because Build's reset clears them, and before the first
    /// frame, so they are in place when that frame runs Start.
    /// </summary>
    static Scene Start(int level = 0, int vehicle = 0, int unlocked = 0, int total = 2)
    {
        var scene = Scene.Build();
        PlayerPrefs.SetInt(PrefsConstants.SELECTED_LEVEL, level);
        PlayerPrefs.SetInt(PrefsConstants.SELECTED_VEHICLE, vehicle);
        PlayerPrefs.SetInt(PrefsConstants.UNLOCKED_LEVELS_COUNT, unlocked);
        PlayerPrefs.SetInt(PrefsConstants.TOTAL_LEVELS, total);
        scene.Wait(Scene.Frame);
        return scene;
    }

    /// <summary>
    /// Destroyed objects are removed from Engine.objects, so this is false for them as well as for
    /// hidden ones.
    /// </summary>
    static bool Active(string name) => Engine.objects.Any(o => o.name == name && o.activeSelf);

    /// <summary>
    /// Out and Error go to one writer because Debug.LogError writes to Error, and the tests look
    /// for those messages too.
    /// </summary>
    static string Output(Action action)
    {
        var (output, error) = (Console.Out, Console.Error);
        var written = new StringWriter();
        Console.SetOut(written);
        Console.SetError(written);
        action();
        Console.SetOut(output);
        Console.SetError(error);
        return written.ToString();
    }

    /// <summary>
    /// Splitting on part gives one more piece than there are occurrences: "x a x" split on "x"
    /// gives three pieces, so the count is 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    [Fact]
    public void LevelStartPlacesTheSavedVehicleAtTheSavedLevelAndShowsTheObjective()
    {
        Start(level: 1, vehicle: 1);
        var game = GameController.Instance;
        var level = game.levelInfo[1];
        Assert.False(game.vehicleArray[0].activeSelf);
        Assert.True(game.vehicleArray[1].activeSelf);
        Assert.Equal(level.vehiclePosition.position, game.vehicleArray[1].transform.position);
        Assert.Equal(level.vehiclePosition.eulerAngles, game.vehicleArray[1].transform.eulerAngles);
        Assert.False(game.levelInfo[0].parentLevelObject.activeSelf);
        Assert.True(level.parentLevelObject.activeSelf);
        Assert.True(level.objectsToEnable[0].activeSelf);
        Assert.False(level.objectsToDisable[0].activeSelf);
        Assert.True(game.objectiveScreen.activeSelf);
        // Time stays paused while the objective screen shows.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ObjectiveOkHidesTheScreenAndRunsTime()
    {
        Start().Act("ok");
        Assert.False(Active("ObjectiveScreen"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TimerFailsTheLevelOnceItsTimeHasRunWhileTimeRuns()
    {
        var scene = Start(level: 1);
        // While paused, each frame's deltaTime is 0, so 100 seconds of waiting do not run the
        // timer down.
        scene.Wait(100);
        Assert.False(Active("FailedScreen"));
        scene.Act("ok");
        // Level 1 allows 90 seconds: 89.5 leaves about half a second, and one more second passes
        // the limit.
        scene.Wait(89.5f);
        Assert.False(Active("FailedScreen"));
        scene.Wait(1);
        Assert.True(Active("FailedScreen"));
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// Each row is level, unlocked count, total levels and the expected count. Playing level 1 with
    /// 1 unlocked of 2 raises the count to 2. With a total of 1 it stays at 1. Playing level 0
    /// while 1 is unlocked leaves it at 1.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 2, 2)]
    [InlineData(1, 1, 1, 1)]
    [InlineData(0, 1, 2, 1)]
    public void ParkingCompletesTheLevelAndRaisesTheUnlockedCountOnlyFromTheHighest(int level, int unlocked, int total, int expected)
    {
        var scene = Start(level: level, unlocked: unlocked, total: total);
        scene.Act("ok");
        scene.Act("enter");
        // At 0.2 per second the zone fills in 5 seconds, so 6 seconds are enough.
        scene.Wait(6);
        Assert.True(Active("CompleteScreen"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(expected, PlayerPrefs.GetInt(PrefsConstants.UNLOCKED_LEVELS_COUNT, 0));
    }

    [Fact]
    public void HittingTheObstacleFailsTheLevel()
    {
        var scene = Start();
        scene.Act("ok");
        scene.Act("hit");
        Assert.True(Active("FailedScreen"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ResetCarSetsItUprightThreeUnitsHigher()
    {
        var scene = Start(level: 1);
        scene.Act("reset");
        // Level 1 starts at (-20, 0.5, 40); three units higher is y 3.5, and the 180° start yaw is
        // expected to be cleared to zero.
        Assert.Equal(new Vector3(-20, 3.5f, 40), scene.Vehicle.gameObject.transform.position);
        Assert.Equal(new Vector3(0, 0, 0), scene.Vehicle.gameObject.transform.eulerAngles);
    }

    [Fact]
    public void ControlsCycleButtonsSteeringWheelTiltAndBack()
    {
        var scene = Start();
        // Each row is the state before the next press; the fourth row checks that the cycle wraps
        // back to the first.
        foreach (var (icon, wheel, tilt) in new[] { ("steerIcon", false, false), ("tiltIcon", true, false), ("arrowIcon", false, true), ("steerIcon", false, false) })
        {
            Assert.Equal(new[] { icon }, new[] { "steerIcon", "tiltIcon", "arrowIcon" }.Where(Active));
            Assert.Equal(wheel, RCC_Settings.Instance.useSteeringWheelForSteering);
            Assert.Equal(tilt, RCC_Settings.Instance.useAccelerometerForSteering);
            scene.Act("controls");
        }
    }

    [Fact]
    public void ParkingZoneFillsWhileTheVehicleStaysAndCompletesOnce()
    {
        var scene = Start();
        var image = scene.parkingZone.GetComponent<ParkingHandler>().parkingImage;
        scene.Act("ok");
        scene.Act("enter");
        Assert.True(image.gameObject.activeSelf);
        scene.Wait(2);
        // Two seconds at 0.2 per second give 0.4.
        Assert.Equal(0.4f, image.fillAmount, 3);
        scene.Act("exit");
        Assert.False(image.gameObject.activeSelf);
        Assert.Equal(0.4f, image.fillAmount, 3);
        var output = Output(() =>
        {
            scene.Act("enter");
            // From 0.4 the fill needs 3 more seconds: after 2.8 it is about 0.96 and not complete,
            // and 0.4 more passes 1.
            scene.Wait(2.8f);
            Assert.False(Active("CompleteScreen"));
            scene.Wait(0.4f);
            // Sent by hand after completion, when time is paused and Wait would send none, to
            // check that a further stay does not complete the level or request an ad a second
            // time.
            scene.parkingZone.SendMessage("OnTriggerStay", scene.Vehicle);
        });
        Assert.True(Active("CompleteScreen"));
        Assert.False(image.gameObject.activeSelf);
        Assert.Equal(1, Count(output, "ad asked for: game complete"));
    }

    [Fact]
    public void ParkingImageGoesBackToStartOnExitWhenAskedAndStartLogsAMissingImage()
    {
        var scene = Start();
        var parking = scene.parkingZone.GetComponent<ParkingHandler>();
        parking.imageBackToStartWhenExit = true;
        scene.Act("ok");
        scene.Act("enter");
        scene.Wait(1);
        scene.Act("exit");
        // With the reset flag set, leaving the zone returns the fill to 0 instead of keeping the
        // second's 0.2.
        Assert.Equal(0, parking.parkingImage.fillAmount);

        // Fresh scenes with no preferences; only the first frame's Start is needed to see each
        // error message.
        scene = Scene.Build();
        scene.parkingZone.GetComponent<ParkingHandler>().parkingImage.sprite = null;
        Assert.Contains("No image found in image component", Output(() => scene.Wait(Scene.Frame)));
        scene = Scene.Build();
        scene.parkingZone.GetComponent<ParkingHandler>().parkingImage = null;
        Assert.Contains("No Image passed in script", Output(() => scene.Wait(Scene.Frame)));
    }

    [Fact]
    public void ContactCallbacksRunOnceForThePlayerAndDestroyAfterTheirDelay()
    {
        var scene = Start();
        scene.Act("ok");
        var handler = scene.cutSceneTrigger.GetComponent<CollisionAndTriggerHandler>();
        handler.isScriptedObjectDestroyAfterTrigger = true;
        handler.scriptedObjectDestroyAfterTriggerTime = 1;
        scene.obstacle.GetComponent<CollisionAndTriggerHandler>().isScriptedObjectDestroyAfterCollision = true;
        // Contacts from objects that are not the player must produce no output and fire no
        // callback.
        Assert.Equal("", Output(() =>
        {
            scene.cutSceneTrigger.SendMessage("OnTriggerEnter", scene.obstacle.GetComponent<Collider>());
            scene.obstacle.SendMessage("OnCollisionEnter", new Collision { gameObject = scene.worker });
        }));
        var output = Output(() =>
        {
            scene.Act("cutscene");
            // A second entry must not call back again: the output is expected to hold one Trigger
            // Called.
            scene.Act("cutscene");
            scene.Wait(0.9f);
            // Uses Object's bool conversion, which turns false once the object is destroyed.
            Assert.True(scene.cutSceneTrigger);
            // 0.9 plus 0.2 seconds passes the 1-second destroy delay.
            scene.Wait(0.2f);
            Assert.False(scene.cutSceneTrigger);
            scene.Act("hit");
            scene.Act("hit");
            scene.Wait(Scene.Frame);
            Assert.False(scene.obstacle);
        });
        Assert.Equal(1, Count(output, "Trigger Called"));
        Assert.Equal(1, Count(output, "Collision called"));
    }

    [Fact]
    public void CutSceneSwitchesCamerasAtTheirTimesAndGivesBackTheCarCamera()
    {
        var scene = Start();
        scene.Act("ok");
        scene.Act("cutscene");
        // After 0.9 seconds the car camera is still on; by 1.1 seconds only Camera1 is on; by 2.1
        // seconds the car camera is back.
        scene.Wait(0.9f);
        Assert.True(Active("CarCamera"));
        scene.Wait(0.2f);
        Assert.False(Active("CarCamera"));
        Assert.Equal(new[] { "Camera1" }, new[] { "Camera0", "Camera1", "Camera2" }.Where(Active));
        scene.Wait(1);
        Assert.True(Active("CarCamera"));
        Assert.False(Active("Camera1"));
    }

    [Fact]
    public void AnimatorStatePassesRunTheirOwnEventsAndSetMoveFromTheLast()
    {
        var scene = Start();
        var animator = scene.worker.GetComponent<Animator>();
        // Expected Working, Waving and move after each pass: the second and third passes leave
        // Working and Waving off with move on.
        foreach (var (working, waving, move) in new[] { (true, true, false), (false, false, true), (false, false, true) })
        {
            scene.Act("anim");
            Assert.Equal((working, waving, move), (animator.GetBool("Working"), animator.GetBool("Waving"), animator.GetBool("move")));
        }
    }
}
