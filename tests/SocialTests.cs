/*
 * Covers the social login and group rewards, friend invites and their refill, wall posts, title
 * entry, store purchases, the PlayFab login retry and the UUnit incremental runner. Failures are
 * forced with VKSdk.failRequests, OpenIAB.payForTests and PlayFabClientAPI.failNext, which
 * GameTest resets. Results are read from GlobalStat, the message screen text, and the lists that
 * VKSdk and OpenIAB record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OnePF;
using PlayFab.UUnit;
using UnityEngine;
using VK;
using Xunit;

/// <summary>
/// Provides one passing case and one throwing case for the runner test at the end. The failure's
/// message has to appear in the log, and the passing case is not named there.
/// </summary>
public class SocialUUnitCase : UUnitTestCase
{
    public void TestPass()
    {
    }

    public void TestFail()
    {
        throw new Exception("boom");
    }
}

public class SocialTests : GameTest
{
    static LorsatoVkController Vk => LorsatoVkController.instance;

    /// <summary>
    /// Advances a frame so the queued message appears, then returns the message screen's text.
    /// </summary>
    static string Message()
    {
        Host.Frame();
        return MessageScreen.instance.textMessageContent.FindChild("text").GetComponent<TextMesh>().text;
    }

    [Fact]
    public void LoginPaysRewardOnce()
    {
        StartGame();
        double money = GlobalStat.inst.money;
        // The first login pays the reward. Logging out and in again does not pay it a second time.
        Vk.DoOnLoggedIn(() => { });
        Host.Run(1.1f);
        VKSdk.loggedIn = false;
        Vk.DoOnLoggedIn(() => { });
        Host.Run(2f);
        Assert.Equal(money + GlobalStat.inst.GetLoginReward(), GlobalStat.inst.money);
    }

    [Fact]
    public void JoinGroupPaysOnce()
    {
        StartGame();
        double money = GlobalStat.inst.money;
        // Two joins pay the reward once and record the group id once.
        Vk.JoinGroup();
        Vk.JoinGroup();
        Assert.Equal(money + GlobalStat.inst.GetJoinReward(), GlobalStat.inst.money);
        Assert.Equal(new[] { "105709991" }, VKSdk.joinedGroups);
    }

    [Fact]
    public void FailedJoinShowsConnectionError()
    {
        StartGame();
        VKSdk.loggedIn = true;
        // With requests failing, the join shows the connection error and leaves the join reward
        // flag unset.
        VKSdk.failRequests = true;
        Vk.JoinGroup();
        Assert.Equal("Connection error. Try again later.", Message());
        Assert.False(GlobalStat.inst.vkJoinRewardApplied);
    }

    /// <summary>
    /// Starts a game with two friends, opens the invite window and waits 0.6 seconds for its popup.
    /// </summary>
    InviteFriendsWindow OpenInviteWindow()
    {
        StartGame();
        VKSdk.friends.Add(new VKSdk.Friend("1", "Ann", "a.jpg"));
        VKSdk.friends.Add(new VKSdk.Friend("2", "Bob", "b.jpg"));
        Vk.InviteFriends();
        Host.Run(0.6f);
        return WindowManager.instance.GetWindow<InviteFriendsWindow>();
    }

    [Fact]
    public void InviteFromFriendWindowPaysAndUsesAnInvite()
    {
        var window = OpenInviteWindow();
        var cells = window.table.GetComponentsInChildren<FriendView>();
        Assert.Equal(new[] { "Ann", "Bob" }, cells.Select(c => c.nameText.text));
        double money = GlobalStat.inst.money;
        // Inviting Bob records his id, pays the friend reward, lowers the invites left to 4 and
        // closes the window.
        cells[1].Invite();
        Assert.Equal(new[] { "2" }, VKSdk.invitedIds);
        Assert.Equal(money + GlobalStat.inst.GetFriendReward(), GlobalStat.inst.money);
        Assert.Equal(4, GlobalStat.inst.friendInviteAvailable);
        Assert.False(window.isShown);
    }

    [Fact]
    public void TableReusesCellsForNewData()
    {
        var window = OpenInviteWindow();
        var first = window.table.GetComponentsInChildren<FriendView>();
        var photos = first.Select(c => c.icon.sprite).ToArray();
        // Initializing with one friend reuses one of the two cells and deactivates the other, so
        // two are found only when inactive cells are included. The reused cell's old photo is
        // destroyed, and a new one arrives within 0.2 seconds.
        window.Init(new List<FriendInfo> { new FriendInfo { id = "3", name = "Cid" } });
        var cell = Assert.Single(window.table.GetComponentsInChildren<FriendView>());
        Assert.Contains(cell, first);
        Assert.Equal("Cid", cell.nameText.text);
        Assert.Equal(2, window.table.GetComponentsInChildren<FriendView>(true).Length);
        Host.Run(0.2f);
        Assert.True(cell.icon.sprite);
        Assert.False(photos[Array.IndexOf(first, cell)]);
    }

    [Fact]
    public void InvitesRunOutAndComeBackOnePerFourPointEightHours()
    {
        StartGame();
        // With no invites left, a message appears and the window stays closed.
        GlobalStat.inst.friendInviteAvailable = 0;
        Vk.InviteFriends();
        Assert.Equal("No invites left. New ones come every few hours.", Message());
        Assert.False(WindowManager.instance.GetWindow<InviteFriendsWindow>().isShown);
        // A tick 10 hours in the past gives two invites, 2 × 4.8 = 9.6 hours. The tick moves
        // forward by those 9.6 hours, leaving 0.4 hours toward the next invite. Three days in the
        // past refills to the cap of 5.
        GlobalStat.inst.lastFriendInviteTick = DateTime.Now - TimeSpan.FromHours(10);
        Host.Run(61f);
        Assert.Equal(2, GlobalStat.inst.friendInviteAvailable);
        Assert.InRange((DateTime.Now - GlobalStat.inst.lastFriendInviteTick).TotalHours, 0.39, 0.41);
        GlobalStat.inst.lastFriendInviteTick = DateTime.Now - TimeSpan.FromDays(3);
        Host.Run(61f);
        Assert.Equal(5, GlobalStat.inst.friendInviteAvailable);
    }

    [Fact]
    public void AchievementVKButtonPostsAndCloses()
    {
        StartGame();
        var manager = WindowManager.instance;
        var window = manager.GetWindow<AchievementWindow>();
        // The post is built from the localized name and description plus a link, and posting
        // closes the window.
        window.Init(new AchievementDescription { nameStringId = "upgrade_safe", descriptionStringId = "capacity" });
        manager.ShowWindow(window, null);
        Host.Run(0.6f);
        window.ClickVK();
        Assert.Equal(new[] { "Politics capacity http://onelink.to/oligarch" }, VKSdk.wallPosts);
        Assert.False(window.isShown);
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(0, 3)]
    public void TitleEntersAtOnceForReturningPlayerAndAFrameLaterForNewPlayer(int tutorPlayed, int frames)
    {
        // A returning player reaches the game on the second frame after the title loads, and a new
        // player on the third.
        GlobalStat.inst.tutor_played = tutorPlayed;
        Host.LoadScene("titleScene");
        for (int i = 1; i < frames; i++)
            Host.Frame();
        Assert.Null(Find("game"));
        Host.Frame();
        Assert.NotNull(Find("game"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TitleEnterVKEntersAfterLogin(bool fail)
    {
        Host.LoadScene("titleScene");
        Host.Frame();
        VKSdk.failRequests = fail;
        // EnterVK logs in and enters the game within one frame, but only when requests succeed.
        Find("title").GetComponent<TitleScreen>().EnterVK();
        Host.Frame();
        Assert.Equal(!fail, Find("game") != null);
    }

    [Theory]
    [InlineData(false, 0, "Connection error. Try again later.")]
    [InlineData(true, 10000, "Thank you for the purchase! You get &10000")]
    public void PackFromMoneyWindowIsPaidOnlyWhenStorePays(bool pay, double paid, string message)
    {
        // When the store does not pay, nothing is credited or consumed. When it pays, 10000 is
        // added and one purchase is consumed. In both cases no receipt is left waiting for
        // verification.
        OpenIAB.payForTests = pay;
        StartGame();
        double money = GlobalStat.inst.money;
        int consumed = OpenIAB.consumed.Count;
        Tap("pack_0");
        Find("moreMoneyWindow").GetComponent<MoreMoneyWindow>().Click();
        Host.Run(1f);
        Assert.Equal(message, Message());
        Assert.Equal(money + paid, GlobalStat.inst.money);
        Assert.Equal(consumed + (pay ? 1 : 0), OpenIAB.consumed.Count);
        Assert.Empty(GlobalStat.inst.receiptsForVerify);
    }

    [Fact]
    public void PlayFabLoginRetriesAfterFailure()
    {
        PlayFab.PlayFabClientAPI.failNext = 1;
        // The first login fails and is logged. No retry succeeds during the next 2.3 seconds, but
        // one does during the 0.5 seconds after that, so the retry comes 2.3 to 2.8 seconds after
        // StartGame returns.
        string log = Log(() => StartGame());
        Assert.Contains("playfab:service unavailable", log);
        Assert.DoesNotContain("connected to playfab", log + Log(() => Host.Run(2.3f)));
        Assert.Contains("connected to playfab", Log(() => Host.Run(0.5f)));
    }

    [Fact]
    public void UUnitRunnerRunsOneTestPerFrameAndLogsSummary()
    {
        // Frames are counted until the summary appears, with a limit of 100. The test count in the
        // summary has to equal the number of frames taken, which shows one test ran per frame. The
        // runner then destroys its object and logs nothing more.
        new GameObject("uunit").AddComponent<UnityIncrementalTestRunner>();
        int frames = 0;
        string log = "";
        while (!log.Contains(" tests: ") && frames++ < 100)
            log += Log(Host.Frame);
        Assert.Matches("(?m)^" + frames + @" tests: \d+ passed", log);
        Assert.Contains("failed SocialUUnitCase.TestFail: boom", log);
        Assert.DoesNotContain("TestPass", log);
        Assert.Null(Find("uunit"));
        Assert.Empty(Log(Host.Frame));
    }
}
