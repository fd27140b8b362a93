/*
 * Lifts and grows the moneyTop transform by a fill ratio, and switches every sprite renderer under
 * it on or off.
 */
using UnityEngine;

public class BucketController : MonoBehaviour {
    public Transform moneyTop;

    public void SetRatio(float ratio)
    {
        Vector3 lp = moneyTop.localPosition;
        // Ratio 0 gives y -0.255 and scale 0.8, ratio 1 gives y 0.325 and scale 1.0, and x and z
        // stay put.
        moneyTop.localPosition = new Vector3(lp.x, -0.255f + ratio * 0.58f, lp.z);
        float scale = 0.8f + ratio * 0.2f;
        moneyTop.localScale = new Vector3(scale, scale, 1f);
    }

    public void Hide()
    {
        foreach (var rr in moneyTop.GetComponentsInChildren<SpriteRenderer>())
        {
            rr.enabled = false;
        }
    }

    public void Show()
    {
        foreach (var rr in moneyTop.GetComponentsInChildren<SpriteRenderer>())
        {
            rr.enabled = true;
        }
    }
}
