/*
 * Drives the whole game through the Host from GameTest and checks the results. Each test starts a
 * fresh game, taps objects or advances time with Host.Run and Host.Frame, then reads money, combo,
 * window, tutorial, rate-prompt and save state from GlobalStat and the controllers. Time passes
 * only through those calls, so waits such as 0.5 or 0.6 seconds are chosen to end just after a
 * popup or an animation. To simulate a restart, a test sets GlobalStat.inst to null, and the next
 * read of it loads the data that was saved before.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
    [Fact]
    public void CharTapsBuildAComboThatEndsWithoutTaps()
    {
        StartGame();
        var game = GameController.instance;
        // At rest the city speed level is 0.1. The combo raises it, and it falls back to 0.1 once
        // the combo ends.
        Assert.Equal(0.1f, game.city.speedLevel, 3);
        string log = Log(() =>
        {
            for (int i = 0; i < 20; i++)
                Tap("Char");
        });
        // Twenty taps earn 30, which is more than one per tap, so some taps were paid at a raised
        // multiplier. The multiplier reaches 3 by the last tap.
        Assert.Equal(30, GlobalStat.inst.money);
        Assert.Equal(20, game.currentCombo);
        Assert.Equal(3, game.multiplier);
        Assert.Contains("sound: sound/button", log);
        Assert.Contains("sound: sound/woosh", log);
        Assert.Contains("sound: sound/multiplier", log);
        // After 0.9 seconds without taps the combo is still running: the speed level reaches 0.3
        // and the boost music plays at full volume.
        Host.Run(0.9f);
        Assert.Equal(0.3f, game.city.speedLevel, 3);
        Assert.Equal(1f, AudioController.instance.BoostMusicSource.volume, 3);
        // A further 1.5 seconds without taps ends the combo. No multiplier sound plays while it
        // winds down, and speed and boost volume go back to rest.
        log = Log(() => Host.Run(1.5f));
        Assert.Equal(0, game.currentCombo);
        Assert.Equal(1, game.multiplier);
        Assert.DoesNotContain("sound: sound/multiplier", log);
        Assert.Equal(0.1f, game.city.speedLevel, 3);
        Assert.Equal(0f, AudioController.instance.BoostMusicSource.volume, 3);
    }

    [Fact]
    public void PackEntryOpensTheMoneyWindowAndBlocksInput()
    {
        StartGame();
        // A pack tap opens the money window with that pack's name and price and sets
        // InputManager.disable, so the Char tap below earns nothing.
        Tap("pack_1");
        var window = Find("moreMoneyWindow").GetComponent<MoreMoneyWindow>();
        Assert.True(window.isShown);
        Assert.Equal("Briefcase of cash", window.name.text);
        Assert.Equal("$2.99", window.price.text);
        Assert.True(InputManager.disable);
        Tap("Char");
        Assert.Equal(0, GlobalStat.inst.money);
        // The window is closed only after its popup time. Input returns once the 0.6 second close
        // has run, and the next tap pays 1.
        Host.Run(0.5f);
        WindowManager.instance.CloseTopmost();
        Host.Run(0.6f);
        Assert.False(InputManager.disable);
        Tap("Char");
        Assert.Equal(1, GlobalStat.inst.money);
    }

    [Fact]
    public void SafeFillsClosedAndOpenCapsAndGrabPaysOut()
    {
        StartGame();
        var stat = GlobalStat.inst;
        // Backdating the start by two hours gives 200 when the safe opens, so the safe fills at
        // 100 per hour; the 0.1 slack covers the seconds the test itself takes.
        stat.savingStartTime = Utils.GetCurrentTime() - 2 * 3600;
        Tap("safeButton");
        Assert.InRange(stat.currentBucket, 200, 200.1);
        var moneyTop = GameController.instance.safeScreen.safeBar.moneyTop;
        // The bar top sits at -0.255 plus 0.58 times the fill fraction. Here 200 gives a fraction
        // of 0.2, which implies a capacity of 1000, and the width is 0.84.
        Assert.Equal(-0.255f + 0.2f * 0.58f, moneyTop.localPosition.y, 3);
        Assert.Equal(0.84f, moneyTop.localScale.x, 3);
        double closed = stat.currentBucket;
        Host.Run(3f);
        // While open, the bucket keeps filling at 100 per hour. Over three seconds of run, between
        // 1.9 and 3.1 seconds' worth is allowed for frame timing.
        Assert.InRange(stat.currentBucket - closed, 1.9 * 100 / 3600, 3.1 * 100 / 3600);
        // Grabbing moves the whole bucket into money, so all money here equals money_inc_safe, and
        // filling restarts from near zero.
        Tap("grabMoneyButton");
        Assert.True(stat.money > closed);
        Assert.Equal(stat.money_inc_safe, stat.money);
        Assert.InRange(stat.currentBucket, 0, 100.0 / 3600);
        Host.Run(1f);
        // Twenty hours at 100 per hour is 2000, which is past the capacity. The bucket therefore
        // stops at bucketSize, and the bar reaches its full height: -0.255 + 0.58 = 0.325.
        stat.savingStartTime = Utils.GetCurrentTime() - 20 * 3600;
        Tap("safeButton");
        Host.Run(2f);
        Assert.Equal(stat.bucketSize, stat.currentBucket);
        Assert.Equal(0.325f, moneyTop.localPosition.y, 4);
        Assert.Equal(1f, moneyTop.localScale.x, 4);
    }

    [Fact]
    public void RatePromptAppearsFromTheThirdLaunch()
    {
        // Each StartGame adds one launch. The first run reaches 2 and shows no prompt; the second
        // reaches 3 and shows it.
        GlobalStat.inst.launches = 1;
        StartGame();
        Assert.Null(Find("rateButton"));
        Host.Quit();
        GlobalStat.inst = null;
        StartGame();
        Assert.Equal(3, GlobalStat.inst.launches);
        Assert.NotNull(Find("rateButton"));
        // Later hides the prompt. Over the next 61 seconds the retry check runs exactly once
        // (splitting the log gives two pieces) but shows nothing, because the last showing is
        // recent.
        Tap("laterButton");
        string log = Log(() => Host.Run(61f));
        Assert.Equal(2, log.Split("TryShowRateUsWindow2").Length);
        Assert.Null(Find("rateButton"));
        // Moving the last showing 301 seconds into the past lets the next periodic check show the
        // prompt again.
        GlobalStat.inst.lastShowRateUsWindow = System.DateTime.Now.AddSeconds(-301);
        Host.Run(60f);
        Assert.NotNull(Find("rateButton"));
    }

    [Theory]
    [InlineData("rateButton", true, false, true)]
    [InlineData("laterButton", false, true, true)]
    [InlineData("neverButton", false, false, false)]
    public void RateButtonsDoWhatTheySay(string button, bool opensMarket, bool askAgain, bool showRateApp)
    {
        // Launches starts at 2, so the first start reaches 3 and shows the prompt. Every button
        // resets launches to 0, and only the rate button opens the store link.
        GlobalStat.inst.launches = 2;
        StartGame();
        string log = Log(() => Tap(button));
        Assert.Equal(opensMarket, log.Contains("open url: market://"));
        Assert.Equal(0, GlobalStat.inst.launches);
        Assert.Equal(askAgain, GlobalStat.inst.needShowRateApp);
        Assert.Equal(showRateApp, GlobalStat.inst.showRateApp);
        Host.Run(1f);
        Assert.Null(Find("rateButton"));
    }

    [Fact]
    public void NewPlayersTutorialRunsToItsEnd()
    {
        StartGame(true);
        var tutor = TutorialPlayer.instance;
        Assert.True(tutor.playing);
        string log = Log(() =>
        {
            // Plays the tutorial for at most 3000 steps. It taps Char when the tutorial waits for
            // a bill, taps the requested button when it waits for a press, and otherwise advances
            // one frame. The loop stops as soon as tutor_played becomes nonzero.
            for (int i = 0; i < 3000 && GlobalStat.inst.tutor_played == 0; i++)
            {
                if (tutor.waitforbill)
                    Tap("Char");
                else if (tutor.waitforpress)
                    Tap(tutor.buttonIdToHit);
                else
                    Host.Frame();
            }
        });
        Assert.Contains("WaitForBill 500", log);
        Assert.Contains("WaitForPress twenty_Revenue", log);
        Assert.Contains("analytics: tutorial step=12 ", log);
        Assert.Equal(1, GlobalStat.inst.tutor_played);
        Assert.False(tutor.playing);
        Assert.Single(new GameObject("scenario").AddComponent<TutorialScenario>().tasks);
    }

    [Fact]
    public void MultiplierHidderHidesTopButtonsFromItsThreshold()
    {
        StartGame();
        var top = Find("topButtons").transform;
        var hidder = Find("multiplierHidder").GetComponent<UIHidder>();
        // Hiding and then showing again within 0.1 seconds, followed by a 0.6 second settle,
        // leaves the top buttons at rest at y 0.
        hidder.Hide();
        Host.Run(0.1f);
        hidder.Show();
        Host.Run(0.6f);
        Assert.Equal(0f, top.localPosition.y);
        hidder.Show();
        // Ten taps stay below the hidder's threshold and leave the buttons in place. Ten more,
        // twenty in all, move them to y 2. After 1.5 seconds without taps they return.
        for (int i = 0; i < 10; i++)
            Tap("Char");
        Host.Run(0.6f);
        Assert.Equal(0f, top.localPosition.y);
        for (int i = 0; i < 10; i++)
            Tap("Char");
        Host.Run(0.95f);
        Assert.Equal(2f, top.localPosition.y);
        Host.Run(1.5f);
        Assert.Equal(0f, top.localPosition.y);
    }

    [Fact]
    public void MenuHidderMovesCharAwayWhileThePoliticsMenuIsOpen()
    {
        StartGame();
        var character = Find("Char").transform;
        // Opening the safe and then its increase button switches to the politics menu, which moves
        // Char to y 8.
        Tap("safeButton");
        Host.Run(0.5f);
        Tap("increaseSafeButton");
        Host.Run(1.1f);
        Assert.Equal(GameController.ActiveMenu.PoliticsMenu, GameController.instance.activeMenu);
        Assert.Equal(8f, character.localPosition.y);
        // A hidder added after the menu is already open still hides its nodes, once
        // StartMenuWatcher runs a frame after the hidder is added.
        var late = Find("menuHidder").AddComponent<UIHidder>();
        var node = new GameObject("node").transform;
        late.elemsToHide = new List<UIElemHideInfo> { new UIElemHideInfo { node = node, hidePos = new Vector3(0, 1, 0) } };
        Host.Frame();
        late.StartMenuWatcher();
        Host.Run(0.6f);
        Assert.Equal(1f, node.localPosition.y);
        // Closing the menu through the safe screen brings Char back to y 1.
        Tap("safeButton");
        Host.Run(0.5f);
        Tap("closeButton");
        Host.Run(1.1f);
        Assert.Equal(1f, character.localPosition.y);
    }

    [Fact]
    public void QuitGameLoadsAgainWithItsMoney()
    {
        StartGame();
        Tap("Char");
        Tap("Char");
        // The two taps are saved when the game quits. The reloaded stat plus one more tap gives 3.
        Host.Quit();
        GlobalStat.inst = null;
        StartGame();
        Tap("Char");
        Assert.Equal(3, GlobalStat.inst.money);
    }

    [Fact]
    public void SavesRotateAndACorruptNewestFallsBack()
    {
        // Ten saves write numbered files. Only the newest nine, 2 to 10, remain; the oldest is
        // dropped.
        for (int i = 1; i <= 10; i++)
        {
            GlobalStat.inst.money = i;
            GlobalStat.Save();
        }
        string dir = Application.persistentDataPath + "/globalstat_";
        var kept = Directory.GetFiles(Application.persistentDataPath, "globalstat_*.dat").OrderBy(f => f);
        Assert.Equal(Enumerable.Range(2, 9).Select(i => dir + i + ".dat").OrderBy(f => f), kept);
        GlobalStat.inst = null;
        Assert.Equal(10, GlobalStat.inst.money);
        // Overwriting the newest file with text that cannot be read makes the reload fall back to
        // file 9, which holds money 9.
        File.WriteAllText(dir + "10.dat", "broken");
        GlobalStat.inst = null;
        Assert.Equal(9, GlobalStat.inst.money);
    }
}
