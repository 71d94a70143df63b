/*
 * Checks the rules under the job tests, partly through the host and partly in-process. Option
 * cycling is played through the host. Prize, time format, steering, gearbox, cornering tune and
 * oblique projection are checked by building small scenes of the scripts' components on the engine
 * classes and calling their methods. General, Driver and Mixer assemble those scenes, and the
 * constructor clears shared static state an earlier test could leave behind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on: menu rules on the host, the rest on the scripts' own objects.</summary>
public class RuleTests : Host {
    /// <summary>
    /// Engine.objects is cleared because Find and FindObjectOfType search it, so an earlier test's
    /// objects would otherwise be found. The Input values and auto drive are statics that the
    /// steering and prize tests set.
    /// </summary>
    public RuleTests() {
        Engine.objects.Clear();
        Input.acceleration = Vector3.zero;
        Input.touches = new Touch[0];
        DATA.levelAutoDrive = false;
    }

    /// <summary>
    /// Keeps, in output order, the lines exactly equal to label plus one of values, so each screen
    /// contributes its matching labels in turn.
    /// </summary>
    static string[] Labels(string[] lines, params string[] values) => lines.Where(l => values.Any(v => l == "label " + v)).ToArray();

    [Fact]
    public void OptionsCycleSteeringModeBothWaysAndToggleSteeringPositionAndMusic() {
        // Steering goes tilt → virtual wheel → touch → tilt under btn_back 2, and the other way
        // under btn_next. btn_back 3 flips the side to left and btn_next 3 turns music off,
        // stopping the AudioSource; btn_back 4 turns music back on.
        var lines = Lines(new[] { "seed 2", "frames 7", "screen" }, "click btn_back 2", "frames 1", "screen", "click btn_back 2", "frames 1", "screen",
            "click btn_back 2", "frames 1", "screen", "click btn_next", "frames 1", "screen", "click btn_next", "frames 1", "screen",
            "click btn_back 3", "click btn_next 3", "frames 1", "screen", "show menu", "click btn_back 4", "frames 1", "screen", "show menu");
        Assert.Equal(new[] { "tilt", "virtual wheel", "touch", "tilt", "touch", "virtual wheel", "virtual wheel", "virtual wheel" },
            Labels(lines, "by tilt", "by touch", "virtual wheel").Select(l => l.Replace("label by ", "").Replace("label ", "")));
        Assert.Equal(new[] { "right", "right", "right", "right", "right", "right", "left", "left" }, Labels(lines, "right", "left").Select(l => l.Substring(6)));
        Assert.Equal(new[] { "on", "on", "on", "on", "on", "on", "off", "on" }, Labels(lines, "on", "off").Select(l => l.Substring(6)));
        Assert.Equal(new[] { "False", "True" }, lines.Where(l => l.StartsWith("  AudioSource")).Select(l => l.Split('=')[1].Split(' ')[0]));
    }

    [Fact]
    public void OptionsOutsideTheCyclesFallBackOrStay() {
        // Steering mode 7 shows and steps as virtual wheel: back gives touch and next gives tilt.
        // Side 5 shows left and stays left after two flips.
        Prefs("optSteerMode 7\noptSteerPos 5");
        var back = Lines(new[] { "seed 2", "frames 7", "screen", "click btn_back 2", "click btn_back 3", "click btn_next 2", "frames 1", "screen" });
        Assert.Equal(new[] { "label virtual wheel", "label left", "label by touch", "label left" }, Labels(back, "virtual wheel", "by touch", "left", "right"));
        Prefs("optSteerMode 7");
        Assert.Contains("label by tilt", Lines(new[] { "seed 2", "frames 7", "click btn_next", "frames 1", "screen" }));
    }

    /// <summary>A race's GENERAL with the player's car and its opponents, the first finishedAhead of them in.</summary>
    static gameplayControl General(int opponents, int finishedAhead) {
        var general = new GameObject("GENERAL");
        var control = general.AddComponent<gameplayControl>();
        control.menuSkin = new GUISkin();
        var statistics = general.AddComponent<IRDSStatistics>();
        statistics.playerCar = new GameObject("SC1").AddComponent<IRDSCarControllerAI>();
        statistics.playerCar.totalTime = 100;
        for (int i = 0; i < opponents; i++) {
            var ai = new GameObject("SC" + (i + 2)).AddComponent<IRDSCarControllerAI>();
            // Opponent i gets race position i + 1, and the first finishedAhead have ended with 90
            // s against the player's 100 s.
            ai.racePosition = i + 1;
            (ai.endRace, ai.totalTime) = (i < finishedAhead, 90);
        }
        control.statsScript = statistics;
        DATA.levelOpponents = opponents;
        return control;
    }

    [Theory]
    [InlineData(3, 1, false, 1, 5, 100)]
    [InlineData(9, 0, true, 10, 100, 1000)]
    public void PrizeIsFiftyOverPlaceTimesOpponentsPlusOneAndHalvedWithAutoDrive(int opponents, int finishedAhead, bool autoDrive, int difficulty, int laps, int prize) {
        // In the first row, one opponent ahead puts the player second of four cars: 50 / 2 × (3 +
        // 1) = 100. Cash starts at 7, so the prize must be added, not set. finish is an iterator,
        // and MoveNext runs it only to its first yield, so the payment comes before that.
        var control = General(opponents, finishedAhead);
        (DATA.levelAutoDrive, DATA.difficulty, DATA.levelLaps, DATA.cash) = (autoDrive, difficulty, laps, 7);
        control.finish().MoveNext();
        Assert.Equal(7 + prize, DATA.cash);
    }

    [Fact]
    public void RaceEndRunsFinishOnceWhenThePlayerIsIn() {
        // With one opponent and none finished, the player wins 50 / 1 × 2 = 100. It is paid only
        // after endRace, and the second Update must not pay again.
        var control = General(1, 0);
        (DATA.difficulty, DATA.levelLaps, DATA.cash) = (1, 5, 0);
        control.Start();
        control.Update();
        Assert.Equal(0, DATA.cash);
        control.statsScript.playerCar.endRace = true;
        control.Update();
        control.Update();
        Assert.Equal(100, DATA.cash);
    }

    [Fact]
    public void ConvertTimeGivesMinutesSecondsAndTenthsOrDashes() {
        var control = new GameObject("GENERAL").AddComponent<gameplayControl>();
        // 75.04 s is 1 minute 15.04 s, shown to tenths; seconds get two digits, and zero gives
        // dashes.
        Assert.Equal("1:15.0", control.convertTime(75.04f));
        Assert.Equal("0:05.3", control.convertTime(5.3f));
        Assert.Equal("--:--", control.convertTime(0));
    }

    static TouchDetect Driver(int steerMode) {
        // Mode numbers here are 1 for tilt, 2 for buttons and 3 for virtual wheel. The input and
        // drivetrain are wired by hand.
        DATA.optSteerMode = steerMode;
        DATA.optSteerPos = 1;
        var car = new GameObject("SC1");
        var driver = car.AddComponent<TouchDetect>();
        driver.carControl = car.AddComponent<IRDSCarControllInput>();
        driver.carDrivetrain = car.AddComponent<IRDSDrivetrain>();
        return driver;
    }

    static float Steps(TouchDetect driver, int steps) {
        for (int i = 0; i < steps; i++) driver.FixedUpdate();
        return driver.carControl.steerInput;
    }

    [Fact]
    public void ButtonSteeringRampsToJustPastOneAndReturnsToCentre() {
        // One step left gives -0.03, so buttons move 0.03 a step, and right held for 40 steps
        // stops at 1.02. Pressing left as well moves 0.05 a step, 1.02 to 0.52 in ten steps, and
        // the next ten stop at 0 instead of crossing.
        var driver = Driver(2);
        driver.pressLeft();
        Assert.Equal(-0.03f, Steps(driver, 1), 3);
        driver.releaseLeft();
        driver.pressRight();
        Assert.Equal(1.02f, Steps(driver, 40), 3);
        driver.pressLeft();
        Assert.Equal(0.52f, Steps(driver, 10), 3);
        Assert.Equal(0f, Steps(driver, 10));
    }

    [Fact]
    public void TiltSteersBeyondItsDeadZoneScaledAndClamped() {
        // Right is held, yet 0.1 gives 0, which is the dead zone. Beyond it steer is 1.5 × x, so
        // 0.15 → 0.225 either way, and 0.9 → 1.35 is clamped to 1.
        var driver = Driver(1);
        driver.pressRight();
        Input.acceleration = new Vector3(0.1f, 0, 0);
        Assert.Equal(0f, Steps(driver, 1));
        Input.acceleration = new Vector3(0.15f, 0, 0);
        Assert.Equal(0.225f, Steps(driver, 1), 3);
        Input.acceleration = new Vector3(-0.15f, 0, 0);
        Assert.Equal(-0.225f, Steps(driver, 1), 3);
        Input.acceleration = new Vector3(0.9f, 0, 0);
        Assert.Equal(1f, Steps(driver, 1));
    }

    [Fact]
    public void VirtualWheelFollowsOneFingerOnItsSideWithinItsLimitsAndReturns() {
        // The touch at x 100 does not steer; at x 1000, four steps give 32/30. steerInput is the
        // wheel angle over 30, and the wheel is drawn turned three times that (29.9 × 3 = 89.7).
        // Released, it returns 2.6 a step, 29.9 → 27.3, reaching 0 within 11 steps.
        var driver = Driver(3);
        driver.gui_wheel = new Texture { name = "gui_wheel" };
        Input.touches = new[] { new Touch { position = new Vector2(100, 100), deltaPosition = new Vector2(16, 0) } };
        Assert.Equal(0f, Steps(driver, 1));
        Input.touches[0].position = new Vector2(1000, 100);
        Assert.Equal(32 / 30f, Steps(driver, 4), 3);
        Assert.Equal(29.9f / 30, Steps(driver, 1), 3);
        GUI.shown.Clear();
        driver.OnGUI();
        Assert.Equal(new[] { "rotate 89.7", "label gui_wheel" }, GUI.shown);
        Input.touches = new Touch[0];
        Assert.Equal(27.3f / 30, Steps(driver, 1), 3);
        Assert.Equal(0f, Steps(driver, 11));
    }

    [Fact]
    public void AutomaticBoxReversesFromStandstillWithSwappedPedals() {
        // At speed 5, down brakes and asks for gear 2. Once stopped, a driver step, a gearbox step
        // and another driver step engage gear 0, where down throttles and up brakes.
        var driver = Driver(2);
        var box = driver.carDrivetrain;
        driver.carControl.speed = 5;
        driver.pressDown();
        driver.FixedUpdate();
        Assert.Equal((0f, 1f, 2), (driver.carControl.throttleInput, driver.carControl.brakeInput, box.gearWanted));
        driver.carControl.speed = 0;
        driver.FixedUpdate();
        box.FixedUpdate();
        driver.FixedUpdate();
        Assert.Equal((1f, 0f, 0), (driver.carControl.throttleInput, driver.carControl.brakeInput, box.GetGear()));
        driver.releaseDown();
        driver.pressUp();
        driver.FixedUpdate();
        Assert.Equal((0f, 1f, 2), (driver.carControl.throttleInput, driver.carControl.brakeInput, box.gearWanted));
    }

    static mixer Mixer(bool pilot) {
        // aiCoef 1, race position 3 and difficulty 2 feed the cornering factor checked below;
        // pilot decides the assists.
        var control = new GameObject("GENERAL").AddComponent<gameplayControl>();
        control.aiCoef = 1;
        var car = new GameObject("SC1");
        car.AddComponent<IRDSCarControllInput>().pilot = pilot;
        var mix = car.AddComponent<mixer>();
        mix.aiScript = car.AddComponent<IRDSCarControllerAI>();
        mix.aiScript.racePosition = 3;
        var wheels = Enumerable.Range(0, 4).Select(i => new GameObject("wheel").AddComponent<IRDSWheel>()).ToArray();
        (mix.tireFLScript, mix.tireFRScript, mix.tireRLScript, mix.tireRRScript) = (wheels[0], wheels[1], wheels[2], wheels[3]);
        DATA.difficulty = 2;
        return mix;
    }

    [Fact]
    public void MixerTunesCorneringByDifficultyAndPlaceUnlessAssisted() {
        // Piloted, the factor is 1.405 with front grip 1 and rear 1.3, and 1.5 with auto drive.
        // Unpiloted, there are no assists and grip is 2.
        var mix = Mixer(true);
        mix.Start();
        mix.adjust();
        Assert.Equal(1.405f, mix.aiScript.corneringSpeedFactor, 4);
        Assert.Equal(new[] { 1f, 1f, 1.3f, 1.3f }, new[] { mix.tireFLScript, mix.tireFRScript, mix.tireRLScript, mix.tireRRScript }.Select(w => w.grip));
        DATA.levelAutoDrive = true;
        mix.Start();
        mix.adjust();
        Assert.Equal(1.5f, mix.aiScript.corneringSpeedFactor);
        var player = Mixer(false);
        player.Start();
        Assert.False(player.assistsON);
        Assert.Equal(2f, player.tireRRScript.grip);
    }

    [Fact]
    public void ObliqueNearMakesTheTrackPlaneTheNearPlane() {
        // With the track's transform at the origin and unrotated, points on y = 0 must land on the
        // near plane, clip z / w = -1, after OnPreCull.
        var camera = new GameObject("camera");
        camera.transform.position = new Vector3(0, 2, 0);
        camera.transform.Rotate(20, 10, 0);
        var oblique = camera.AddComponent<ObliqueNear>();
        camera.AddComponent<Camera>();
        oblique.plane = new GameObject("track").transform;
        oblique.OnPreCull();
        foreach (var point in new[] { new Vector3(1, 0, 10), new Vector3(-3, 0, 25) }) {
            var inCamera = camera.GetComponent<Camera>().worldToCameraMatrix.MultiplyPoint(point);
            var clip = camera.GetComponent<Camera>().projectionMatrix * new Vector4(inCamera.x, inCamera.y, inCamera.z, 1);
            Assert.Equal(-1f, clip.z / clip.w, 3);
        }
    }
}
