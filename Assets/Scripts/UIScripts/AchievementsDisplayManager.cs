/*
 * Maps achievement names to pairs of locked and unlocked icon objects set up in the inspector. It
 * toggles them to show an achievement's state and reads that state back from the unlocked icon.
 * The lookup table is built lazily on the first call to either public method.
 */
using System;
using System.Collections.Generic;
using _GarvoVoLibs;
using Assets._GarvoVoLibs.Net.Net;
using garvoVo.BaseLogic.BaseModel;
using UnityEngine;

namespace Assets.Scripts.UIScripts
{
    class AchievementsDisplayManager : zfMonoBehaviourSingleton<AchievementsDisplayManager>
    {
        public AchievementHolder[] AchievementIconsList;

        Dictionary<string, AchievementHolder> AchievementsIconsDict;
        bool initialized;
        
        private void Init()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            
            AchievementsIconsDict = new Dictionary<string, AchievementHolder>();
            foreach (var achievement in AchievementIconsList)
            {
                // Assigning through the indexer means a repeated name keeps the last holder in the
                // list instead of throwing.
                AchievementsIconsDict[achievement.Name] = achievement;
            }
        }

        public void SetAchievementIcon(bool unlocked, string name)
        {
            Init();

            if (AchievementsIconsDict.ContainsKey(name))
            {
                AchievementsIconsDict[name].LockedImage.SetActive(!unlocked);
                AchievementsIconsDict[name].UnlockedImage.SetActive(unlocked);
            }
            else
            {
                Db.LogWarning("Achievementsmanager doesn't know: " + name);
            }
        }

        public bool AchievementSet(string name)
        {
            Init();
            try
            {
                // The unlocked state is read from the icon's own active flag; an unknown name is
                // logged and the KeyNotFoundException is thrown again.
                return AchievementsIconsDict[name].UnlockedImage.activeSelf;
            }
            catch (KeyNotFoundException e)
            {
                Db.LogError("Couldnt find: " + name);
                throw e;
            }
            
        }


    }

    [Serializable]
    public class AchievementHolder
    {
        public string Name;
        public GameObject LockedImage;
        public GameObject UnlockedImage;
    }
}
