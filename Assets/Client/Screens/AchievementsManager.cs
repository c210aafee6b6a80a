using System;
using System.Collections.Generic;
using System.Linq;
using _GarvoVoLibs;
using Assets.Scripts.UIScripts;
using garvoVo.BaseLogic.BaseController;
using UnityEngine;

/// <summary>
/// Achievements of this device's account: an unlocked achievement is queued, then UnlockQueuedAchievements keeps it in
/// PlayerPrefs ("Achievements"), sends it to the achievement service (the server stand-in) for the account, and logs it.
/// </summary>
public class AchievementsManager : zfMonoBehaviourSingleton<AchievementsManager>, IClientAchievmentManagerBase
{
    private const string PrefsKey = "Achievements";
    private readonly List<string> queued = new List<string>();

    /// <summary>Queues name; checkgame: only if userid plays the current game on this device.</summary>
    public void UnlockAchievement(Guid userid, string name, bool checkgame)
    {
        var data = GameHolder._.GetCurrentGameData();
        if (checkgame && (data == null || !data.LocalPlayers.Contains(userid)))
        {
            return;
        }
        lock (queued)
        {
            if (!queued.Contains(name) && !Unlocked().Contains(name))
            {
                queued.Add(name);
            }
        }
    }

    public void UnlockQueuedAchievements(bool shownotification, bool sendtoservice)
    {
        lock (queued)
        {
            List<string> unlocked = Unlocked();
            foreach (string name in queued)
            {
                unlocked.Add(name);
                Db.Log("Achievement unlocked: " + name);
            }
            if (sendtoservice)
            {
                Net.Net.Achievements.Unlock(LocalAccount.Id, queued);
            }
            queued.Clear();
            PlayerPrefs.SetString(PrefsKey, string.Join("\n", unlocked));
        }
    }

    /// <summary>The achievements screen: each achievement it lists, locked or unlocked.</summary>
    public void ShowAchievements()
    {
        List<string> unlocked = Unlocked();
        foreach (AchievementHolder holder in AchievementsDisplayManager._.AchievementIconsList)
        {
            AchievementsDisplayManager._.SetAchievementIcon(unlocked.Contains(holder.Name), holder.Name);
        }
    }

    private static List<string> Unlocked()
    {
        return PlayerPrefs.GetString(PrefsKey, string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
            .Union(Net.Net.Achievements.Of(LocalAccount.Id)).ToList();
    }
}
