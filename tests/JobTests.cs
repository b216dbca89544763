/*
 * Each test drives the game like a player: it starts it afresh with chosen saved values through
 * Play.Fresh, taps buttons by name and advances time with Scenes.Wait. It then checks the active
 * screen, the rendered screen text, objects found by tag, saved PlayerPrefs and the console lines
 * that the ad and music services write. Scenes.Screen shows buttons as <name>, texts in quotes and
 * images in parentheses, so most checks are substring or regex matches on that text. Console
 * output is captured with Play.Output before the action whose lines are asserted.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, through the scenes as example/ builds them.</summary>
public class JobTests
{
    /// <summary>
    /// Builds the expected localized text in whatever language is current, so the tests never
    /// hard-code a translation; with a value, the id's text is formatted with it.
    /// </summary>
    static string Say(int id, string value = null)
    {
        return value == null ? LanguageManager.Instance.GetValue(id) : LanguageManager.Instance.GetValueToFormat(id, value);
    }

    [Fact]
    public void Boot_LoadsGamePlayWithTheMusicAtTheSavedVolumeInChinese()
    {
        // Capture starts before the boot, because the loading lines and the music line are written
        // while Fresh runs.
        StringWriter output = Play.Output();
        Play.Fresh(() => PlayerPrefs.SetFloat(StaticKey.GameVolumeSlider, .5f));
        // The four loading-progress lines must appear in this order, each followed by a newline.
        Assert.Contains("0 %\n33 %\n66 %\n100 %\n", output.ToString());
        Assert.Contains("music: background at volume 0.5", output.ToString());
        Assert.Equal(LanguageType.Chinese, LanguageManager.Instance.CurLanguageType);
        Assert.Equal("GameMenuScreen", Scenes.ActiveScreen);
    }

    [Fact]
    public void Menu_OpensItsScreens_AndMenuRemovesTheBusWithAnAdOnceTheGuideIsClosed()
    {
        Play.Fresh(Play.GuideClosed);
        // Each triple is the menu button, the screen it opens, and the button that leads back;
        // Exit is left with No, because Yes would end the program.
        foreach (string[] visit in new[] { new[] { "Play", "GameLevelScreen", "Back" }, new[] { "Shop", "GameShopScreen", "Back" },
            new[] { "Settings", "GameSettingScreen", "Back" }, new[] { "Exit", "GameExitScreen", "No" } })
        {
            Play.Tap(visit[0]);
            Assert.Equal(visit[1], Scenes.ActiveScreen);
            Play.Tap(visit[2]);
            Assert.Equal("GameMenuScreen", Scenes.ActiveScreen);
        }
        // Only a pause screen reached during a level offers Menu, and that Menu tap should show
        // the interstitial and remove the bus.
        Play.Tap("Play", "01", "Pause");
        StringWriter output = Play.Output();
        Play.Tap("Menu");
        Assert.Contains("ad: interstitial main", output.ToString());
        Assert.Null(GameObject.FindWithTag("Bus"));
    }

    [Fact]
    public void LevelSelect_OpensTheFirstLevel_ThenEachCompletedOneOpensTheNextWithItsStar()
    {
        StringWriter output = Play.Output();
        Play.Fresh(Play.GuideClosed);
        Play.Tap("Play");
        // The banner call carries position 48 and the place "level", as the console line shows.
        Assert.Contains("ad: banner 48 level", output.ToString());
        Assert.Contains("<01>", Scenes.Screen());
        Assert.DoesNotContain("<02>", Scenes.Screen());
        Play.Complete("01");
        Play.Tap("Menu", "Play");
        string screen = Scenes.Screen();
        Assert.Contains("<02>", screen);
        Assert.DoesNotContain("<03>", screen);
        // Completing 01 with no driving time earns star3, and no image comes before the first
        // level button.
        Assert.Matches("^[^(]*<01> \"01\" \\(star3\\) <02>", screen);
    }

    /// <summary>
    /// With nothing else saved, level 01 shows exactly one star image chosen by its high score:
    /// 2000 gives star1, 2001 gives star2 and 4001 gives star3, so the boundaries lie just above
    /// 2000 and 4000.
    /// </summary>
    [Theory]
    [InlineData(2000, "star1")]
    [InlineData(2001, "star2")]
    [InlineData(4001, "star3")]
    public void LevelStar_IsTheThirdOfTheLevelTimeThatTheHighScoreReaches(int highScore, string star)
    {
        Play.Fresh(() =>
        {
            PlayerPrefs.SetInt(StaticKey.LevelCompleteByUser, 1);
            PlayerPrefs.SetInt(StaticKey.LevelHighScoer + "01", highScore);
        });
        Play.Tap("Play");
        Assert.Equal("(" + star + ")", Regex.Match(Scenes.Screen(), "\\(star.\\)").Value);
        Assert.Single(Regex.Matches(Scenes.Screen(), "\\(star"));
    }

    [Fact]
    public void PlayLevel_ShowsItsNumberAndTime_AndCountsDownWithTheBusHeld_ThenTheGuide()
    {
        GamePlay game = Play.Fresh();
        Play.Tap("Play", "01");
        GameObject bus = GameObject.FindWithTag("Bus");
        Transform level = game.AllLevels.transform.Find("01");
        Assert.Equal("GamePlayScreen", Scenes.ActiveScreen);
        Assert.Equal(Say(1000028, "01"), game.levelNoText.text);
        // Level 01 runs for one minute; the clock text ends with a space.
        Assert.Equal("01:00 ", game.timerText.text);
        Assert.Equal(level.Find("Vehicle Start Point").position, bus.transform.position);
        Assert.Equal(level.Find("Vehicle Parking Point").position, game.parkingPrefabs.transform.position);
        // After half a second the counter reads 3, then each further second shows 2, 1 and the
        // closing text, with the handbrake held at every step.
        Scenes.Wait(.5f);
        foreach (string shown in new[] { "3", "2", "1", Say(1000031) })
        {
            Assert.Equal(shown, game.GO_Counter.GetComponent<Text>().text);
            Assert.Equal(1, bus.GetComponent<RCC_CarControllerV3>().handbrakeInput);
            Scenes.Wait(1);
        }
        Assert.False(game.GO_Counter.activeSelf);
        Assert.True(game.GuidePlane.activeInHierarchy);
        // Once the counter is hidden, the guide shows and the camera follows the bus.
        Assert.Equal(bus.transform, game.rccCamera.GetComponent<RCC_Camera>().playerCar);
    }

    [Fact]
    public void Clock_RunsDown_ShowsTheAlertInTheLast20Seconds_AndTimeUpEndsTheGame()
    {
        GamePlay game = Play.Fresh();
        Play.Tap("Play", "01");
        // About 44.5 s in, the one-minute clock reads 00:19, inside the last 20 seconds, where the
        // alert repeats the seconds left.
        Scenes.Wait(4 + 40.5f);
        Assert.Equal("00:19 ", game.timerText.text);
        Assert.Equal("19 ", game.timeLeftAler.GetComponent<Text>().text);
        // Another 19 seconds run the clock out: the time-up text replaces the clock, the game-over
        // screen opens and the bus is removed.
        Scenes.Wait(19);
        Assert.Equal(Say(1000030), game.timerText.text);
        Assert.Equal("GameOverScreen", Scenes.ActiveScreen);
        Assert.Null(GameObject.FindWithTag("Bus"));
    }

    [Fact]
    public void Parking_StopsTheClock_ThenCompletesWithTheScoreHighScoreAndCoins()
    {
        GamePlay game = Play.Fresh();
        Play.Tap("Play", "01");
        // Parking 5 s in, about a second after the countdown, freezes the clock. The complete
        // screen follows about 4.5 s later.
        Scenes.Wait(5);
        Scenes.Park(true);
        string clock = game.timerText.text;
        Scenes.Wait(2);
        Assert.Equal(clock, game.timerText.text);
        Assert.True(game.parkingCounter.activeInHierarchy);
        Scenes.Wait(2.5f);
        Assert.Equal("GameCompleteScreen", Scenes.ActiveScreen);
        int score = int.Parse(game.levelScore.GetComponent<Text>().text);
        // The score lands between 5800 and 5950. On a first completion it is also the high score,
        // and a tenth of it is paid in coins, e.g. 5900 gives 590, which is also the saved
        // balance.
        Assert.InRange(score, 5800, 5950);
        Assert.Equal(score.ToString(), game.levelHighScore.GetComponent<Text>().text);
        Assert.Equal((score / 10).ToString(), game.bonusCurrency.GetComponent<Text>().text);
        Assert.Equal(score / 10, PlayerPrefs.GetInt(StaticKey.UserCurrency));
        Assert.Equal(1, PlayerPrefs.GetInt(StaticKey.LevelCompleteByUser));
    }

    [Fact]
    public void Restart_ReplaysTheSameLevel_AndASlowerParkKeepsTheHighScore()
    {
        GamePlay game = Play.Fresh();
        Play.Tap("Play");
        Play.Complete("01");
        string highScore = game.levelHighScore.GetComponent<Text>().text;
        Play.Tap("Restart");
        Assert.Equal(Say(1000028, "01"), game.levelNoText.text);
        // This replay parks 14 s in instead of at once, so it scores less and the earlier high
        // score must remain.
        Scenes.Wait(14);
        Scenes.Park(true);
        Scenes.Wait(4.5f);
        Assert.True(int.Parse(game.levelScore.GetComponent<Text>().text) < int.Parse(highScore));
        Assert.Equal(highScore, game.levelHighScore.GetComponent<Text>().text);
        // From the pause screen the bus in play is replaced, so the menu leaves none.
        Play.Tap("Restart", "Pause", "Restart", "Pause", "Menu");
        Assert.Null(GameObject.FindWithTag("Bus"));
    }

    [Fact]
    public void Navigation_PauseStopsTime_ResumeGoesOn_NextPlaysTheNextLevel_BackReturns()
    {
        GamePlay game = Play.Fresh();
        Play.Tap("Play");
        Play.Complete("01");
        Play.Tap("Next");
        Assert.Equal(Say(1000028, "02"), game.levelNoText.text);
        // Pausing must freeze the clock over 3 s, and after Resume the same 3 s must move it.
        Scenes.Wait(6);
        Play.Tap("Pause");
        string clock = game.timerText.text;
        Scenes.Wait(3);
        Assert.Equal(clock, game.timerText.text);
        Play.Tap("Resume");
        Scenes.Wait(3);
        Assert.NotEqual(clock, game.timerText.text);
        // Back from the shop opened through Play returns to the shop, not to the level screen.
        Play.Tap("Pause", "Menu", "Shop", "Play", "Back");
        Assert.Equal("GameShopScreen", Scenes.ActiveScreen);
        Play.Tap("Back");
        Assert.Equal("GameMenuScreen", Scenes.ActiveScreen);
    }

    [Fact]
    public void Next_OnTheLastLevel_ReplaysIt()
    {
        // A saved progress of 2 opens level 03. Next on it replays 03, with its two-minute clock.
        GamePlay game = Play.Fresh(() => PlayerPrefs.SetInt(StaticKey.LevelCompleteByUser, 2));
        Play.Tap("Play");
        Play.Complete("03");
        Play.Tap("Next");
        Assert.Equal(Say(1000028, "03"), game.levelNoText.text);
        Assert.Equal("02:00 ", game.timerText.text);
    }

    [Fact]
    public void Exit_NoReturnsToTheMenu_YesEndsTheProgram()
    {
        Play.Fresh();
        Play.Tap("Exit", "No");
        Assert.Equal("GameMenuScreen", Scenes.ActiveScreen);
        // Tapping Yes must raise Application.quitting. The handler is removed again so later tests
        // do not set this local.
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Play.Tap("Exit", "Yes");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void Settings_ApplyAtOnce_AndAreRestoredAtTheNextStart()
    {
        Play.Fresh(Play.GuideClosed);
        Play.Tap("Settings");
        // Each control reports whether it was found; the volume goes to half, both toggles flip
        // and the controller slider goes to its end.
        Assert.True(Scenes.Slide("Volume", .5f) && Scenes.Toggle("Music") && Scenes.Toggle("Sound") && Scenes.Slide("Controller", 1));
        // The first pass checks that the values apply at once. Play.Restart then resets these
        // statics to 1 and false, so the second pass passes only if the boot restores them from
        // saved values.
        for (int start = 0; start < 2; start++)
        {
            Assert.Equal(.5f, SoundManager.globalVolume);
            Assert.Equal(0, SoundManager.globalMusicVolume);
            Assert.Equal(0, SoundManager.globalSoundsVolume);
            Assert.True(RCC_Settings.instance.useSteeringWheelForSteering);
            Play.Restart();
        }
    }

    [Fact]
    public void Shop_BrowsesThePaints_BuysWithEnoughCoinsOnly_AndPlaySelectsThePaint()
    {
        // With 400 coins, paint 1 costs 300 and leaves 100. Paint 2 costs 600, so its Buy fails
        // and it stays unowned with Buy still shown.
        GamePlay game = Play.Fresh(() => PlayerPrefs.SetInt(StaticKey.UserCurrency, 400));
        Play.Tap("Shop");
        Assert.Matches("\"" + Say(1000024, "400") + "\" \\(bus0\\) <Next> <Play>", Scenes.Screen());
        Play.Tap("Next");
        Assert.Matches("\\(bus1\\) <Previous> <Next> \"" + Say(1000025, "300") + "\" <Buy>", Scenes.Screen());
        Assert.DoesNotContain("<Play>", Scenes.Screen());
        Play.Tap("Buy");
        Assert.Matches("\"" + Say(1000024, "100") + "\" \\(bus1\\) <Previous> <Next> <Play>", Scenes.Screen());
        Play.Tap("Next", "Buy");
        Assert.Matches("\"" + Say(1000024, "100") + "\" \\(bus2\\) <Previous> \"" + Say(1000025, "600") + "\" <Buy>", Scenes.Screen());
        // Back on the owned paint 1, Play saves it as the chosen body and sets its texture on the
        // vehicle material.
        Play.Tap("Previous", "Play");
        Assert.Equal("GameLevelScreen", Scenes.ActiveScreen);
        Assert.Equal(1, PlayerPrefs.GetInt(StaticKey.BusBodyNumber));
        Assert.Same(game.BusBodyTexture[1], game.VehicleBodyMaterial.mainTexture);
    }

    [Fact]
    public void Language_FlipsTheSettingsTextsAndTheLogoAtOnce_AndTheShopsWhenItOpens()
    {
        Play.Fresh();
        Play.Tap("Settings");
        // The settings title starts in the default language and switches at once on the Language
        // tap; the logo follows on the menu.
        Assert.Contains("\"设置\"", Scenes.Screen());
        Play.Tap("Language");
        Assert.Contains("\"Settings\"", Scenes.Screen());
        Play.Tap("Back");
        Assert.Contains("(logo_en)", Scenes.Screen());
        Play.Tap("Shop");
        // The shop opened after the switch shows its button labels in English.
        Assert.Contains("<Play> \"Play\" <Back> \"Back\"", Scenes.Screen());
        Play.Tap("Back", "Settings", "Language", "Back");
        Assert.Contains("(logo_cn)", Scenes.Screen());
    }

    [Fact]
    public void DailyReward_OpensOnTheFirstShopVisitOfADayOnceTheGuideIsClosed_AndOnDayItem()
    {
        // Without the closed-guide flag, the first shop visit shows no reward.
        Play.Fresh();
        Play.Tap("Shop");
        Assert.DoesNotContain("(reward)", Scenes.Screen());
        Play.Fresh(Play.GuideClosed);
        Play.Tap("Shop");
        Assert.Contains("(reward)", Scenes.Screen());
        // Restart keeps the saved values, so a second visit on the same day shows no reward until
        // DayItem is tapped.
        Play.Restart();
        Play.Tap("Shop");
        Assert.DoesNotContain("(reward)", Scenes.Screen());
        Play.Tap("DayItem");
        Assert.Contains("(reward)", Scenes.Screen());
    }

    [Fact]
    public void Guide_ShowsUntilClosed_AndCloseGuideIsSavedAtOnce()
    {
        GamePlay game = Play.Fresh();
        Play.Tap("Play");
        Assert.Contains("(guide)", Scenes.Screen());
        Play.Tap("01");
        // 4.5 s lets the countdown finish so the guide is showing before CloseGuide.
        Scenes.Wait(4.5f);
        Play.Tap("CloseGuide");
        Assert.False(game.GuidePlane.activeSelf);
        // The flag is checked in the saved file itself, not only in memory, which proves it was
        // written when tapped.
        Assert.Contains("Guide\ti\t1", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")));
        Play.Tap("Pause", "Menu", "Play");
        Assert.DoesNotContain("(guide)", Scenes.Screen());
    }

    [Fact]
    public void DeleteProgress_RemovesProgressCoinsPaintsAndSettings()
    {
        Play.Fresh(() =>
        {
            PlayerPrefs.SetInt(StaticKey.LevelCompleteByUser, 1);
            PlayerPrefs.SetInt(StaticKey.UserCurrency, 400);
            PlayerPrefs.SetInt(StaticKey.BusOwnByUser + 1, 1);
        });
        Play.Tap("Settings");
        // The volume is changed so that deleting progress is also seen to reset settings.
        Scenes.Slide("Volume", .5f);
        Play.Tap("DeleteProgress");
        Assert.Equal(0, PlayerPrefs.GetInt(StaticKey.LevelCompleteByUser));
        Assert.Equal(0, PlayerPrefs.GetInt(StaticKey.UserCurrency));
        Assert.Equal(0, PlayerPrefs.GetInt(StaticKey.BusOwnByUser + 1));
        // Reading with a default of 1 gives 1 whether the volume key was removed or set back to 1;
        // either way the saved half volume is gone.
        Assert.Equal(1, PlayerPrefs.GetFloat(StaticKey.GameVolumeSlider, 1));
    }
}
