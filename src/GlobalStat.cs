using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress, kept in the rotating "globalstat" save files.
/// </summary>
[Serializable]
public class GlobalStat
{
    [Serializable]
    public class ReceiptForVerify
    {
        public string receipt;
        public string type;
        public string currency;
        public int price;
        public string androidSignature;
        public string originalJson;
        public string sku;
    }

    private static GlobalStat inst_;

    /// <summary>
    /// Loaded from the newest readable save on first read, else a new player. Set it to null to
    /// load again.
    /// </summary>
    public static GlobalStat inst
    {
        get
        {
            if (inst_ == null)
            {
                inst_ = PersistentData.Load<GlobalStat>("globalstat") ?? new GlobalStat();
            }
            return inst_;
        }
        set { inst_ = value; }
    }

    public static void Save()
    {
        PersistentData.Save(inst, "globalstat");
    }

    public bool soundEnabled = true;

    public double money;

    public double money_inc_join_group;
    public double money_inc_invite_friends;
    public double money_inc_login_vk;
    public double money_inc_safe;
    public double money_inc_deposit;
    public double money_inc_safe_row;

    public bool vkLoginRewardApplied;
    public bool vkJoinRewardApplied;
    public int friendInviteAvailable = 5;
    // Invites regenerate from the first launch.
    public DateTime lastFriendInviteTick = DateTime.Now;
    public int totalFriendsInvited;

    public List<ReceiptForVerify> receiptsForVerify = new List<ReceiptForVerify>();

    // Kind and number of the last upgrade bought: "safe_3", "bill_0", "passive_2".
    public string lastBoughtUpgrade = "safe_0";

    public int launches;
    public bool showRateApp = true;
    public bool needShowRateApp;
    public DateTime lastShowRateUsWindow;

    // The safe: seconds (Utils.GetCurrentTime) since it last started filling, its contents, size
    // and income per hour.
    public long savingStartTime;
    public double currentBucket;
    public double bucketSize = 1000;
    public double bucketIncome = 100;
    public int cell;

    public int tutor_played;
    public List<long> twenty_revenue_end_time_list = new List<long>();
    public bool mmm;

    public void AddMoney(double amount)
    {
        money += amount;
    }

    public double GetLoginReward()
    {
        return bucketIncome * 2;
    }

    public double GetJoinReward()
    {
        return bucketIncome * 3;
    }

    public double GetFriendReward()
    {
        return bucketIncome;
    }

    /// <summary>
    /// "safe_3" gives the localized name of the kind and the number counted from 1: "Politics 4".
    /// </summary>
    public string GetLastUpgradeName()
    {
        string[] names = lastBoughtUpgrade.Split('_');
        return LocalizationManager.GetString("upgrade_" + names[0]) + " " + (int.Parse(names[1]) + 1);
    }
}
