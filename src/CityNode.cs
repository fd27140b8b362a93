/*
 * Scrolls three sprite layers leftward, each at its own speedCoeff, and wraps them so they repeat
 * without a gap. A shared speedLevel eases toward the value passed to SetCitySpeed over duration
 * seconds. SetCityLevel swaps every layer's sprites from a per-level resource folder.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlaneInfo
{
    public float speedCoeff;
    public Transform node;
    public Transform node2;
}

public class CityNode : MonoBehaviour
{
    public List<PlaneInfo> planes;

    float startTime;
    public float speedLevel;
    public float duration;
    float speedBase = 6f;


    float width = 4.8f;

    float targetSpeedLevel;

    float start_change_time;

    void Start()
    {
        SetCityLevel(1);
        // Until SetCitySpeed runs, the target stays 0, so this 0.1 start speed decays toward 0.
        speedLevel = 0.1f;
    }

    void Update()
    {
        // Lerp starts from the current speed each frame, so the approach is front-loaded and
        // reaches the target once duration has passed since the last change.
        speedLevel = Mathf.Lerp(speedLevel, targetSpeedLevel, Mathf.Clamp01((Time.time - start_change_time) / duration));
        float curMove = speedLevel * speedBase * Time.deltaTime;

        foreach (PlaneInfo p in planes)
        {
            Vector3 pos = p.node.localPosition;
            pos.x -= curMove * p.speedCoeff;
            // With width 4.8, x -4.9 wraps to -0.1, and node2 then sits at 4.7 to fill the right
            // half.
            if (pos.x <= -width)
            {
                pos.x += width;
            }
            p.node.localPosition = pos;
            pos.x += width;
            p.node2.localPosition = pos;
        }
    }

    public void SetCitySpeed(float speed)
    {
        start_change_time = Time.time;

        targetSpeedLevel = speed;
    }

    public static string path = "Textures/City/";

    public void SetCityLevel(int level)
    {
        // Out-of-range levels are pinned: 12 loads from "Textures/City/9/".
        level = Mathf.Clamp(level, 1, 9);
        string folder = path + level + "/";
        // Sprites are named 1 to 3, so planes needs at least three entries.
        for (int i = 1; i <= 3; i++)
        {
            PlaneInfo pl = planes[i - 1];
            Sprite sp = Resources.Load<Sprite>(folder + i);
            pl.node.GetComponent<SpriteRenderer>().sprite = sp;
            pl.node2.GetComponent<SpriteRenderer>().sprite = sp;
        }
    }
}
