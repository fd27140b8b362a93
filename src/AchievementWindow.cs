/*
 * Shows a localized popup for an earned achievement. Awake sets the fixed texts, Init must then
 * supply the achievement, and the VK button reports it and closes the topmost window.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementWindow : WindowBase
{
	public Text title;
	public Text youGot;
	public Text name;
	public Text wannaShare;

	private AchievementController ac;
	AchievementDescription achievement;

	public void Awake()
	{
		title.text = LocalizationManager.GetString("achievement_window_name");
		wannaShare.text = LocalizationManager.GetString("achievement_window_wanna_share");
		ac = FindObjectOfType<AchievementController>();
	}

	public void Init(AchievementDescription ad)
	{
		achievement = ad;
		name.text = LocalizationManager.GetString(achievement.nameStringId);
		youGot.text = LocalizationManager.GetString(achievement.descriptionStringId);
	}

	public void ClickVK()
	{
		// Init must have run before this, since the achievement field is only set there.
		LorsatoVkController.instance.ReportAchievement(achievement);
		managerInstance.CloseTopmost();
	}
	
	public void ClickFB()
	{
	}
}
