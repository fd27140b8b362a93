/*
 * Sends game events to Unity Analytics as custom events through one Send helper. Instance finds
 * the scene's controller or creates one that survives scene loads, and GameController takes it in
 * Awake. The first Awake subscribes to the ads analytics stream and forwards each event's
 * provider, type and status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the game's events and every event of the ads as Unity Analytics custom events.
/// </summary>
public class AnalyticsController : MonoBehaviour
{
    private static AnalyticsController _instance;
    /// <summary>
    /// An existing controller is looked for first, so one placed in a scene wins over a created
    /// one.
    /// </summary>
    public static AnalyticsController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AnalyticsController>();
                if (_instance == null)
                {
                    var go = new GameObject("analytics");
                    _instance = go.AddComponent<AnalyticsController>();
                    DontDestroyOnLoad(go);
                }
            }
            return _instance;
        }
    }

    // The ads stream is static, so one subscription serves every instance for the whole run.
    private static IDisposable adsConnection;

    void Awake()
    {
        if (adsConnection == null)
        {
            // Item2 and Item3 are sent as their ToString text.
            adsConnection = newAdsManager.AdsManager.AnalyticsStream.Listen(e => Send("ads", new Dictionary<string, object>
            {
                { "provider", e.Item1 },
                { "type", e.Item2.ToString() },
                { "status", e.Item3.ToString() }
            }));
        }
    }

    public void FriendInvetedChanged()
    {
        Send("friend_invited", new Dictionary<string, object> { { "total", GlobalStat.inst.totalFriendsInvited } });
    }

    /// <summary>
    /// Seconds are cut to a whole number: 12.9 seconds sends 12.
    /// </summary>
    public void SendTutorEvent(int step, TimeSpan duration)
    {
        Send("tutorial", new Dictionary<string, object> { { "step", step }, { "seconds", (int)duration.TotalSeconds } });
    }

    private static void Send(string eventName, Dictionary<string, object> data)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, data);
    }
}
