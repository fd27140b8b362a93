/*
 * Runs the play scene: released taps on Char add money at the current multiplier, and every ten
 * taps in a combo raise it by one until a second passes without a tap. The multiplier sets city
 * speed and boost music. Start counts launches, logs in and may start the tutorial, then one frame
 * later starts the hidders' watchers and a rate check each minute.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The play scene: taps on the character make money, fast taps build a combo that raises the
/// multiplier.
/// </summary>
public class GameController : SceneController
{
    public enum ActiveMenu
    {
        ClickerMenu,
        PoliticsMenu
    }

    public static GameController instance;

    public ActiveMenu activeMenu;
    public GeneralMenu generalMenu;
    public AnalyticsController analytics;

    public int multiplier = 1;
    public int currentCombo;

    public SafeScreenController safeScreen;
    public RateScreenController rateScreen;
    public CityNode city;

    public List<UIHidder> multiplierHidders;
    public List<UIHidder> menuHidders;

    // A combo ends after this many seconds without a tap on the character.
    private const float comboTimeout = 1f;
    private float lastCharTime;

    void Awake()
    {
        instance = this;
        analytics = AnalyticsController.Instance;
    }

    /// <summary>
    /// From the third launch on, with showRateApp still on, the rate window is flagged as needed.
    /// </summary>
    IEnumerator Start()
    {
        AutoRegisterButtons();
        city.SetCitySpeed(0.1f * multiplier);

        GlobalStat.inst.launches++;
        if (GlobalStat.inst.showRateApp && GlobalStat.inst.launches >= 3)
        {
            GlobalStat.inst.needShowRateApp = true;
        }

        PlayfabConnector.Instance.Login();

        if (GlobalStat.inst.tutor_played == 0)
        {
            TutorialPlayer.instance.StartTutor();
        }

        // The hidders take GameController.instance in their own Start, which may come after this
        // one.
        yield return null;

        foreach (var hidder in multiplierHidders)
        {
            hidder.StartMultiplierWatcher();
        }
        foreach (var hidder in menuHidders)
        {
            hidder.StartMenuWatcher();
        }
        StartCoroutine(WatchRateCoroutine());
    }

    // Asks once at start, then once a minute while the rating is due.
    IEnumerator WatchRateCoroutine()
    {
        while (true)
        {
            if (GlobalStat.inst.needShowRateApp)
            {
                RateScreenController.ShowRateUsWindow();
            }
            yield return new WaitForSeconds(60);
        }
    }

    /// <summary>
    /// More than one second since the last Char tap ends the combo and drops the multiplier to 1.
    /// </summary>
    void Update()
    {
        if (currentCombo > 0 && Time.time - lastCharTime > comboTimeout)
        {
            currentCombo = 0;
            SetMultiplier(1);
        }
    }

    /// <summary>
    /// Setting the same value does nothing; otherwise city speed becomes 0.1 per step (x3 gives
    /// 0.3), boost music gets volume 1 above x1 and 0 at x1, and only a rise plays the multiplier
    /// sound.
    /// </summary>
    private void SetMultiplier(int value)
    {
        if (value == multiplier)
        {
            return;
        }

        bool rose = value > multiplier;
        multiplier = value;

        city.SetCitySpeed(0.1f * multiplier);

        AudioController.instance.SetBoostMusicVolume(multiplier > 1 ? 1 : 0);
        if (rose)
        {
            AudioController.instance.PlayMultiplierSound();
        }
    }

    protected override void ButtonHandler(string buttonId, Button.ButtonEventType eventType)
    {
        // Only releases act; presses and other events are ignored.
        if (eventType != Button.ButtonEventType.Released)
        {
            return;
        }

        switch (buttonId)
        {
            case "Char":
                // Pays the multiplier held before this tap: the tenth tap in a combo pays 1, then
                // 1 + 10 / 10 raises it to 2; integer division keeps taps 1 to 9 at x1.
                GlobalStat.inst.AddMoney(multiplier);
                currentCombo++;
                lastCharTime = Time.time;
                SetMultiplier(1 + currentCombo / 10);
                AudioController.instance.PlayWooshSound();
                break;

            case "safeButton":
                safeScreen.Appear();
                break;

            case "videoButton":
                WindowManager manager = FindObjectOfType<WindowManager>();
                var window = manager.GetWindow<ShowVideoWindow>();
                // The window starts inactive, so it is activated before the manager shows it.
                window.gameObject.SetActive(true);
                manager.ShowWindow(window, null);
                break;
        }

        // This runs for every released button, so the tutorial advances when the id is the one it
        // waits for or its close id.
        TutorialPlayer tutor = TutorialPlayer.instance;
        if (tutor != null && tutor.waitforpress && (buttonId == tutor.buttonIdToHit || buttonId == tutor.closeButtonId))
        {
            tutor.Hit();
        }
    }

    public void CloseMenu()
    {
        activeMenu = ActiveMenu.ClickerMenu;
    }

    public bool OpenRateScreen()
    {
        return rateScreen.Appear();
    }

    public void ShowPoliticsMenu()
    {
        activeMenu = ActiveMenu.PoliticsMenu;
        generalMenu.Appear();
    }

    public void DestroyMoneyDrop(GameObject go)
    {
        Destroy(go);
    }

    /// <summary>
    /// Saves only when going into pause, not on resume.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            GlobalStat.Save();
        }
    }

    void OnApplicationQuit()
    {
        GlobalStat.Save();
    }
}
