/*
 * Runs the tutorial as a chain of coroutines. StartTutor builds the task list and StartPlay walks
 * it in order. For each task, a text panel slides in and waits for a tap on the character, then
 * the task's own condition is awaited: enough money, a three-press button sequence, or a state
 * clearing. Each step's duration is then sent to analytics. The public flags (blockRayCast,
 * waitforpress, buttonIdToHit, closeButtonId) expose what is being waited for, and Hit sets
 * pressed to end the current press wait.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using newAdsManager;

public class TutorialPlayer : MonoBehaviour
{
	public GameController game;
	public GameObject su_button;
	public GameObject pu_button;
	public GameObject bu_button;
	public GameObject to_button;

	public GameObject su_menu;
	public GameObject pu_menu;
	public GameObject bu_menu;
	public GameObject to_menu;

	public Transform tutorialNode;
	public TextMesh textNode;
	/// <summary>
	/// Rebuilt by TutorScenario each time StartTutor runs.
	/// </summary>
	public List<TutorialTask> tasks;
	public bool playing;
	public bool blockRayCast;
	public bool pressed;
	public Transform animatedArrow;
	public SpriteRenderer bottomMenuMask;
	public Transform hand;
	public bool waitforpress;
	public bool waitforbill;
	public bool waitforcombo;
	public bool waitforbutton;
	public bool block;
	public string buttonIdToHit;
	public string closeButtonId;
	public Transform arrowButton;
	public int currentTimes;
	public Transform blackRect;
	public Transform Fade;
	public Transform MenuButtons;
	public TutorialTask currentTask;


	/// <summary>
	/// Found lazily in the scene on first access; if none exists, the search repeats on every
	/// access.
	/// </summary>
	private static TutorialPlayer _instance;
	public static TutorialPlayer instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<TutorialPlayer>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Tasks without an explicit type default to Bill, the enum's first value, so their pressCount
	/// is a money threshold: the first task waits until money reaches 50. Button targets are
	/// prefix_suffix, and the prefix picks the menu in WaitForButton. The Text task only shows its
	/// panel, since StartPlay has no case for it.
	/// </summary>
	void TutorScenario()
	{
		tasks = new List<TutorialTask>();
		tasks.Add(new TutorialTask(){text = LocalizationManager.GetString("tutor_1"), pressCount = 50});
		tasks.Add(new TutorialTask(){text = LocalizationManager.GetString("tutor_5"), pressCount = 200});
		tasks.Add(new TutorialTask(){type = TutorialTask.Type.Button, text = LocalizationManager.GetString("tutor_6"), pressCount = 1, target = "bu_0"});
		tasks.Add(new TutorialTask(){text = LocalizationManager.GetString("tutor_7"), pressCount = 80});
		tasks.Add(new TutorialTask(){type = TutorialTask.Type.Button, text = LocalizationManager.GetString("tutor_8"), pressCount = 1, target = "pu_0"});
		tasks.Add(new TutorialTask(){type = TutorialTask.Type.Text, text = LocalizationManager.GetString("tutor_9")});
		tasks.Add(new TutorialTask(){text = LocalizationManager.GetString("tutor_10"), pressCount = 400});
		tasks.Add(new TutorialTask(){type = TutorialTask.Type.Button, text = LocalizationManager.GetString("tutor_11"), pressCount = 1, target = "su_0"});
		tasks.Add(new TutorialTask(){text = LocalizationManager.GetString("tutor_12"), pressCount = 500});
		tasks.Add(new TutorialTask(){type = TutorialTask.Type.Button, text = LocalizationManager.GetString("tutor_13"), pressCount = 1, target = "twenty_Revenue"});
		tasks.Add(new TutorialTask(){type = TutorialTask.Type.MMM, text = LocalizationManager.GetString("tutor_14")});
		tasks.Add(new TutorialTask(){type = TutorialTask.Type.End, text = LocalizationManager.GetString("tutor_15")});
	}

	void Start()
	{
	}


	/// <summary>
	/// The flags are set before the coroutine starts. The hand shown here is hidden again by
	/// WaitForBill once money passes 10, or by End.
	/// </summary>
	public void StartTutor()
	{
		playing = true;
		waitforcombo = true;
		blockRayCast = true;
		buttonIdToHit = string.Empty;
		TutorScenario();

		hand.gameObject.SetActive(true);
		StartCoroutine(StartPlay(tasks));
	}

	/// <summary>
	/// Resets the flags StartTutor set and records the tutorial as played; it runs from inside
	/// StartPlay when the End task is reached.
	/// </summary>
	void End()
	{
		AdsManager.instance.ClearInterstitialShowTime();
		Debug.Log("#TUTOR End Play ");
		playing = false;
		blockRayCast = false;
		waitforcombo = false;
		buttonIdToHit = string.Empty;
		GlobalStat.inst.tutor_played = 1;

		hand.gameObject.SetActive(false);
	}

	/// <summary>
	/// Start time of the current step, used for the duration sent to analytics.
	/// </summary>
	private DateTime lastStep;

	IEnumerator StartPlay(List<TutorialTask> tasks)
	{
		Debug.Log("#TUTOR Start Play " + tasks.Count + " tasks");

		int tasknum = 0;

		// Tasks are strictly sequential: each one's panel and wait finish before the next task
		// begins.
		foreach (TutorialTask task in tasks)
		{
			lastStep = DateTime.Now;
			currentTask = task;
			yield return StartCoroutine(ShowCharAndText(task));

			// The End task still sends its analytics event after End has run.
			switch (task.type)
			{
				case TutorialTask.Type.Bill:
					yield return StartCoroutine(WaitForBill(task.pressCount));
					break;
				case TutorialTask.Type.Button:
					yield return StartCoroutine(WaitForButton(task.target));
					break;
				case TutorialTask.Type.MMM:
					yield return StartCoroutine(WaitForMMM());
					break;
				case TutorialTask.Type.End:
					End();
					break;
			}

			// The pre-increment numbers steps from 1. The duration covers the panel time as well
			// as the wait.
			AnalyticsController.Instance.SendTutorEvent(++tasknum, DateTime.Now - lastStep);
		}

	}

	/// <summary>
	/// Clears pressed first so an earlier Hit is not counted, then polls once per frame until Hit
	/// sets it.
	/// </summary>
	IEnumerator WaitForPress()
	{
		Debug.Log("#TUTOR WaitForPress " + buttonIdToHit);
		waitforpress = true;
		pressed = false;
		while (true)
		{
			if (pressed)
			{
				break;
			}
			yield return null;
		}
		waitforpress = false;
	}

	/// <summary>
	/// Disables every 2D collider under MenuButtons while waiting for the character tap. Afterwards
	/// every one of them is enabled, whatever its state was before.
	/// </summary>
	IEnumerator WaitForCharPress()
	{
		Debug.Log("#TUTOR WaitForCharPress ");

		foreach (var col in MenuButtons.gameObject.GetComponentsInChildren<Collider2D>())
		{
			col.enabled = false;
		}

		waitforpress = true;
		pressed = false;

		// Published so the tap on the character can be matched to this wait.
		buttonIdToHit = "Char";

		while (true)
		{
			if (pressed)
			{
				break;
			}
			yield return null;
		}

		foreach (var col in MenuButtons.gameObject.GetComponentsInChildren<Collider2D>())
		{
			col.enabled = true;
		}

		buttonIdToHit = string.Empty;
		waitforpress = false;
	}

	public void Hit()
	{
		Debug.Log("#TUTOR Hit ");
		pressed = true;
	}

	/// <summary>
	/// Guides three presses: open the menu with its view button, press the target item inside it,
	/// then press the view button again with closeButtonId set. For "bu_0", the prefix "bu" points
	/// the arrow at bu_button, then at the bu_menu child named "bu_0". For "twenty_Revenue", the
	/// to_ button and menu are used. A prefix outside these four leaves both transforms null.
	/// </summary>
	IEnumerator WaitForButton(string buttonId)
	{
		waitforbutton = true;
		blockRayCast = true;

		Debug.Log("#TUTOR WaitForButton " + buttonId);

		Transform viewForArrow = null;
		Transform mnuForArrow = null;
		// Only the part before the first underscore is used; the full id is still the child name
		// looked up in the menu.
		string[] buttonStats = buttonId.Split('_');
		switch (buttonStats[0])
		{
			case "pu":
				viewForArrow = pu_button.transform;
				mnuForArrow = pu_menu.transform.FindChild(buttonId);
				buttonIdToHit = pu_button.name;
				break;
			case "su":
				viewForArrow = su_button.transform;
				mnuForArrow = su_menu.transform.FindChild(buttonId);
				buttonIdToHit = su_button.name;
				break;
			case "bu":
				viewForArrow = bu_button.transform;
				mnuForArrow = bu_menu.transform.FindChild(buttonId);
				buttonIdToHit = bu_button.name;
				break;
			case "twenty":
				viewForArrow = to_button.transform;
				mnuForArrow = to_menu.transform.FindChild(buttonId);
				buttonIdToHit = to_button.name;
				break;
		}


		ShowArrow(viewForArrow);
		yield return StartCoroutine(WaitForPress());
		// Switches the expected hit to the menu item. The 0.7-second delay comes before the
		// flipped arrow is placed over it.
		buttonIdToHit = mnuForArrow.name;
		yield return new WaitForSeconds(0.7f);
		ShowArrow(mnuForArrow, true);
		yield return StartCoroutine(WaitForPress());
		buttonIdToHit = viewForArrow.name;
		// Only the third press, back on the view button, publishes closeButtonId.
		closeButtonId = "closeButton";
		ShowArrow(viewForArrow);
		yield return StartCoroutine(WaitForPress());
		buttonIdToHit = string.Empty;
		closeButtonId = string.Empty;
		HideArrow();
		yield return new WaitForSeconds(0.5f);
		// Input blocking is released only 0.5 seconds after the arrow is hidden.
		blockRayCast = false;
		waitforbutton = false;
	}

	/// <summary>
	/// Lets raycasts through, then waits until the revenue end-time list is empty and mmm is false.
	/// If both already hold, it finishes at once.
	/// </summary>
	IEnumerator WaitForMMM()
	{
		Debug.Log("#TUTOR WaitForMMM ");
		blockRayCast = false;
		while (GlobalStat.inst.twenty_revenue_end_time_list.Count > 0 || GlobalStat.inst.mmm == true)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Polls each frame until money is at least the threshold. The activeSelf check means the hand
	/// is deactivated only once, on the first frame money exceeds 10.
	/// </summary>
	IEnumerator WaitForBill(int money)
	{
		waitforbill = true;
		Debug.Log("#TUTOR WaitForBill " + money.ToString());
		while (GlobalStat.inst.money < money)
		{
			if (hand.gameObject.activeSelf && GlobalStat.inst.money > 10)
			{
				hand.gameObject.SetActive(false);
			}
			yield return null;
		}
		waitforbill = false;
	}

	/// <summary>
	/// Masks off the bottom menu, turns on the fade and blocks raycasts while the panel slides from
	/// hidePos to showPos over 0.1 seconds. It then holds for 3 seconds and waits for a character
	/// tap before sliding back and undoing all three.
	/// </summary>
	IEnumerator ShowCharAndText(TutorialTask task)
	{
		Debug.Log("#TUTOR ShowCharAndText ");
		bottomMenuMask.enabled = false;

		Fade.renderer.enabled = true;
		GameController.instance.generalMenu.Disappear();
		blockRayCast = true;
		float showInterval = 0.1f;
		// Only the y of the screen's bottom-left corner in world space is kept, because x is
		// overwritten with 12.6.
		Vector2 showPos = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f));

		float defaultAspect = Utils.screenAspect(Utils.defaultScreenSize);
		float currentAspect = Utils.screenAspect(new Vector2(Screen.currentResolution.width, Screen.currentResolution.height));

		showPos.x = 12.6f;
		Vector2 hidePos = new Vector2(12.6f, -12f);

		// Languages other than Russian also get a smaller text scale and pass 24 instead of 17 to
		// FormatString.
		if (LocalizationManager.GetLanguage() != "russian")
		{
			textNode.transform.localScale = new Vector3(0.02f, 0.035f, 0f);
			textNode.text = Utils.FormatString(task.text, 24);
		}
		else
		{
			textNode.text = Utils.FormatString(task.text, 17);
		}
		
		float currTime = 0f;
		// The ratio can pass 1 on the last frame; at about 0.016 s per frame the slide takes
		// around 7 frames, and the assignment after the loop snaps to the exact end point.
		while (currTime < showInterval)
		{
			yield return null;
			currTime += Time.deltaTime;
			tutorialNode.localPosition = Vector2.Lerp(hidePos, showPos, Utils.EaseIn((currTime / showInterval), 0f, 1f));
		}
		tutorialNode.position = showPos;
		yield return new WaitForSeconds(3f);
		yield return StartCoroutine(WaitForCharPress());
		currTime = 0f;
		while (currTime < showInterval)
		{
			yield return null;
			currTime += Time.deltaTime;
			tutorialNode.position = Vector2.Lerp(showPos, hidePos, Utils.EaseOut((currTime / showInterval), 0f, 1f));
		}
		tutorialNode.position = hidePos;

		bottomMenuMask.enabled = true;
		Fade.renderer.enabled = false;
		blockRayCast = false;
	}

	/// <summary>
	/// Centers the arrow horizontally on the view's Collider2D, 0.5 above its top edge. The flipped
	/// form rotates 180 degrees about X and sits 1.3 below the top: a top at y=2 gives 2.5 or 0.7.
	/// The view must carry a Collider2D.
	/// </summary>
	void ShowArrow(Transform view, bool upsidedown = false)
	{
		animatedArrow.gameObject.SetActive(true);

		float arrowOffset = 0.5f;

		if (upsidedown)
		{
			animatedArrow.rotation = Quaternion.Euler(180f, 0f, 0f);
			arrowOffset = -1.3f;
		}
		else
		{
			animatedArrow.rotation = Quaternion.Euler(0f, 0f, 0f);
		}
		Vector2 newPos = new Vector2(view.GetComponent<Collider2D>().bounds.center.x, view.GetComponent<Collider2D>().bounds.max.y + arrowOffset);
		animatedArrow.position = newPos;
	}

	void HideArrow()
	{
		animatedArrow.gameObject.SetActive(false);
	}

}


/// <summary>
/// One tutorial step; the meaning of pressCount depends on type, and it defaults to 1.
/// </summary>
public class TutorialTask
{
	public enum Type
	{
		Bill,
		Button,
		Text,
		MMM,
		End
	}
	
	public Type type;
	public string target;
	public string text;
	public int pressCount = 1;
}
