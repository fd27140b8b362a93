/*
 * Ties game rewards to the social wrapper in vk. Each network action first requests a login, then
 * runs only if it succeeds. Joining a group, inviting a friend and first logging in each add money
 * through GlobalStat and show a localized message. Two coroutines run for the object's lifetime:
 * one grants the login bonus, the other refills the invite allowance. Reward flags and counters
 * live on GlobalStat.inst, which the rest of the game shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LorsatoVkController : MonoBehaviour
{
    public static LorsatoVkController instance;


    public SuspiciousVKWrapper vk;
    DateTime token_time = new DateTime(2012, 12, 25);
    bool inviting;

    AndroidJavaClass tokenActivityClass;

	public string link = "http://onelink.to/oligarch";

    static Action<bool> ags;
    static Action<bool> agt;

    void Start()
    {
        // Kept across scene loads, and the static instance points at whichever copy started last.
        DontDestroyOnLoad(gameObject);
        instance = this;

        vk = SuspiciousVKWrapper.instance;
        StartCoroutine(WatchLoginCoroutine());
        StartCoroutine(TicFriendsCoroutine());
    }

    public void Test()
    {
        InviteFriends();
    }

    public bool IsLoggedIn()
    {
        return vk.isLoggedIn();
    }

    public void JoinGroup()
    {
        DoOnLoggedIn(() =>
        {
            vk.JoinGroup("105709991", (bool ok) =>
            {
                if (!ok)
                {
                    MessageScreen.ShowErrorMessage();
                    return;
                }
                // The flag makes the join reward one-time, so repeat joins succeed but pay
                // nothing.
                if (!GlobalStat.inst.vkJoinRewardApplied)
                {
	                GlobalStat.inst.vkJoinRewardApplied = true;
                    var jr = GlobalStat.inst.GetJoinReward();
                    GlobalStat.inst.AddMoney(jr);
                    GlobalStat.inst.money_inc_join_group += jr;

                    MessageScreen.ShowTextMessage(string.Format(LocalizationManager.GetString("vk_join_reward_template"), jr));

                    if (GeneralMenu.generalMenuInstance != null) {
                        GeneralMenu.generalMenuInstance.UpdateEntries();
			        } else {
                        Debug.LogError("GeneralMenu == NULL!");
                    }
                }
            });
        });
    }

	IEnumerator TicFriendsCoroutine() {
		// Integer arithmetic gives 17280 seconds, so one invite is earned every 4.8 hours.
		double interval = 3600 * 24 / 5;
		while(true) {
			
			double time = (DateTime.Now - GlobalStat.inst.lastFriendInviteTick).TotalSeconds;
			
			int cycles = Mathf.FloorToInt((float)(time / interval));
			if (cycles > 0) {
				GlobalStat.inst.friendInviteAvailable = Mathf.Min(5, cycles + GlobalStat.inst.friendInviteAvailable);
				// Only whole cycles move the tick, so leftover time carries over: 40000 s gives 2
				// cycles, the tick moves 34560 s and 5440 s remain. When the cap of 5 is reached
				// the tick still advances, and the surplus cycles are lost.
				GlobalStat.inst.lastFriendInviteTick += TimeSpan.FromSeconds(cycles * interval);
			}

			yield return new WaitForSeconds(60);
		}
	}

    public void ReportAchievement(AchievementDescription a)
    {
        DoOnLoggedIn(() =>
        {
            vk.PostAchievement(a);
        });
    }

    public void InviteFriends()
    {
        // Checked before login and the friend-list request, so at zero the window never opens.
        if (GlobalStat.inst.friendInviteAvailable <= 0)
        {
            MessageScreen.ShowTextMessage(LocalizationManager.GetString("vk_invite_limit_reached"));
            return;
        }

        DoOnLoggedIn(() =>
        {
            vk.GetFriendList((List<FriendInfo> list) =>
            {
                WindowManager manager = FindObjectOfType<WindowManager>();
                var window = manager.GetWindow<InviteFriendsWindow>();
				window.gameObject.SetActive(true);
                // Choosing a friend sends the invite and closes the topmost window at once, before
                // the invite's result comes back.
                window.inviteRequested = (FriendInfo friend) =>
                {
                    InviteFriend(friend);
                    manager.CloseTopmost();
                };
                window.Init(list);
                manager.ShowWindow(window, null);
            });
        });
    }

    public void InviteFriend(FriendInfo friend) {

        vk.InviteFriendToGame(friend, (bool ok) =>
        {
            if (!ok)
            {
                MessageScreen.ShowErrorMessage();
                return;
            }

            // Checked again when the result arrives: at zero, the invite has gone out but no
            // allowance is spent and no reward is paid.
            if (GlobalStat.inst.friendInviteAvailable <= 0)
            {
                return;
            }

            GlobalStat.inst.friendInviteAvailable--;

            GlobalStat.inst.totalFriendsInvited++;
			AnalyticsController.Instance.FriendInvetedChanged ();


            var fr = GlobalStat.inst.GetFriendReward();
            GlobalStat.inst.AddMoney(fr);
            GlobalStat.inst.money_inc_invite_friends += fr;

            MessageScreen.ShowTextMessage(string.Format(LocalizationManager.GetString("vk_invite_reward_template"), fr));

            if (GeneralMenu.generalMenuInstance != null) {
                GeneralMenu.generalMenuInstance.UpdateEntries();
	        } else {
                Debug.LogError("GeneralMenu == NULL!");
            }
        });
    }

    public void DoOnLoggedIn(Action act)
    {
        // LogIn runs on every call. A failed login drops the action silently, with no message.
        vk.LogIn((bool ok) =>
        {
            if (ok)
            {
                act();
            }
        });
    }

    IEnumerator WatchLoginCoroutine()
    {
        while (true)
        {
			yield return new WaitForSeconds (1);


			// Polled once per second, and the flag keeps the bonus to a single grant even after
			// logging out and back in.
			if(!GlobalStat.inst.vkLoginRewardApplied && vk.isLoggedIn()) 
			{
				double bonus = GlobalStat.inst.GetLoginReward ();
                GlobalStat.inst.AddMoney(bonus);
				GlobalStat.inst.money_inc_login_vk += bonus;
	            GlobalStat.inst.vkLoginRewardApplied = true;
	
				MessageScreen.ShowTextMessage (string.Format (LocalizationManager.GetString ("vk_login_reward_template"), bonus));
			}
		}
	}

}
