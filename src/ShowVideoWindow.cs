/*
 * Reward-video prompt window. Awake sets the share text from the localized "trener" string. Click
 * asks AdsManager to show a reward ad and then closes the topmost window.
 */
using newAdsManager;
using UnityEngine;
using UnityEngine.UI;

public class ShowVideoWindow : WindowBase {

    public Text title;
    public Text youGot;
    public Text name;
    public Text wannaShare;

    AchievementDescription achievement;

    public void Awake()
    {
        wannaShare.text = LocalizationManager.GetString("trener");
    }

    public void Click()
    {
        AdsManager.instance.ShowReward();
        managerInstance.CloseTopmost();
    }
}
