// Stand-in for the VK social network SDK: an account held in memory whose friends and failures the host sets.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VK
{
    public static class VKSdk
    {
        public class Friend
        {
            public string id, name, photoUrl;

            public Friend(string id, string name, string photoUrl)
            {
                this.id = id;
                this.name = name;
                this.photoUrl = photoUrl;
            }
        }

        public static List<Friend> friends = new List<Friend>();
        public static bool loggedIn;
        // While set, every call answers failure (no connection, cancelled login).
        public static bool failRequests;

        public static readonly List<string> joinedGroups = new List<string>();
        public static readonly List<string> invitedIds = new List<string>();
        public static readonly List<string> wallPosts = new List<string>();

        public static bool IsLoggedIn()
        {
            return loggedIn;
        }

        public static void Login(Action<bool> done)
        {
            if (!failRequests)
                loggedIn = true;
            Debug.Log(loggedIn ? "vk: logged in" : "vk: login failed");
            done(loggedIn);
        }

        static bool Fails(string what, bool valid = true)
        {
            if (loggedIn && !failRequests && valid)
                return false;
            Debug.Log("vk: " + what + " failed");
            return true;
        }

        public static void JoinGroup(string groupId, Action<bool> done)
        {
            if (Fails("join group " + groupId))
            {
                done(false);
                return;
            }
            if (!joinedGroups.Contains(groupId))
                joinedGroups.Add(groupId);
            Debug.Log("vk: joined group " + groupId);
            done(true);
        }

        public static void GetFriends(Action<List<Friend>> done)
        {
            if (Fails("friend list"))
            {
                done(null);
                return;
            }
            Debug.Log("vk: " + friends.Count + " friends");
            done(new List<Friend>(friends));
        }

        public static void AppInvite(string friendId, Action<bool> done)
        {
            if (Fails("invite " + friendId, friends.Exists(f => f.id == friendId)))
            {
                done(false);
                return;
            }
            invitedIds.Add(friendId);
            Debug.Log("vk: invited " + friendId);
            done(true);
        }

        public static void WallPost(string message, Action<bool> done)
        {
            if (Fails("wall post"))
            {
                done(false);
                return;
            }
            wallPosts.Add(message);
            Debug.Log("vk: wall post: " + message);
            done(true);
        }
    }
}
