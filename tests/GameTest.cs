using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh, as a new process would: an empty world, a new data folder,
// the stand-ins' state cleared.
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "clicker-tests", Guid.NewGuid().ToString("N"));
        Application.platform = RuntimePlatform.Android;
        Application.systemLanguage = SystemLanguage.English;
        LocalizationManager.Initialize();
        GlobalStat.inst = null;
        InputManager.disable = false;
        VK.VKSdk.loggedIn = false;
        VK.VKSdk.failRequests = false;
        VK.VKSdk.friends.Clear();
        VK.VKSdk.joinedGroups.Clear();
        VK.VKSdk.invitedIds.Clear();
        VK.VKSdk.wallPosts.Clear();
        OnePF.OpenIAB.payForTests = false;
        PlayFab.PlayFabClientAPI.failNext = 0;
        Scenes.Register();
    }

    // Starts from the title scene, as the program does; a returning player skips the tutorial.
    protected void StartGame(bool newPlayer = false)
    {
        if (!newPlayer)
            GlobalStat.inst.tutor_played = 1;
        Host.LoadScene("titleScene");
        Host.Run(0.5f);
    }

    protected static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    protected static void Tap(string name)
    {
        Host.Tap(Host.Find(name));
    }

    // What the game logs while act runs.
    protected static string Log(Action act)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(old);
        }
        return log.ToString();
    }
}
