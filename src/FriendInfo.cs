/*
 * Serializable record of three strings for a friend: id, name and photo id.
 */
using System;

[Serializable]
public class FriendInfo
{
    public string id;
    public string name;
    public string photoId;
}
