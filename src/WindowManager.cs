/*
 * Shows and closes the popup windows in its list, keeps a shared Darken image just below the
 * topmost shown window, and locks InputManager while any window is up. ShowWindow activates the
 * window of the requested type, hands it the close callback, and reorders. CloseTopmost closes the
 * shown window with the highest sibling index. Both end in Sort, which places Darken and sets
 * InputManager.disable, or clears it after a delay. A 0.5 s cooldown after each show blocks
 * CloseTopmost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WindowManager : MonoBehaviour 
{
    public List<WindowBase> windows;

    //!!!Всплывание окна заключено в 500 миллисекунд, и мы можем показать больше одного окна за раз.
    bool recentlyPoppedUp;

    GameObject darkenObject;
    Image darkImg;

    public static WindowManager instance;

    int highestSiblingIndex;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        darkenObject = transform.FindChild("Darken").gameObject;
        darkImg = darkenObject.GetComponent<Image>();
        // Darken starts transparent, and from here on its alpha changes only through
        // CrossFadeAlpha.
        darkImg.CrossFadeAlpha(0f, .1f, false);
    }

    public static bool AnyWindowShowed()
    {
        // Needs instance to be set, so a manager's Awake must have run first.
        return instance.windows.Any(@base => @base.isShown);
    }

    //Метод только для тестирования, типа "Открыл все доступные окна"
    IEnumerator CreateWindows()
    {
        yield return new WaitForSeconds(2);
        ShowWindow(GetWindow<MoreMoneyWindow>(), () => { Debug.Log("Bye-Bye"); });

        yield return new WaitForSeconds(2);
        ShowWindow(GetWindow<AchievementWindow>(), () => { Debug.Log("Bye-Bye"); });

    }

    public void ShowWindow<T>(T window, Action onClose) where T : WindowBase
    {
        darkImg.CrossFadeAlpha(0.5f, .5f, false);
        foreach (WindowBase wind in windows)
        {
            // window must be non-null. Matching is by exact runtime type and the first match wins.
            if (wind.GetType() == window.GetType())
            {
                wind.gameObject.SetActive(true);
                wind.Show();
                wind.SetCallback(onClose);
                wind.SetManager(this);

                StartCoroutine(recentCooldown(0.5f));
                break;
            }
        }

        // Sort runs even when no window matched, and in that case fades Darken back out.
        Sort();
    }

    //Сдвигаем затемнение на нижний индекс относительно одного из окон, чтобы не затемняло другие.
    void Sort()
    {
        // Darken goes to index 0 first, so it never counts as the highest index below.
        darkenObject.transform.SetSiblingIndex(0);
        highestSiblingIndex = 0;
        int tempSiblingIndex = 0;

        foreach (WindowBase wind in windows)
            if (wind.isShown)
            {
                tempSiblingIndex = wind.transform.GetSiblingIndex();
                if (tempSiblingIndex > highestSiblingIndex)
                    highestSiblingIndex = tempSiblingIndex;
            }

        // Example: shown windows at indices 2 and 4 give 4, so Darken moves to 3, just under the
        // topmost, and input stays locked.
        if (highestSiblingIndex > 0)
        {
            darkenObject.transform.SetSiblingIndex(highestSiblingIndex - 1);
            InputManager.disable = true;
        }
        else
        {
            // With no window shown, Darken fades over 0.5 s and input unlocks after the same
            // delay.
            darkImg.CrossFadeAlpha(0f, .5f, false);
            StartCoroutine(unlockInput(.5f));
        }
    }

    public T GetWindow<T>() where T : WindowBase
    {
        foreach (WindowBase wind in windows)
        {
            // Unlike ShowWindow, this also matches subclasses and returns the first entry that
            // casts to T.
            T window = wind as T;
            if (window)
            {
                return window;
            }
        }

        Debug.Log("Wrong window type!");
        return null;
    }

    IEnumerator unlockInput(float inSeconds)
    {
        yield return new WaitForSeconds(inSeconds);
        // Checked again after the wait, so a window shown in the meantime keeps input locked.
        if (highestSiblingIndex == 0)
        {
            InputManager.disable = false;
        }
    }

    IEnumerator recentCooldown(float inSeconds)
    {
        // Overlapping cooldowns share one flag, so the first one to finish clears it.
        recentlyPoppedUp = true;
        yield return new WaitForSeconds(inSeconds);
        recentlyPoppedUp = false;
    }

    /// <summary>
    /// Closes the topmost window.
    /// </summary>
    public void CloseTopmost()
    {
        if (recentlyPoppedUp)
        {
            return;
        }

        int highestSibling = 0;
        int currentSiblingIndex = 0;
        WindowBase closingWindow = null;

        //получаем окно с наивысшей позицией отображения, закрываем, и затемняем в соответственной позиции
        foreach (WindowBase window in windows.Where(window => window.isShown))
        {
            currentSiblingIndex = window.transform.GetSiblingIndex();
            // Only a strictly higher index replaces the candidate, so ties keep the earlier list
            // entry and a window at index 0 is never picked.
            if (currentSiblingIndex <= highestSibling)
            {
                continue;
            }
            highestSibling = currentSiblingIndex;
            closingWindow = window;
        }

        if (closingWindow)
        {
            // Close moves the window to index 0, so Sort then finds the next highest shown window.
            closingWindow.Close();
            Sort();
        }
    }
}
