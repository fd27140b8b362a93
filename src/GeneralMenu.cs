/*
 * Slides the purchase menu's content over 0.4 seconds between a spot 5 units down and its resting
 * place, activating the object to show it and deactivating it once hidden. isMoving stays true
 * while a slide runs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The purchase menu. It starts shown as placed and slides its content up from below to appear.
/// </summary>
public class GeneralMenu : MonoBehaviour
{
    public static GeneralMenu generalMenuInstance;

    public Transform content;
    public bool isMoving;

    private readonly Vector3 hiddenPosition = new Vector3(0, -5, 0);

    void Awake()
    {
        generalMenuInstance = this;
    }

    void OnDisable()
    {
        // Deactivation stops the slide, which must not leave the screens beside it blocked.
        isMoving = false;
    }

    public void Appear()
    {
        // Only a hidden menu starts from below; a visible one slides from where it is.
        if (!gameObject.activeSelf)
        {
            content.localPosition = hiddenPosition;
            gameObject.SetActive(true);
        }

        // Stopping the running slide keeps two from moving the content at once.
        StopAllCoroutines();
        StartCoroutine(MovingCoroutine(Vector3.zero, false));
    }

    public void Disappear()
    {
        // An inactive object cannot run a coroutine, and it is already hidden.
        if (!gameObject.activeSelf)
        {
            return;
        }

        StopAllCoroutines();
        StartCoroutine(MovingCoroutine(hiddenPosition, true));
    }

    public void UpdateEntries()
    {
        foreach (var entry in GetComponentsInChildren<PurchaseEntry>())
        {
            entry.UpdateEntry();
        }
    }

    private IEnumerator MovingCoroutine(Vector3 target, bool hide)
    {
        isMoving = true;

        Vector3 start = content.localPosition;
        float startTime = Time.time;

        float processTime = 0.4f;
        float deltaTime = 0;

        // Progress is elapsed time over 0.4 from the content's starting spot, so a reversed slide
        // still takes the full 0.4 seconds; the last step snaps to the target.
        while (deltaTime < processTime)
        {
            content.localPosition = Vector3.Lerp(start, target, deltaTime / processTime);
            yield return null;

            deltaTime = Time.time - startTime;
        }

        content.localPosition = target;
        isMoving = false;

        if (hide)
        {
            gameObject.SetActive(false);
        }
    }
}
