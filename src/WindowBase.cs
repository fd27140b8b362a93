/*
 * Base for popup windows. Show sets the Animator's shown flag and moves the window last among its
 * siblings. Close clears the flag, moves the window first, runs the stored callback and
 * deactivates the GameObject 0.5 s later. WindowManager supplies the callback and itself through
 * SetCallback and SetManager.
 */
using System;
using System.Collections;
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    public WindowManager managerInstance;

    Animator animator;
    System.Action closeCallback;
    Coroutine disabling;

    public bool isShown;

    IEnumerator waitAndDisable(float inSeconds)
    {
        yield return new WaitForSeconds(inSeconds);
        this.gameObject.SetActive(false);
    }

    public virtual void Close()
    {
        // Close needs Show to have run first, because animator is only fetched in Show.
        animator.SetBool("shown", false);
        // The handle is kept so that a later Show can stop the pending deactivation.
        disabling = StartCoroutine(waitAndDisable(0.5f));
        isShown = false;

        //возвращаем сортлейер, если и так в нижних находилось
        this.transform.SetAsFirstSibling();

        // The callback stays stored after it runs, so it fires again on the next Close unless it
        // is replaced.
        if (closeCallback != null)
        {
            closeCallback();
        }
    }

    public void SetCallback(Action inCallback)
    {
        closeCallback = inCallback;
    }

    public void SetManager(WindowManager inManager)
    {
        managerInstance = inManager;
    }

    public virtual void Show()
    {
        // A window shown again before the close delay ends stays active.
        if (disabling != null)
        {
            StopCoroutine(disabling);
        }
        animator = GetComponent<Animator>();
        animator.SetBool("shown", true);
        isShown = true;
        Debug.Log("Showing " + name + "!");

        //ставим сортлейер, чтобы быть наверху
        this.transform.SetAsLastSibling();
    }
}
