/*
 * Checks what the player sees and hears: localized texts and sprites, the store badge, button
 * press and release rules, the message queue, audio, city scrolling, screen fitting, the on-screen
 * log, number formatting, the drop destroyer and window stacking. Most tests start a game through
 * GameTest, advance Host frames, then read TextMesh, SpriteRenderer or transform values. A few
 * tests call static helpers such as Utils and LocalizationManager directly, without starting a
 * game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PresentationTests : GameTest
{
    /// <summary>
    /// Returns the text of the TextMesh on the named object. It fails with an exception if no
    /// object has that name, because Find then returns null.
    /// </summary>
    static string MeshText(string name)
    {
        return Find(name).GetComponent<TextMesh>().text;
    }

    [Theory]
    [InlineData(SystemLanguage.English, "Hi, boss!", "capacity", "hour", "100 & / hour", "Textures/logo_en", "Play")]
    [InlineData(SystemLanguage.Russian, "Привет, босс!", "вместимость", "час", "100 & / час", "Textures/logo_ru", "Играть")]
    public void TextsAndSpritesFollowTheDeviceLanguage(SystemLanguage language, string tutor, string capacity, string hour, string profit, string logo, string play)
    {
        // The language has to be set before LocalizationManager.Initialize. A new player is used
        // so that the tutorial text is on screen.
        Application.systemLanguage = language;
        LocalizationManager.Initialize();
        StartGame(newPlayer: true);
        Assert.StartsWith(tutor, MeshText("tutorialText"));
        Assert.Equal(capacity, GameController.instance.safeScreen.content.FindChild("capacityText").GetComponent<TextMesh>().text);
        Assert.Equal(hour, MeshText("hourText"));
        Assert.Equal(profit, MeshText("profitText"));
        Assert.Equal(logo, Find("logo").GetComponent<SpriteRenderer>().sprite.name);
        // Loading the title scene again shows the localized label of its enter button.
        Host.LoadScene("titleScene");
        Assert.Equal(play, Find("buttonEnterSimple").GetComponent<Text>().text);
    }

    [Fact]
    public void MissingStringIsEmptyWithAWarning()
    {
        string result = null;
        // An unknown id logs a warning naming the id and returns an empty string, not null.
        Assert.Contains("Warning: No such localization string = no_such_id", Log(() => result = LocalizationManager.GetString("no_such_id")));
        Assert.Equal("", result);
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, "Textures/app_store")]
    [InlineData(RuntimePlatform.Android, "Textures/google_play")]
    public void StoreBadgeFollowsThePlatform(RuntimePlatform platform, string sprite)
    {
        // The platform is set before the game starts, so the scene picks the badge for that
        // platform.
        Application.platform = platform;
        StartGame();
        Assert.Equal(sprite, Find("storeBadge").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ButtonClicksOnReleaseAndSlidingOffCancels()
    {
        StartGame();
        var events = new List<string>();
        Find("Char").GetComponent<Button>().buttonEvent += (id, type) => events.Add(id + " " + type);
        Vector2 on = Camera.main.WorldToScreenPoint(Find("Char").transform.position);
        // Press on Char, drag to the screen's top-left corner and release there. This yields only
        // a Pressed event, because sliding off cancels the click, so no money is paid.
        Host.TouchDown(on);
        Host.Frame();
        Host.TouchMove(new Vector2(0, Screen.height));
        Host.Frame();
        Host.TouchUp(new Vector2(0, Screen.height));
        Host.Frame();
        Assert.Equal(new[] { "Char Pressed" }, events);
        Assert.Equal(0, GlobalStat.inst.money);
        // A full tap adds both Pressed and Released, and it pays 1.
        Tap("Char");
        Assert.Equal(new[] { "Char Pressed", "Char Pressed", "Char Released" }, events);
        Assert.Equal(1, GlobalStat.inst.money);
    }

    [Fact]
    public void ButtonIgnoresInputWhenDisabledCoveredOrAMenuButtonAboveZero()
    {
        StartGame();
        var charButton = Find("Char").GetComponent<Button>();
        // While disabled, the button ignores the tap; enabling it again afterwards does not replay
        // that tap.
        charButton.Disable();
        Tap("Char");
        charButton.Enable();
        Assert.Equal(0, GlobalStat.inst.money);
        Tap("safeButton");
        Host.Run(0.5f);
        // With the safe screen on top, a touch at world point (0, -1.35) opens no money window.
        Vector2 overlap = Camera.main.WorldToScreenPoint(new Vector3(0, -1.35f, 0));
        Host.TouchDown(overlap);
        Host.Frame();
        Host.TouchUp(overlap);
        Host.Frame();
        Assert.Null(Find("moreMoneyWindow"));
        var events = new List<string>();
        var su = Find("su_button");
        su.GetComponent<Button>().buttonEvent += (id, type) => events.Add(id + " " + type);
        // A tap on su_button yields Pressed and Released, two events. After it is moved to (-1.8,
        // 2, 0), a further tap adds no events.
        Tap("su_button");
        Assert.Equal(2, events.Count);
        su.transform.position = new Vector3(-1.8f, 2, 0);
        Tap("su_button");
        Assert.Equal(2, events.Count);
        // A handler on a destroyed button gets nothing from a later touch.
        var destroyed = Find("Char");
        destroyed.GetComponent<Button>().buttonEvent += (id, type) => events.Add(id + " " + type);
        Object.Destroy(destroyed);
        Host.Frame();
        Host.TouchDown(Vector2.zero);
        Host.Frame();
        Host.TouchUp(Vector2.zero);
        Host.Frame();
        Assert.Equal(2, events.Count);
    }

    [Fact]
    public void TextMessagesShowOneAfterAnother()
    {
        StartGame();
        var screen = MessageScreen.instance;
        var text = screen.textMessageContent.FindChild("text").GetComponent<TextMesh>();
        // Messages wait in a queue. The second appears only after the first has had its display
        // time, within 2.5 seconds, and the screen turns itself off once the queue is empty.
        MessageScreen.ShowTextMessage("one");
        MessageScreen.ShowTextMessage("two");
        Host.Frame();
        Assert.Equal("one", text.text);
        Host.Run(2.5f);
        Assert.Equal("two", text.text);
        Host.Run(2.5f);
        Assert.False(screen.gameObject.activeSelf);
    }

    [Fact]
    public void RepeatedMessageIsQueuedOnceAndUpgradeShowsItsIcon()
    {
        StartGame();
        var screen = MessageScreen.instance;
        // The same type asked for twice is shown only once: after one 2.5 second showing the
        // screen is already inactive.
        MessageScreen.ShowMessage(MessageScreen.Type.NotEnoughMoney);
        MessageScreen.ShowMessage(MessageScreen.Type.NotEnoughMoney);
        Host.Frame();
        Assert.Equal("Not enough money!", screen.textMessageContent.FindChild("text").GetComponent<TextMesh>().text);
        Host.Run(2.5f);
        Assert.False(screen.gameObject.activeSelf);
        // An upgrade id of bill_2 is shown as Bills 3 with icon number 2.
        GlobalStat.inst.lastBoughtUpgrade = "bill_2";
        MessageScreen.ShowMessage(MessageScreen.Type.UpgradePurchased);
        Host.Frame();
        Assert.Equal("You bought:\nBills 3", screen.purchaseContent.FindChild("text").GetComponent<TextMesh>().text);
        Assert.Equal("Textures/icons/purchasesIcons/bill/billUpgradeIcon2", screen.purchaseContent.FindChild("icon").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void SoundOffMutesMusicAndEffects()
    {
        GlobalStat.inst.tutor_played = 1;
        Host.Build(() =>
        {
            Host.LoadScene("titleScene");
            // Read before the controller's own Awake, as another script's Awake may.
            Assert.NotNull(AudioController.instance);
        });
        Host.Run(0.5f);
        // With sound disabled, a tap logs no sound line, the woosh call logs nothing at all, and
        // both music sources are muted.
        GlobalStat.inst.soundEnabled = false;
        Assert.DoesNotContain("sound:", Log(() => Tap("Char")));
        Assert.Equal("", Log(() => AudioController.instance.PlayWooshSound()));
        Assert.True(AudioController.instance.BgMusicSource.mute);
        Assert.True(AudioController.instance.BoostMusicSource.mute);
    }

    [Fact]
    public void BoostMusicFadesToTheTargetOverTheDuration()
    {
        StartGame();
        var audio = AudioController.instance;
        // The volume rises toward 1 over about a second. It is partway after 0.5 seconds and
        // exactly 1 after 1.05 seconds.
        audio.SetBoostMusicVolume(1);
        Host.Run(0.5f);
        Assert.InRange(audio.BoostMusicSource.volume, 0.01f, 0.99f);
        Host.Run(0.55f);
        Assert.Equal(1f, audio.BoostMusicSource.volume);
    }

    [Fact]
    public void CityPlanesScrollAndWrapAndLevelIsClamped()
    {
        StartGame();
        var city = GameController.instance.city;
        city.SetCitySpeed(1);
        Host.Run(1.1f);
        var plane = city.planes[2];
        // A plane node set to -4.7 is wrapped in the next frame to -0.2, and its twin ends 4.8 to
        // the right, at 4.6.
        plane.node.localPosition = new Vector3(-4.7f, 0, 0);
        Host.Frame();
        Assert.Equal(-0.2f, plane.node.localPosition.x, 4);
        Assert.Equal(4.6f, plane.node2.localPosition.x, 4);
        Assert.Equal("Textures/City/1/1", city.planes[0].node.GetComponent<SpriteRenderer>().sprite.name);
        // Level 12 is clamped, so the second sprite of plane 2 comes from set 9.
        city.SetCityLevel(12);
        Assert.Equal("Textures/City/9/3", plane.node2.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ScreenAdaptersFitTheScreenAndRemoveThemselves()
    {
        // The screen size is a static shared with later tests, so the finally block restores 480
        // by 852.
        Screen.width = 1080;
        Screen.height = 1920;
        try
        {
            StartGame();
            foreach (var camera in Object.FindObjectsOfType<Camera>())
                Assert.Equal(480f * 1920 / 1080 / 200, camera.orthographicSize, 4);
            Assert.Null(Find("cameraAdjuster").GetComponent<CameraAdjuster>());
            Assert.Equal(853 / 800f, Find("background").transform.localScale.y, 4);
            // Calling SetUpCamera directly sets size 4 and a far plane of 21 on the main camera.
            Find("editorConductor").GetComponent<EditorCounductor>().SetUpCamera();
            Assert.Equal(4f, Camera.main.orthographicSize);
            Assert.Equal(21f, Camera.main.farClipPlane);
            Assert.Null(Find("sortingLayer").GetComponent<SortingLayerAdjuster>());
            // SetLayerWithChildren gives its layer name to every SpriteRenderer under the node it
            // is handed.
            var adjuster = new GameObject("adjuster").AddComponent<SortingLayerAdjuster>();
            adjuster.sortingLayer = "UI";
            adjuster.SetLayerWithChildren(Find("city").transform);
            Assert.All(Find("city").GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal("UI", r.sortingLayerName));
        }
        finally
        {
            Screen.width = 480;
            Screen.height = 852;
        }
    }

    [Fact]
    public void ScreenLogShowsMessagesUntilCleared()
    {
        StartGame();
        // The log draws a single GUI box. Each message is added after a newline, and Clear leaves
        // the box empty.
        ScreenLog.Clear();
        ScreenLog.AddMessage("hello");
        Host.Frame();
        Assert.Equal(new[] { "\nhello" }, Host.guiBoxes);
        ScreenLog.Clear();
        Host.Frame();
        Assert.Equal(new[] { "" }, Host.guiBoxes);
    }

    [Theory]
    [InlineData(7.6, "8")]
    [InlineData(999, "999")]
    [InlineData(12345, "12.3K")]
    [InlineData(1005000, "1M")]
    [InlineData(1e18, "1BB")]
    public void NumbersAreShortenedWithSuffixes(double number, string text)
    {
        Assert.Equal(text, Utils.GetNumberRepresentation(number));
    }

    [Fact]
    public void TextsWrapOnceALineIsPastTheWidth()
    {
        // A break goes in at the first space after a line has passed the width. With width 3, aaa
        // is not past it but aaa bbb is, so the break falls before ccc. Null gives an empty
        // string.
        Assert.Equal("aaa bbb\nccc", Utils.FormatString("aaa bbb ccc", 3));
        Assert.Equal("", Utils.FormatString(null, 3));
    }

    [Fact]
    public void DropReachingTheDestroyerIsRemovedAfterTheFrame()
    {
        StartGame();
        var drop = Find("moneyPack");
        // The trigger marks the drop for removal, but the drop can still be found until the frame
        // ends.
        Host.Trigger(Find("dropsDestroyer"), drop.AddComponent<Collider>());
        Assert.NotNull(Find("moneyPack"));
        Host.Frame();
        Assert.Null(Find("moneyPack"));
    }

    [Fact]
    public void CloseTopmostClosesTheLastShownAfterThePopupDelay()
    {
        StartGame();
        Tap("videoButton");
        var manager = WindowManager.instance;
        var video = manager.GetWindow<ShowVideoWindow>();
        var money = manager.GetWindow<MoreMoneyWindow>();
        // Money is shown above the video window. Darken sits one sibling below the topmost window.
        manager.ShowWindow(money, null);
        var darken = manager.transform.FindChild("Darken");
        Assert.Equal(money.transform.GetSiblingIndex() - 1, darken.GetSiblingIndex());
        // CloseTopmost during the popup time does nothing. After 0.6 seconds it closes money, and
        // Darken moves down to sit below the video window.
        manager.CloseTopmost();
        Assert.True(money.isShown);
        Host.Run(0.6f);
        manager.CloseTopmost();
        Assert.False(money.isShown);
        Assert.True(video.isShown);
        Assert.Equal(video.transform.GetSiblingIndex() - 1, darken.GetSiblingIndex());
        // Showing money again makes it active once its popup has run.
        manager.ShowWindow(money, null);
        Host.Run(0.6f);
        Assert.True(money.gameObject.activeSelf);
    }
}
