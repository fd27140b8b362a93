/*
 * On Awake, fills a list with a single task of the default Bill type, holding 200 as its
 * pressCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialScenario : MonoBehaviour
{
	public List<TutorialTask> tasks;

	void Awake()
	{
		tasks = new List<TutorialTask>();
		tasks.Add(new TutorialTask { text = LocalizationManager.GetString("tutor_1"), pressCount = 200 });
	}
}
