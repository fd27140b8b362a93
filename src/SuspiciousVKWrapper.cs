/*
 * Wraps the VK SDK's login, group, friend, invite and wall post calls behind one lazily created
 * instance. Results go to the callers' callbacks. Friend records become FriendInfo, with the photo
 * URL in photoId. An achievement post is built from the localized name and description plus a
 * link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VK;

public class SuspiciousVKWrapper
{
    static SuspiciousVKWrapper _instance;

    public static SuspiciousVKWrapper instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SuspiciousVKWrapper();
            }
            return _instance;
        }
    }

    public enum UserOrigin
    {
        Unknown,
        Simple,
        VK
    }

    public bool isLoggedIn()
    {
        return VKSdk.IsLoggedIn();
    }

    public void LogIn(Action<bool> done)
    {
        // An existing session answers true at once, without a new login.
        if (VKSdk.IsLoggedIn())
        {
            done(true);
            return;
        }
        VKSdk.Login(done);
    }

    public void JoinGroup(string groupId, Action<bool> done)
    {
        VKSdk.JoinGroup(groupId, done);
    }

    public void GetFriendList(Action<List<FriendInfo>> done)
    {
        VKSdk.GetFriends((List<VKSdk.Friend> friends) =>
        {
            // A failed request never reaches the caller, which has no failure path.
            if (friends == null)
            {
                MessageScreen.ShowErrorMessage();
                return;
            }
            done(friends.Select(f => new FriendInfo { id = f.id, name = f.name, photoId = f.photoUrl }).ToList());
        });
    }

    public void InviteFriendToGame(FriendInfo friend, Action<bool> done)
    {
        VKSdk.AppInvite(friend.id, done);
    }

    public void PostAchievement(AchievementDescription a)
    {
        // The post reads as name, description and link, separated by spaces.
        string text = LocalizationManager.GetString(a.nameStringId) + " " + LocalizationManager.GetString(a.descriptionStringId)
            + " " + LorsatoVkController.instance.link;
        VKSdk.WallPost(text, (bool ok) =>
        {
            // A failed post is only logged, and the caller is never told.
            if (!ok)
            {
                Debug.LogWarning("vk: achievement not posted");
            }
        });
    }
}
