/*
 * Plays the game end to end: each test feeds a command script to Play or Lines, which run the
 * example host in the test's own folder, then checks printed lines, menu screens cut out by
 * Screens, or the PlayerPrefs file read through Prefs. Prefs written before a run seed saved
 * values such as cash; Prefs read afterwards show what the game saved.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, played on the example host in a folder of its own.</summary>
public class JobTests : Host {
    [Fact]
    public void BootStartsTheAdSdksAndLoadsTheMenuAfterATenthOfASecond() {
        // After five frames the loader's position line must come before the main menu scene, and
        // both ad SDKs must already have started.
        var lines = Lines(new[] { "frames 5", "show loader", "frames 1" });
        Assert.Equal("scene gameload", lines[0]);
        Assert.Contains("Vungle.init", lines);
        Assert.Contains("AppLovin.InitializeSdk", lines);
        Assert.True(Array.FindIndex(lines, l => l.StartsWith("loader position")) < Array.IndexOf(lines, "scene mainMenu"));
    }

    [Fact]
    public void MainMenuOpensOptionsFirstThenOffersRaceGarageOptionsAndExitQuits() {
        // screens[0] is the first start's Options screen and screens[1] the menu after btn_back.
        // The window is the 1280x720 screen inset by an eighth a side: 160 = 1280/8 and 90 =
        // 720/8, with three quarters of each size.
        var screens = Screens(Lines(new[] { "seed 2", "frames 7", "screen", "click btn_back", "frames 1", "screen", "click btn_exit" }, "show menu"));
        Assert.Contains("label Options", screens[0]);
        Assert.Contains("window 0 (x:160, y:90, width:960, height:540)", screens[0]);
        Assert.Contains("button btn_race\nbutton btn_garage\nbutton btn_options", screens[1]);
        Assert.Equal(2, screens.Length);
    }

    [Fact]
    public void OptionsAreSavedAndReadBackAtTheNextStart() {
        // Both runs share the folder, so the second start reads what the first saved: virtual
        // wheel, left and music off, which also stops the menu's AudioSource. Of the 30 typed
        // characters, only the first 25 come back.
        var first = Lines(new[] { "seed 2", "frames 7" }, "type Abcdefghijklmnopqrstuvwxyz0123", "click btn_back 2", "click btn_next 2",
            "click btn_next 3", "show menu", "click btn_back");
        Assert.Contains("  AudioSource isPlaying=False enabled=True", first);
        var second = Lines(new[] { "seed 2", "frames 7", "screen", "show menu" });
        Assert.Contains("field Abcdefghijklmnopqrstuvwxy", second);
        Assert.Contains("label virtual wheel", second);
        Assert.Contains("label left", second);
        Assert.Contains("label off", second);
        Assert.Contains("  AudioSource isPlaying=False enabled=True", second);
    }

    [Fact]
    public void GarageBrowsesWithWrapUnlocksForCashAndSelectsTheCar() {
        Prefs("cash 2500");
        // With 2500 cash, stepping back from car 1 wraps to the last car at 9000. Two steps
        // forward wrap to car 2, whose unlock leaves 1500, so car 3 at 2000 is unaffordable. Once
        // SC2 is selected it gets no driver, and leaving the garage after browsing still shows it.
        var lines = Lines(Menu, "click btn_garage", "show camGarage", "click btn_back 2", "frames 1", "screen", "click btn_next", "click btn_next",
            "click unlock this car", "frames 1", "screen", "click btn_next", "frames 1", "screen", "click btn_back 2", "click select this car", "show levelVariables",
            "click btn_garage", "click btn_next", "click btn_back", "show menu");
        var screens = Screens(lines);
        Assert.Contains("  Camera projectionMatrix=", lines.First(l => l.StartsWith("  Camera")));
        Assert.Contains(" enabled=True", lines.First(l => l.StartsWith("  Camera")));
        Assert.Contains("label unlock price: 9000$", screens[0]);
        Assert.Contains("button not enough money", screens[0]);
        Assert.Contains("label 1500$", screens[1]);
        Assert.Contains("button select this car", screens[1]);
        Assert.Contains("label unlock price: 2000$\nbutton btn_back\nbutton not enough money", screens[2]);
        Assert.Contains("cash 1500", Prefs());
        Assert.Contains("carOwnage 1,1,0,0,0,0,0,0,0,0", Prefs());
        var grid = lines.First(l => l.StartsWith("  IRDSLevelLoadVariables"));
        Assert.Contains("selectedCar=SC2 ", grid);
        Assert.DoesNotContain("SC2 D. Junior", grid);
        Assert.Contains("SC1 D. Ironhead", grid);
        Assert.Contains("currCar=menuCar2(Clone)", lines.Last(l => l.StartsWith("  mainMenu")));
    }

    [Fact]
    public void TracksAreClampedAndUnlockedForCash() {
        Prefs("cash 3200");
        // Tracks clamp instead of wrapping: back on track 1 stays there, and six steps forward
        // stop at track 6 for 3000. That leaves 3200 - 3000 = 200, too little for track 5 at 2500.
        var screens = Screens(Lines(Menu, "click btn_race", "click btn_back 2", "frames 1", "screen", "click btn_next", "click btn_next", "click btn_next",
            "click btn_next", "click btn_next", "click btn_next", "frames 1", "screen", "click UNLOCK THIS TRACK", "click btn_back 2", "frames 1", "screen",
            "click btn_next", "click SELECT THIS TRACK", "frames 1", "screen"));
        Assert.Contains("label 1/2 mile Oval\nlabel trackPic1\nlabel    \nbutton btn_back\nbutton SELECT THIS TRACK", screens[0]);
        Assert.Contains("label 1/4 mile D Oval Night\nlabel trackPic6\nlabel unlock price: 3000$\nbutton btn_back\nbutton UNLOCK THIS TRACK", screens[1]);
        Assert.Contains("label 200$", screens[2]);
        Assert.Contains("label unlock price: 2500$\nbutton btn_back\nbutton Not enough money", screens[2]);
        Assert.Contains("label race options", screens[3]);
        Assert.Contains("cash 200", Prefs());
        Assert.Contains("trackOwnage 1,0,0,0,0,1", Prefs());
    }

    [Fact]
    public void RaceOptionsAreClampedAndHandedToTheRace() {
        // The options screen must show 6 laps, difficulty 3, 8 opponents and auto drive ON. The
        // loader's variables must carry them, with auto drive setting autoBrake, autoThrottle and
        // the player's pilot.
        var lines = Lines(Menu, "click btn_race", "click SELECT THIS TRACK", "click btn_back 2", "click btn_next", "click btn_next 2",
            "click btn_next 2", "click btn_next 3", "click btn_back 4", "click btn_next 4", "frames 1", "screen", "click Start", "show levelVariables",
            "frames 10", "show SC1");
        Assert.Contains("label Laps\nbutton btn_back\nlabel 6\nbutton btn_next\nlabel Difficulty\nbutton btn_back\nlabel 3\nbutton btn_next\n" +
            "label Opponents\nbutton btn_back\nlabel 8\nbutton btn_next\nlabel Auto Drive\nbutton btn_back\nlabel ON", string.Join("\n", lines));
        Assert.StartsWith("  IRDSLevelLoadVariables numberOfAiCars=8 laps=6 autoBrake=True autoThrottle=True", lines.First(l => l.StartsWith("  IRDSLevelLoadVariables")));
        Assert.True(Array.IndexOf(lines, "scene levelload") < Array.IndexOf(lines, "scene rt1"));
        Assert.Contains("  IRDSCarControllInput pilot=True", lines.First(l => l.StartsWith("  IRDSCarControllInput")));
    }

    [Fact]
    public void GridGivesEveryOtherCarItsDriverShuffledAndTheRaceThatManyOpponents() {
        // Sorting the grid by the number after SC (SC10 after SC9) must give SC2 to SC10, each
        // with names[n - 1]. The printed order must differ, which shows the shuffle; SC1 is the
        // player's. After six opponent decreases the results list places up to 4 only.
        var lines = Lines(Menu, "show levelVariables", "click btn_race", "click SELECT THIS TRACK", "click btn_back 4", "click btn_back 4",
            "click btn_back 4", "click btn_back 4", "click btn_back 4", "click btn_back 4", "click Start", "frames 10", "finish SC1 60", "frames 1", "screen");
        var grid = Regex.Match(lines.First(l => l.StartsWith("  IRDSLevelLoadVariables")), @"carsDrivers=\[(.*)\]").Groups[1].Value.Split(", ");
        var names = new[] { "D. Ironhead", "D. Junior", "J. Kid", "B. Texas", "R. King", "M. Kenny", "T. Smoke", "H. Rodriguez", "M. Robinson", "R. Bobby" };
        Assert.Equal(Enumerable.Range(2, 9).Select(n => "SC" + n + " " + names[n - 1]), grid.OrderBy(s => int.Parse(s.Split(' ')[0].Substring(2))));
        Assert.NotEqual(grid.OrderBy(s => int.Parse(s.Split(' ')[0].Substring(2))), grid);
        Assert.Contains("label 4.", lines);
        Assert.DoesNotContain("label 5.", lines);
    }

    [Fact]
    public void LevelLoaderBringsTimeBackAfterQuittingAPausedRace() {
        // After quitting a paused race, the menu scene must follow the last loader scene within
        // ten frames.
        var lines = Lines(Race, "key Escape", "click Quit", "frames 10");
        Assert.True(Array.LastIndexOf(lines, "scene levelload") < Array.LastIndexOf(lines, "scene mainMenu"));
    }

    [Fact]
    public void PauseStopsTimeUntilGoOrThePauseButton() {
        // corneringSpeedFactor reads 0 while paused and 1.48 after GO. The pause window is a
        // centred third of 1280x720, so 426 and 240. GAME PAUSED appears once, so btn_pause closes
        // the pause that Escape opened.
        var lines = Lines(Race, "click btn_pause", "frames 300", "screen", "show SC1", "click GO", "frames 300", "show SC1",
            "key Escape", "click btn_pause", "frames 1", "screen");
        var player = lines.Where(l => l.StartsWith("  IRDSCarControllerAI")).ToArray();
        Assert.Contains("label GAME PAUSED", lines);
        Assert.Contains("window 1 (x:426, y:240, width:426, height:240)", lines);
        Assert.Contains("corneringSpeedFactor=0 ", player[0]);
        Assert.Contains("corneringSpeedFactor=1.48 ", player[1]);
        Assert.Equal(1, lines.Count(l => l == "label GAME PAUSED"));
    }

    [Fact]
    public void RaceEndListsTheResultsPaysThePrizeAndReturnsToTheMenu() {
        // SC2's 75.04 s prints as 1:15.0. The player is second of ten cars and is paid 50 / 2 × (9
        // + 1) = 250; cars that have not finished show --:--.
        var lines = Lines(Race, "finish SC2 75.04", "seed 4", "finish SC1 80.5", "frames 1", "screen", "finish SC3 90", "frames 100", "screen",
            "click btn_ok", "frames 10");
        var results = string.Join("\n", lines);
        Assert.Contains("label 1.\nlabel D. Junior\nlabel 1:15.0\nlabel 2.\nlabel Player\nlabel 1:20.5\nlabel 3.", results);
        Assert.Contains("label 3.\nlabel J. Kid\nlabel 1:30.0", results);
        Assert.Contains("label --:--\nlabel You won: 250$", results);
        Assert.Contains("cash 250", Prefs());
        Assert.Contains("AppLovin.ShowInterstitial", lines);
        Assert.Equal("scene mainMenu", lines.Last(l => l.StartsWith("scene")));
    }

    [Fact]
    public void DrivingButtonsAndTiltReachTheCar() {
        // A 0.4 tilt under the default tilt steering gives 0.4 × 1.5 = 0.6, the scale the tilt
        // rule test shows with 0.15 → 0.225.
        var lines = Lines(Race, "send hud pressUp", "frames 1", "show SC1", "send hud releaseUp", "tilt 0.4 0", "frames 1", "show SC1");
        var input = lines.Where(l => l.StartsWith("  IRDSCarControllInput")).ToArray();
        Assert.Contains("throttleInput=1 brakeInput=0 steerInput=0 ", input[0]);
        Assert.Contains("throttleInput=0 brakeInput=0 steerInput=0.6 ", input[1]);
    }

    [Fact]
    public void CarSetUpFollowsPilotTrackAndFlag() {
        // Without auto drive SC1 is not piloted, so its wheels get grip 2 as in the mixer test,
        // while an opponent's rear wheel gets 1.3. Both brake torques must occur. Track 1 gives
        // dayMtl and rt2 gives nightMtl.
        var lines = Lines(Race, "show SC1/wheelFL", "show SC2/wheelRL", "show SC1/body", "show music", "send SC1 greenFlag", "show SC1", "load mainMenu",
            "frames 1", "load rt2", "frames 1", "show SC1/body");
        Assert.Contains("  IRDSWheel grip=2 enabled=True", lines);
        Assert.Contains("  WheelCollider brakeTorque=0.1 size=(0.00, 0.00, 0.00)", lines);
        Assert.Contains("  IRDSWheel grip=1.3 enabled=True", lines);
        Assert.Contains("  WheelCollider brakeTorque=0.4 size=(0.00, 0.00, 0.00)", lines);
        Assert.Contains("  Renderer material=dayMtl", lines);
        Assert.Contains("  Renderer material=nightMtl", lines);
        Assert.Contains("  AudioSource isPlaying=True enabled=True", lines);
        Assert.Contains("GREEN GREEN GREEN", lines);
        Assert.Contains("speedRestriction=0, 43, False, 5000 ", lines.First(l => l.StartsWith("  IRDSCarControllerAI")));
    }

    [Fact]
    public void ScreenLayoutIsSizedFromTheScreenAndTurnsAndCounts() {
        // The loading picture is 426 by 142, a third of 1280 and a third of that again; the hud
        // texture is 72 high, a tenth of 720. The pedestal's rotation y part 0.174 is sin 10°, so
        // it has turned about 20° around y.
        var lines = Lines(new[] { "frames 1", "show background", "show loading" }.Concat(Race).ToArray(), "frames 25", "show hud", "load mainMenu",
            "frames 50", "show pedestal", "show menuCar1(Clone)");
        Assert.Contains("  GUITexture pixelInset=(x:0, y:0, width:1280, height:720) enabled=True", lines);
        Assert.Contains("  GUITexture pixelInset=(x:0, y:0, width:426, height:142) enabled=True", lines);
        Assert.Contains("hud position (0.00, 0.93, 0.00) rotation (0.000, 0.000, 0.000, 1.000)", lines);
        Assert.Contains("  GUITexture pixelInset=(x:0, y:0, width:1280, height:72) enabled=True", lines);
        Assert.Contains("  GUIText text=50.00 enabled=True", lines);
        Assert.Contains("pedestal position (0.00, 0.00, 0.00) rotation (0.000, 0.174, 0.000, 0.985)", lines);
        Assert.Contains("menuCar1(Clone) position (0.00, 0.00, 0.00) rotation (0.000, 0.170, 0.000, 0.985)", lines);
    }

    [Fact]
    public void ChaseCameraFollowsThePlayerWithAnObliqueProjection() {
        // The rejected matrix is the Camera's default perspective for 1280x720: cot 30° = 1.732
        // and 1.732 / (16/9) = 0.974, while near 0.3 and far 1000 give -1.001 and -0.6. The
        // oblique projection must have replaced it.
        var lines = Lines(Race, "show camera");
        Assert.Contains("camera position (0.00, 0.50, -60.00) rotation (0.000, 0.000, 0.000, 1.000)", lines);
        var projection = Regex.Match(lines.First(l => l.StartsWith("  Camera")), "projectionMatrix=([^=]*) enabled").Groups[1].Value;
        Assert.NotEqual("0.974 0 0 0 0 1.732 0 0 0 0 -1.001 -1 0 0 -0.6 0", projection);
    }

    [Fact]
    public void RollingBallIsPushedByTiltAndRollsAsFarAsItMoved() {
        // numbers holds position x, y, z, then rotation x, y, z, w, so 2 × asin(-numbers[5]) is
        // the roll in degrees. A ball of radius 0.5 that rolls a distance d turns d / π × 360
        // degrees; d = 1 gives about 114.6°.
        var lines = Play("load ball", "tilt 0 -1", "frames 20", "show ball").Split('\n');
        var numbers = Regex.Matches(lines.First(l => l.StartsWith("ball position")), @"-?\d+\.\d+").Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
        Assert.True(numbers[0] > 0.5);
        double rolled = 2 * Math.Asin(-numbers[5]) * 180 / Math.PI;
        Assert.Equal(numbers[0] / Math.PI * 360, rolled, 1.0);
    }

    [Fact]
    public void RaceVariablesLiveThroughMenuAndLoaderAndGoInTheRace() {
        // The split output ends with an empty element after the last newline, so lines[^2] answers
        // the third show, made when levelVariables no longer exists in the race.
        var lines = Lines(Menu, "show levelVariables", "click btn_race", "click SELECT THIS TRACK", "click Start", "show levelVariables",
            "frames 10", "show levelVariables");
        Assert.Equal(2, lines.Count(l => l.StartsWith("levelVariables position")));
        Assert.Equal("bad command: no object levelVariables", lines[^2]);
    }

    [Fact]
    public void MenuAdsShowBannerInterstitialOrVideoByTheDraw() {
        // seed 300 draws the banner; sending banner logs one OpenURL and saves adDisplayed 1. With
        // adDisplayed 2, seed 4 draws the interstitial and seed 300 the video ad.
        var banner = Play("seed 300", "frames 7", "screen", "send menu banner", "frames 1", "screen");
        Assert.StartsWith("OpenURL market://", banner.Split('\n').Single(l => l.StartsWith("OpenURL")));
        Assert.Single(Screens(banner.Split('\n')));
        Assert.Contains("adDisplayed 1", Prefs());
        Prefs("adDisplayed 2");
        Assert.Contains("AppLovin.ShowInterstitial", Play("seed 4", "frames 7"));
        Assert.Contains("Vungle.playAdWithOptions", Play("seed 300", "frames 7"));
    }
}
