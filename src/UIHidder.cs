/*
 * Slides a list of UI elements between their start and hide positions, driven by one of two
 * polling coroutines that read GameController state. StartMultiplierWatcher and StartMenuWatcher
 * share currentCoroutine, so starting one stops the other. Each watcher flips hidden and starts a
 * tracked Move, which eases currVal toward 1 (at hidePos) or 0 (at startPos) and applies it to
 * every element. Hide and Show start Move without touching hidden or moveCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIHidder : MonoBehaviour {

    public List<UIElemHideInfo> elemsToHide;
    private GameController gc;
    private bool hidden;
    /// <summary>
    /// Threshold that gc.multiplier must reach, with a combo of 10 or more, before the multiplier
    /// watcher hides the elements.
    /// </summary>
    public int multiplier;

    private Coroutine currentCoroutine;
    /// <summary>
    /// Each watcher stops the previous tracked Move before starting another, so the watchers never
    /// drive currVal twice at once.
    /// </summary>
    private Coroutine moveCoroutine;

    /// <summary>
    /// The current hide amount: 0 puts elements at startPos and 1 at hidePos; each new Move starts
    /// from wherever the last one left it.
    /// </summary>
    private float currVal;
    private float animSecs = 0.5f;

	// Use this for initialization
	void Start () {
        // gc is set here, so the watchers must be started after this object's Start has run.
        gc = GameController.instance;
	}

    //HANDLE MULTIPLIER
    public void StartMultiplierWatcher()
    {
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }
        currentCoroutine = StartCoroutine(WatchMultiplier());
    }

    private IEnumerator WatchMultiplier()
    {
        while (true)
        {
            // Example: with multiplier 5, gc.multiplier 7 and combo 8 do nothing, but combo 12
            // hides. At 20 the elements hide whatever the combo, and they show again only at
            // gc.multiplier 1 or below.
            if (gc.multiplier >= multiplier && gc.currentCombo >= 10 && !hidden)
            {
                if (moveCoroutine != null)
                {
                    StopCoroutine(moveCoroutine);
                }
                moveCoroutine = StartCoroutine(Move(1));
                hidden = true;
            }
            if (gc.multiplier >= 20 && !hidden)
            {
                if (moveCoroutine != null)
                {
                    StopCoroutine(moveCoroutine);
                }
                moveCoroutine = StartCoroutine(Move(1));
                hidden = true;
            }
            if (gc.multiplier <= 1 && hidden)
            {
                if (moveCoroutine != null)
                {
                    StopCoroutine(moveCoroutine);
                }
                moveCoroutine = StartCoroutine(Move(0));
                hidden = false;
            }
            // State is polled every 0.3 s, so a reaction can lag by up to that long.
            yield return new WaitForSeconds(0.3f);
        }
    }
    //HANDLE MULTIPLIER


    //HANDLE MENU
    public void StartMenuWatcher()
    {
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }
        currentCoroutine = StartCoroutine(MenuWatcher());
    }

    private IEnumerator MenuWatcher()
    {
        Debug.Log("MenuWatchStart");
        while (true)
        {
            // Elements show only while ClickerMenu is active and hide in every other menu, checked
            // every 0.5 s.
            if (gc.activeMenu == GameController.ActiveMenu.ClickerMenu && hidden)
            {
                if (moveCoroutine != null)
                {
                    StopCoroutine(moveCoroutine);
                }
                moveCoroutine = StartCoroutine(Move(0));
                hidden = false;
            }
            if (gc.activeMenu != GameController.ActiveMenu.ClickerMenu && !hidden)
            {
                if (moveCoroutine != null)
                {
                    StopCoroutine(moveCoroutine);
                }
                moveCoroutine = StartCoroutine(Move(1));
                hidden = true;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    //HANDLE MENU

    private IEnumerator Move(float targetVal)
    {
        // Progress advances step per second, so every move, however short, lasts animSecs (0.5 s).
        float step = 1f / animSecs;
        float startVal = currVal;
        float curr = 0f;
        while (curr < 1f)
        {
            // Example: at 60 fps, a deltaTime of 0.0167 adds about 0.033 per frame, so curr
            // reaches 1 after about 30 frames.
            curr += step * Time.deltaTime;
            if (curr > 1)
            {
                // Clamping lets the last frame land exactly on targetVal.
                curr = 1;
            }

            //SHOW
            if (targetVal == 1)
            {
                // Cubic ease toward 1: at curr 0.5 only 0.125 of the way is covered.
                currVal = Mathf.Lerp(startVal, targetVal, curr * curr * curr);
            }
            //HIDE
            else
            {
                // Quadratic ease toward 0: -curr*(curr-2) is already 0.75 at curr 0.5.
                currVal = Mathf.Lerp(startVal, targetVal, -curr * (curr - 2));
            }
            this.AdjustHidden(currVal);
            yield return null;
        }
    }

    public void Hide()
    {
        // A running watcher may undo this on its next poll, since hidden is left unchanged.
        StartCoroutine(Move(1));
    }

    public void Show()
    {
        StartCoroutine(Move(0));
    }

    private void AdjustHidden(float hidden)
    {
        elemsToHide.ForEach(delegate(UIElemHideInfo elem)
        {
            // Each position is a straight interpolation, so all easing comes from currVal.
            elem.node.localPosition = Vector3.Lerp(elem.startPos, elem.hidePos, hidden);
        });
    }
}
