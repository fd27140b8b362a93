/*
 * Builds the game's two scenes in code from its own components, using helpers that make named
 * objects at local positions under a parent. Register hands both builders to Host under their
 * scene names. The title scene holds the title screen, the vk controller and audio. The play scene
 * wires cameras, city, game controller, buttons, tutorial, hidders, menus, screens and windows
 * together by assigning their public fields.
 */
using System.Collections.Generic;
using Prinovio;
using UnityEngine;
using UnityEngine.UI;

// The engine's scene loading, kept plain: the game's two scenes built from the real classes.
public static class Scenes
{
    /// <summary>
    /// Maps each scene name to the method that builds it; Program loads titleScene by this name.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("titleScene", BuildTitle);
        Host.RegisterScene("playScene", BuildPlay);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to the parent; with no
    /// parent they are world coordinates.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Go(name, parent, x, y, z).AddComponent<T>();
    }

    /// <summary>
    /// Reads a BoxCollider2D straight after adding the Button, so Button must bring one along; its
    /// size becomes w by h, 1 by 0.6 unless given.
    /// </summary>
    static Button Btn(string name, Transform parent, float x, float y, float w = 1f, float h = 0.6f, float z = 0)
    {
        var b = Add<Button>(name, parent, x, y, z);
        b.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
        return b;
    }

    static TextMesh Mesh(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        var t = Add<TextMesh>(name, parent, x, y);
        t.text = text;
        return t;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Looks the clip up under the sound folder of the Resources paths, e.g. sound/woosh1.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return Resources.Load<AudioClip>("sound/" + name);
    }

    /// <summary>
    /// The title scene: a TitleScreen with two button labels, the vk controller, and the audio
    /// controller with its two music sources and its clips.
    /// </summary>
    static void BuildTitle()
    {
        var title = Add<TitleScreen>("title");
        title.buttons = Go("buttons", title.transform);
        // The labels hold string ids such as title_enter_simple rather than display text, and each
        // gets a TextLocalizer.
        title.buttonEnterSimpleText = Label("buttonEnterSimple", title.buttons.transform, "title_enter_simple");
        title.buttonEnterVkText = Label("buttonEnterVk", title.buttons.transform, "title_enter_vk");
        title.buttonEnterSimpleText.gameObject.AddComponent<TextLocalizer>();
        title.buttonEnterVkText.gameObject.AddComponent<TextLocalizer>();
        Add<LorsatoVkController>("vk");
        var audio = Add<AudioController>("audio");
        audio.BgMusicSource = Add<AudioSource>("bgMusic", audio.transform);
        audio.BoostMusicSource = Add<AudioSource>("boostMusic", audio.transform);
        audio.duration = 1f;
        audio.wooshSounds = new[] { Clip("woosh1"), Clip("woosh2") };
        audio.purchaseSound = Clip("purchase");
        audio.multiplierSound = Clip("multiplier");
        audio.mmmSound = Clip("mmm");
        audio.mmmCountdown60Sound = Clip("mmm60");
        audio.mmmCountdown5Sound = Clip("mmm5");
    }

    /// <summary>
    /// Windows sit at z -4 with an Animator and start inactive; GameController's videoButton case
    /// activates its window before showing it.
    /// </summary>
    static Window AddWindow<Window>(string name, Transform parent) where Window : WindowBase
    {
        var w = Add<Window>(name, parent, 0, 0, -4);
        w.gameObject.AddComponent<Animator>();
        w.gameObject.SetActive(false);
        return w;
    }

    static void BuildPlay()
    {
        // Two orthographic cameras at z -10, told apart by tag; the GUI one is also handed to the
        // editor conductor.
        var mainCamera = Add<Camera>("Main Camera", null, 0, 0, -10);
        mainCamera.tag = "MainCamera";
        mainCamera.orthographic = true;
        var guiCamera = Add<Camera>("GUI Camera", null, 0, 0, -10);
        guiCamera.tag = "GUICamera";
        guiCamera.orthographic = true;
        Add<CameraAdjuster>("cameraAdjuster");
        Add<EditorCounductor>("editorConductor").guiCamera = guiCamera;
        Add<InputManager>("input");
        Add<ScreenLog>("screenLog");
        var materials = Add<MaterialContainer>("materials");
        materials.red_font = new Material();
        materials.white_font = new Material();

        // The city sits at z 10; its three planes get speedCoeff 1/3, 2/3 and 1, each with two
        // sprite nodes.
        var city = Add<CityNode>("city", null, 0, 0, 10);
        city.duration = 1f;
        city.planes = new List<PlaneInfo>();
        for (int i = 1; i <= 3; i++)
        {
            var plane = new PlaneInfo { speedCoeff = i / 3f };
            plane.node = Add<SpriteRenderer>("plane" + i, city.transform).transform;
            plane.node2 = Add<SpriteRenderer>("plane" + i + "_2", city.transform).transform;
            city.planes.Add(plane);
        }

        // Char, safeButton and videoButton carry the ids GameController.ButtonHandler switches on;
        // Char is 2 by 2 at (0, 1).
        var game = Add<GameController>("game");
        var charButton = Btn("Char", null, 0, 1, 2, 2);
        var top = Go("topButtons");
        var safeButton = Btn("safeButton", top.transform, 1.8f, 3.5f);
        var videoButton = Btn("videoButton", top.transform, -1.8f, 3.5f);
        var menuButtons = Go("menuButtons");
        var buttons = new List<Button> { charButton, safeButton, videoButton };
        string[] kinds = { "su", "pu", "bu", "to" };
        string[] items = { "su_0", "pu_0", "bu_0", "twenty_Revenue" };
        var menuButton = new GameObject[4];
        var menu = new GameObject[4];
        // Menu buttons go at x = -1.8 + 1.2i, that is -1.8, -0.6, 0.6 and 1.8, at y -3.6, and each
        // menu's item button sits above it at y -2.6.
        for (int i = 0; i < 4; i++)
        {
            float x = -1.8f + 1.2f * i;
            buttons.Add(Btn(kinds[i] + "_button", menuButtons.transform, x, -3.6f));
            menu[i] = Go(kinds[i] + "_menu");
            buttons.Add(Btn(items[i], menu[i].transform, x, -2.6f));
            // Two buttons were just added, so Count - 2 is the menu button: for i = 0 the list
            // grows from 3 to 5 and index 3 is su_button.
            menuButton[i] = buttons[buttons.Count - 2].gameObject;
        }
        // The game controller receives all 11 buttons: the three above plus the four menu and item
        // pairs.
        game.registeredButtons = buttons;
        // The tutorial gets the four menu buttons, their menus and the menu row's transform; its
        // arrow and hand start hidden and its fade renderer disabled.
        var tutorial = Add<TutorialPlayer>("tutorial");
        tutorial.game = game;
        tutorial.su_button = menuButton[0];
        tutorial.pu_button = menuButton[1];
        tutorial.bu_button = menuButton[2];
        tutorial.to_button = menuButton[3];
        tutorial.su_menu = menu[0];
        tutorial.pu_menu = menu[1];
        tutorial.bu_menu = menu[2];
        tutorial.to_menu = menu[3];
        tutorial.MenuButtons = menuButtons.transform;
        tutorial.tutorialNode = Go("tutorialNode", null, 12.6f, -12f, -5).transform;
        tutorial.textNode = Mesh("tutorialText", tutorial.tutorialNode);
        tutorial.animatedArrow = Add<SpriteRenderer>("arrow", null, 0, 0, -5).transform;
        tutorial.animatedArrow.gameObject.SetActive(false);
        tutorial.bottomMenuMask = Add<SpriteRenderer>("bottomMenuMask");
        tutorial.hand = Add<SpriteRenderer>("hand", null, 0, 0, -5).transform;
        tutorial.hand.gameObject.SetActive(false);
        tutorial.blackRect = Go("blackRect").transform;
        tutorial.Fade = Add<SpriteRenderer>("fade").transform;
        tutorial.Fade.GetComponent<SpriteRenderer>().enabled = false;

        // The multiplier hidder, with multiplier 3, lists the top buttons with hidePos (0, 2, 0);
        // the menu hidder lists Char with startPos (0, 1, 0), where Char was placed, and hidePos
        // (0, 8, 0).
        var multiplierHidder = Add<UIHidder>("multiplierHidder");
        multiplierHidder.multiplier = 3;
        multiplierHidder.elemsToHide = new List<UIElemHideInfo> { new UIElemHideInfo { node = top.transform, hidePos = new Vector3(0, 2, 0) } };
        var menuHidder = Add<UIHidder>("menuHidder");
        menuHidder.elemsToHide = new List<UIElemHideInfo> { new UIElemHideInfo { node = charButton.transform, startPos = new Vector3(0, 1, 0), hidePos = new Vector3(0, 8, 0) } };
        game.multiplierHidders = new List<UIHidder> { multiplierHidder };
        game.menuHidders = new List<UIHidder> { menuHidder };
        game.city = city;

        var generalMenu = Add<GeneralMenu>("generalMenu");
        generalMenu.content = Go("content", generalMenu.transform).transform;
        // Three purchase packs at x -1.5, 0 and 1.5; each PurchaseEntry sits on its own Button
        // object, takes packNumber 0 to 2 and has a text child. GeneralMenu.UpdateEntries later
        // finds them among its children.
        for (int i = 0; i < 3; i++)
        {
            var entry = Btn("pack_" + i, generalMenu.content, -1.5f + 1.5f * i, -1.2f, 1.3f).gameObject.AddComponent<PurchaseEntry>();
            entry.packNumber = i;
            entry.button = entry.GetComponent<Button>();
            entry.text = Mesh("text", entry.transform);
        }
        game.generalMenu = generalMenu;

        // Screens are spaced in z: safe -2, rate -3, windows -4, message -6.
        var safe = Add<SafeScreenController>("safeScreen", null, 0, 0, -2);
        safe.gameController = game;
        safe.backRenderer = Add<SpriteRenderer>("back", safe.transform);
        safe.content = Go("content", safe.transform).transform;
        safe.safeSprite = Add<SpriteRenderer>("safe", safe.content);
        safe.moneyText = Mesh("moneyText", safe.content, "", 0, 1.5f);
        safe.incomeText = Mesh("incomeText", safe.content, "", 0, 1f);
        // The capacity text is not a field of the safe screen; its LocalizedTextSetter holds the
        // capacity string id.
        Mesh("capacityText", safe.content, "", 0, 2f).gameObject.AddComponent<LocalizedTextSetter>().stringID = "capacity";
        safe.safeBar = Add<BucketController>("safeBar", safe.content);
        safe.safeBar.moneyTop = Add<SpriteRenderer>("moneyTop", safe.safeBar.transform).transform;
        // Close, grab and increase buttons belong to the safe screen's own list, apart from the
        // game's.
        safe.registeredButtons = new List<Button>
        {
            Btn("closeButton", safe.content, 1.8f, 3f), Btn("grabMoneyButton", safe.content, 0, -1.5f), Btn("increaseSafeButton", safe.content, 0, -2.5f)
        };
        game.safeScreen = safe;

        var rate = Add<RateScreenController>("rateScreen", null, 0, 0, -3);
        rate.backRenderer = Add<SpriteRenderer>("back", rate.transform);
        rate.content = Go("content", rate.transform).transform;
        Add<RateTextEnabler>("rateText", rate.content).gameObject.AddComponent<TextMesh>();
        rate.registeredButtons = new List<Button>
        {
            Btn("rateButton", rate.content, 0, 0), Btn("laterButton", rate.content, 0, -1), Btn("neverButton", rate.content, 0, -2)
        };
        game.rateScreen = rate;

        // The message screen has two content groups, purchase (text and icon) and plain text, each
        // with a child named text.
        var message = Add<MessageScreen>("messageScreen", null, 0, 0, -6);
        message.back = Add<SpriteRenderer>("back", message.transform);
        message.purchaseContent = Go("purchaseContent", message.transform).transform;
        Mesh("text", message.purchaseContent);
        Add<SpriteRenderer>("icon", message.purchaseContent);
        message.textMessageContent = Go("textMessageContent", message.transform).transform;
        Mesh("text", message.textMessageContent);

        // The windows object holds a Darken image and the four windows, listed in windows.windows
        // in the order built.
        var windows = Add<WindowManager>("windows", null, 0, 0, -4);
        Add<Image>("Darken", windows.transform);
        var achievement = AddWindow<AchievementWindow>("achievementWindow", windows.transform);
        achievement.title = Label("title", achievement.transform);
        achievement.youGot = Label("youGot", achievement.transform);
        achievement.name = Label("name", achievement.transform);
        achievement.wannaShare = Label("wannaShare", achievement.transform);
        var money = AddWindow<MoreMoneyWindow>("moreMoneyWindow", windows.transform);
        money.name = Label("name", money.transform);
        money.price = Label("price", money.transform);
        money.icon = Add<Image>("icon", money.transform);
        var video = AddWindow<ShowVideoWindow>("showVideoWindow", windows.transform);
        video.title = Label("title", video.transform);
        video.youGot = Label("youGot", video.transform);
        video.name = Label("name", video.transform);
        video.wannaShare = Label("wannaShare", video.transform);
        var invite = AddWindow<InviteFriendsWindow>("inviteFriendsWindow", windows.transform);
        invite.table = Add<TableView>("table", invite.transform);
        // The friend cell is built once, kept inactive, and passed as the invite window's
        // cellPrefab.
        var cell = Add<FriendView>("friendCell", invite.transform);
        cell.icon = Add<Image>("icon", cell.transform);
        cell.nameText = Label("nameText", cell.transform);
        cell.gameObject.SetActive(false);
        invite.cellPrefab = cell.gameObject;
        windows.windows = new List<WindowBase> { achievement, money, video, invite };

        Add<AchievementController>("achievements");
        // The money pack carries a note sprite as its child; the drops destroyer sits at y -5.
        Add<SpriteRenderer>("note", Add<MoneyPack>("moneyPack").transform);
        Add<DropsDestroyer>("dropsDestroyer", null, 0, -5);
        Mesh("hourText", null, "", 0, 4f).gameObject.AddComponent<Localizer>().stringId = "hour";
        Mesh("profitText", null, "100 Р / час", 0, 3.8f).gameObject.AddComponent<LocalizedProfitSetter>();
        // Logo and store badge each get a SpriteRenderer and two sprites from Textures, one per
        // language or per store platform.
        var logo = Add<LocalizedSpriteSetter>("logo");
        logo.gameObject.AddComponent<SpriteRenderer>();
        logo.engSprite = Resources.Load<Sprite>("Textures/logo_en");
        logo.rusSprite = Resources.Load<Sprite>("Textures/logo_ru");
        var store = Add<PlatformSpriteSetter>("storeBadge");
        store.gameObject.AddComponent<SpriteRenderer>();
        store.androidSprite = Resources.Load<Sprite>("Textures/google_play");
        store.iosSprite = Resources.Load<Sprite>("Textures/app_store");
        Add<SortingLayerAdjuster>("sortingLayer").sortingLayer = "UI";
        Add<ScaleAdjuster>("background");
        var layered = Mesh("layeredText", null).gameObject;
        layered.AddComponent<MeshRenderer>();
        layered.AddComponent<SetLayer>().layer = 5;
    }
}
