/*
 * Drives the game end to end through Game.Step, feeding it one tap or typed line at a time and
 * checking the text each step prints, while one static server listener serves the whole class.
 * Start builds a new Game over the test's directory and steps it with an empty line, which stands
 * for launching the app. Tap joins the outputs of several steps, and Screen keeps only the text
 * from the last screen dump. DaysAgo moves a saved date back through TimeManager.SaveDate, so the
 * next Start behaves as if that many days had passed. Parallel runs are turned off because tests
 * share the static GameServer, its Notice and the static Engine state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the scene that example/ builds and taps through it, with a save of its own.
public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets a fresh temporary directory;
    /// nothing here deletes it.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory().FullName;
    private Game game;

    /// <summary>
    /// Runs once before the class is first used, so a single listener on port 8080 serves every
    /// test; only the server-down test stops it, and it starts a new one in its finally.
    /// </summary>
    static GameTests()
    {
        GameServer.Start();
    }

    /// <summary>
    /// A new Game over the same directory stands for relaunching: it picks up whatever earlier
    /// steps saved there.
    /// </summary>
    private string Start()
    {
        this.game = new Game(this.dir);
        return this.game.Step(string.Empty);
    }

    /// <summary>
    /// Steps run in order and their outputs are concatenated, so an assertion can match text
    /// printed by any of them.
    /// </summary>
    private string Tap(params string[] lines)
    {
        return string.Concat(lines.Select(this.game.Step));
    }

    /// <summary>
    /// Needs at least one screen marker in the output; with none, LastIndexOf gives -1 and
    /// Substring throws.
    /// </summary>
    private static string Screen(string output)
    {
        return output.Substring(output.LastIndexOf("== screen =="));
    }

    // 初回起動からタイプ選択と二つのダイアログを終えた状態
    private void NewGame()
    {
        this.Start();
        this.Tap("type1", "ok", "ok");
    }

    /// <summary>
    /// For example, moving the first-save date 3.1 days back makes the next Start expect day 4.
    /// </summary>
    private void DaysAgo(string key, double days)
    {
        TimeManager.SaveDate(key, DateTime.Now.AddDays(-days));
    }

    [Fact]
    public void FirstStartAsksTheTypeThenShowsTheOpeningDialogs()
    {
        // A new save expects type selection first; after type1 and two dialogs, the test expects
        // day 1, 88% fullness and the clean-water colour.
        Assert.Contains("[type1: 紅色的魚]", this.Start());
        Assert.Contains("Dialog: 養成屬於你自己的小魚吧!", this.Tap("type1"));
        Assert.Contains("Dialog: 趕快給它餵食吧！", this.Tap("ok"));
        var screen = Screen(this.Tap("ok"));
        Assert.Contains("第1天 | 飽食度：88%", screen);
        Assert.Contains("water colour #99D9FF", screen);
        Assert.DoesNotContain("Dialog", screen);
        Assert.Equal(1, new Player().GetPlayerType());
    }

    [Fact]
    public void LaterStartGrowsTheFishAndShowsTheDayDialogThenTheNotice()
    {
        this.NewGame();
        this.DaysAgo("FIRST_SAVE_DATE_SAVE_KEY", 3.1);
        // Notice is static and shared by every test, so the finally puts back the empty notice
        // even when an assertion fails.
        GameServer.Notice = new { title = "公告", text = "新魚缸" };
        try
        {
            var output = this.Start();
            Assert.Contains("[analytics] /Boot/Day4", output);
            Assert.Contains("size 1.30", output);
            Assert.Contains("Dialog: 小魚長大了！ | 今天是第4天。", output);
            Assert.Contains("Dialog: 公告 | 新魚缸", this.Tap("ok"));
            Assert.DoesNotContain("Dialog", Screen(this.Tap("ok")));
            // A second launch on the same day must not repeat the growth dialog.
            Assert.DoesNotContain("長大了", this.Start());
        }
        finally
        {
            GameServer.Notice = new { };
        }
    }

    /// <summary>
    /// Eight days without food or fourteen without a water change each end the game; the extra .1
    /// keeps the date past that count.
    /// </summary>
    [Theory]
    [InlineData("FOOD_DATE_SAVE_KEY", 8.1)]
    [InlineData("WATER_CHANGE_DATE_SAVE_KEY", 14.1)]
    public void RunningOutKillsTheFishAndOkStartsANewGame(string key, double days)
    {
        this.NewGame();
        // The fish is renamed first so the death dialog can be checked for the name, and the new
        // game afterwards for the default name.
        this.Tap("menu", "name", "type 阿金", "ok");
        this.DaysAgo(key, days);
        var screen = Screen(this.Start());
        Assert.DoesNotContain("Canvas", screen);
        Assert.DoesNotContain("Fish", screen);
        Assert.Contains("Dialog: 阿金死掉了…。 / 重新再育一隻小魚吧！", screen);
        Assert.Contains("[type1: 紅色的魚]", this.Tap("ok"));
        Assert.Equal("小魚", new Player().GetPlayerName());
    }

    [Fact]
    public void FeedingFillsTheFishAndSendsNoAnalytics()
    {
        this.NewGame();
        var output = this.Tap("food");
        Assert.Contains("飽食度：100%", output);
        // Feeding sends no analytics page, unlike water, pool and other_apps.
        Assert.DoesNotContain("/Button/food", output);
    }

    [Fact]
    public void ChangingWaterCleansItThenShowsAnAd()
    {
        this.NewGame();
        // 3.5 days without a water change should give a darker colour than #99D9FF, which returns
        // after the change.
        this.DaysAgo("WATER_CHANGE_DATE_SAVE_KEY", 3.5);
        Assert.Contains("water colour #8CB9C6", this.Start());
        var output = this.Tap("water");
        Assert.Contains("[analytics] /Button/water", output);
        Assert.Contains("water colour #99D9FF", output);
        Assert.Contains("Dialog: 水乾淨了！", output);
        // The ad is expected only once the dialog has been closed.
        Assert.Contains("[ad] interstitial shown", this.Tap("ok"));
    }

    [Fact]
    public void FromDaySevenTheReviewDialogMayOpenTheStoreOnce()
    {
        this.NewGame();
        // 5.5 days back makes this launch day 6, where no review dialog may appear; 7 days back
        // below makes it day 8.
        this.DaysAgo("FIRST_SAVE_DATE_SAVE_KEY", 5.5);
        this.Start();
        Assert.DoesNotContain("Dialog: 喜歡", this.Tap("ok", "water", "ok"));
        this.DaysAgo("FIRST_SAVE_DATE_SAVE_KEY", 7);
        this.Start();
        // Takes the first seed below 100 for which a System.Random built on it first gives 0 from
        // Next(0, 2), and seeds UnityEngine.Random with it before the taps that may raise the
        // review dialog.
        UnityEngine.Random.InitState(Enumerable.Range(0, 100).First(seed => new System.Random(seed).Next(0, 2) == 0));
        var output = this.Tap("ok", "water", "ok");
        Assert.Contains("Dialog: 喜歡這個遊戲嗎？", output);
        // When the review dialog shows, the same taps must not show an ad.
        Assert.DoesNotContain("[ad]", output);
        Assert.Contains("[open url] https://example.com/app/android", this.Tap("yes"));
        // After yes, a later water change must not ask again.
        Assert.DoesNotContain("喜歡", this.Tap("water", "ok"));
    }

    [Fact]
    public void PictureHidesButtonsAndSharesWithTheFishName()
    {
        this.NewGame();
        var output = this.Tap("picture");
        // The screenshot is written into the test's own directory, and the share stub prints its
        // path after the text.
        Assert.Contains("[share] 我的小魚長大了！ https://example.com/app | " + Path.Combine(this.dir, "screenshot.png"), output);
        Assert.True(File.Exists(Path.Combine(this.dir, "screenshot.png")));
        Assert.Contains("[picture]", Screen(output));
    }

    [Fact]
    public void BiggerTankMakesTheFishLookSmallerOnlyOnYes()
    {
        this.NewGame();
        Assert.Contains("Dialog: 要不要換成大魚缸？", this.Tap("pool"));
        Assert.Contains("size 1.00", this.Tap("no"));
        // Yes on the bigger tank takes the size from 1.00 to 0.67, about two thirds, while no
        // leaves it at 1.00.
        Assert.Contains("size 0.67", this.Tap("pool", "yes"));
        Assert.Contains("[analytics] /Button/pool", this.Tap("pool"));
    }

    [Fact]
    public void ResetWipesTheSaveOnYes()
    {
        this.NewGame();
        // No on reset must keep the save, checked by the type still reading 1; yes returns to type
        // selection with fullness back at 88% despite the feeding.
        this.Tap("food", "menu", "reset", "no");
        Assert.Equal(1, new Player().GetPlayerType());
        var output = this.Tap("reset", "yes");
        Assert.Contains("[type1: 紅色的魚]", output);
        Assert.Contains("飽食度：88%", output);
    }

    [Fact]
    public void RenameIsKeptOnOkAndUsedInTheShareText()
    {
        this.NewGame();
        // The typed name only shows in the field; cancel closes it without keeping it, so the
        // share text still uses the default name.
        Assert.Contains("<input: 阿金>", this.Tap("menu", "name", "type 阿金"));
        Assert.DoesNotContain("<input", Screen(this.Tap("cancel")));
        Assert.Contains("[share] 我的小魚", this.Tap("picture"));
        this.Tap("menu", "name", "type 阿金", "ok");
        Assert.Contains("[share] 我的阿金長大了！", this.Tap("picture"));
    }

    [Fact]
    public void WatchModeHidesTextsAndButtonsUntilItEnds()
    {
        this.NewGame();
        var screen = Screen(this.Tap("watch"));
        // Watch mode leaves only the end button on the canvas and hides the day text.
        Assert.Contains("Canvas: [watch_end]", screen);
        Assert.DoesNotContain("第1天", screen);
        var output = this.Tap("watch_end");
        Assert.Contains("[ad] interstitial shown", output);
        Assert.Contains("第1天", output);
        Assert.DoesNotContain("watch_end", Screen(output));
    }

    [Fact]
    public void MenuFadesInAndHidesOnClose()
    {
        this.NewGame();
        Assert.Contains("[menu_close]", this.Tap("menu"));
        // Exactly one alpha tween must be active and it must have reached 1; Single throws if
        // there are none or more than one.
        Assert.Equal(1, Engine.ActiveOf<uTools.uTweenAlpha>().Single().value);
        var output = this.Tap("menu_close");
        Assert.Contains("[ad] interstitial shown", output);
        Assert.DoesNotContain("[menu_close]", Screen(output));
    }

    [Fact]
    public void SaveForANewPhoneRestoresNameAndDateFromTheCode()
    {
        this.NewGame();
        this.Tap("menu", "name", "type 阿金", "ok");
        this.DaysAgo("FIRST_SAVE_DATE_SAVE_KEY", 2.5);
        // The transfer code is the six characters after the label in the saved-data dialog, which
        // matches the 100000 to 999999 range the server draws from.
        var code = this.Tap("menu", "data_transfer_add", "yes").Split("手機變更編號：")[1].Substring(0, 6);
        // Reset and a new game wipe the local save, so the name and first date can only come back
        // from the server.
        this.Tap("ok", "reset", "yes", "type1", "ok", "ok");
        Assert.Contains("<input: >", this.Tap("menu", "data_transfer_get"));
        // The field is expected to hold only the code after this input.
        Assert.Contains("<input: " + code + ">", this.Tap("type " + code + "\\n"));
        Assert.Contains("Dialog: 已成功輸入手機變更編號。還原資料。", this.Tap("ok"));
        var output = this.Tap("ok");
        // The first-save date moved 2.5 days back is expected to return with the restore, so the
        // test expects day 3.
        Assert.Contains("第3天", output);
        Assert.Contains("阿金長大了！", output);
    }

    [Fact]
    public void RestoreWithAWrongCodeShowsTheErrorAndCancelCloses()
    {
        this.NewGame();
        Assert.DoesNotContain("<input", Screen(this.Tap("menu", "data_transfer_get", "cancel")));
        // A code the server never issued gives the error dialog.
        Assert.Contains("Dialog: 輸入機種變更編號時發生錯誤。", this.Tap("menu", "data_transfer_get", "type 000", "ok"));
    }

    [Fact]
    public void WithTheServerDownTheNoticeIsSkippedAndSavingFails()
    {
        this.NewGame();
        GameServer.Notice = new { title = "公告" };
        // With the listener closed, a launch shows no notice even though one is set, and saving
        // for a new phone shows the error dialog.
        GameServer.Stop();
        try
        {
            Assert.DoesNotContain("Dialog", Screen(this.Start()));
            Assert.Contains("Dialog: 發生錯誤", this.Tap("menu", "data_transfer_add", "yes"));
        }
        finally
        {
            GameServer.Notice = new { };
            // Starts a new listener so later tests have a server again.
            GameServer.Start();
        }
    }

    [Fact]
    public void SoundTogglesMuteAndStopsTheBgm()
    {
        this.NewGame();
        Assert.Contains("[sound: Sound ON]", this.Tap("menu"));
        var output = this.Tap("sound");
        Assert.Contains("[audio] stopped", output);
        Assert.Contains("[sound: Sound OFF]", output);
        // While muted, changing the track must not start playback.
        Assert.DoesNotContain("[audio] playing", this.Tap("bgm"));
        Assert.Contains("[sound: Sound ON]", this.Tap("sound"));
    }

    [Fact]
    public void BgmCyclesThroughTheTracksAndOff()
    {
        this.NewGame();
        this.Tap("menu");
        // From track 1, taps should go to 2, then 3, then off, then back to 1.
        Assert.Contains("[audio] playing bgm_2", this.Tap("bgm"));
        this.Tap("bgm");
        var output = this.Tap("bgm");
        Assert.Contains("[audio] stopped", output);
        Assert.Contains("[bgm: BGM：OFF]", output);
        Assert.Contains("[bgm: BGM：1]", this.Tap("bgm"));
    }

    [Fact]
    public void ReviewAndOtherAppsOpenTheirPages()
    {
        this.NewGame();
        Assert.Contains("[open url] https://example.com/app/android", this.Tap("menu", "review"));
        var output = this.Tap("other_apps");
        Assert.Contains("[analytics] /Button/other_apps", output);
        Assert.Contains("[open url] https://example.com/apps", output);
    }

    [Fact]
    public void QuitRegistersRemindersOnYesOnly()
    {
        this.NewGame();
        this.Tap("food", "menu");
        Assert.DoesNotContain("[application] quit", this.Tap("quit", "no"));
        var output = this.Tap("quit", "yes");
        // After feeding, the first reminder is expected in 3455 seconds; reminders run up to #14
        // at 6048000 seconds, which is 70 days, and there is no #15.
        Assert.Contains("[notification] #0 in 3455", output);
        Assert.Contains("小魚想得到食物！", output);
        Assert.Contains("水越來越髒。小魚好想讓你幫忙換水。", output);
        Assert.Contains("[notification] #14 in 6048000s: 請時常想著小魚…", output);
        Assert.DoesNotContain("#15", output);
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void PauseRegistersRemindersAndResumeUpdates()
    {
        this.NewGame();
        // Seven days without food by the time of pause gives the near-death reminder instead of
        // the hungry one; resume then shows fullness at 13%.
        this.DaysAgo("FOOD_DATE_SAVE_KEY", 7);
        var output = this.Tap("pause");
        Assert.Contains("快要死了！", output);
        Assert.DoesNotContain("想得到食物！", output);
        Assert.Contains("飽食度：13%", this.Tap("resume"));
        this.Tap("watch");
        // Pausing and resuming during watch mode is expected to show an ad.
        Assert.Contains("[ad] interstitial shown", this.Tap("pause", "resume"));
    }
}
