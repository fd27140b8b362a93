/*
 * Picks the route out of the title scene one frame after it starts. A first-time player who is not
 * logged in gets localized button labels and a watcher coroutine, which loads the play scene a
 * frame later. Anyone else goes straight to that scene.
 */
using System.Collections;
using UnityEngine;

public class TitleScreen : MonoBehaviour
{
	public GameObject buttons;

	public UnityEngine.UI.Text buttonEnterSimpleText;
	public UnityEngine.UI.Text buttonEnterVkText;

	private SuspiciousVKWrapper.UserOrigin origin = SuspiciousVKWrapper.UserOrigin.Unknown;
	private bool waitingForOrigin = false;

	IEnumerator Start()
	{
		yield return null;

		// Both stats and the login state must be available here, since they are read after only a
		// single frame.
		if (GlobalStat.inst.tutor_played == 0 && !LorsatoVkController.instance.IsLoggedIn())
		{
			buttonEnterSimpleText.text = LocalizationManager.GetString("title_enter_simple");
			buttonEnterVkText.text = LocalizationManager.GetString("title_enter_vk");
			StartCoroutine(WatchUserOrigin());
		}
		else
		{
			EnterSimple();
		}
	}

	public IEnumerator WatchUserOrigin()
	{
		yield return null;
		EnterSimple();
	}

	public void EnterSimple()
	{
		Application.LoadLevel("playScene");
	}

	public void EnterVK()
	{
		// The level load happens only inside the callback given to DoOnLoggedIn, not on the button
		// press itself.
		LorsatoVkController.instance.DoOnLoggedIn(() => {
			Application.LoadLevel("playScene");
		});
	}
}
