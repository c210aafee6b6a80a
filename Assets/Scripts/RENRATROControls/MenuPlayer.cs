using System;
using garvoVo.BaseLogic.Profile;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.RENRATROControls
{
    /// <summary>A player tile of the new-game screen: a player of this device, a friend or the AI.</summary>
    public class MenuPlayer : MonoBehaviour
    {
        public Text NameText;
        public GameObject MasterMarker;
        public GameObject AIMarker;

        /// <summary>The player who sets up the game (seat 1, stays seated).</summary>
        public bool IsMaster { get; private set; }
        public bool IsAI { get; private set; }

        /// <summary>The AI's strength, an index into ParameterHolder.AIDifficulties.</summary>
        public int AILevel { get; private set; }
        public FriendInfo Info { get; private set; }
        public string PicUrl { get; private set; }

        public Guid Id
        {
            get { return Info.garvoVoAccountID; }
        }

        public string Name
        {
            get { return NameText.text; }
        }

        public void Init(bool isMaster, bool isAI, int aiLevel, string name, FriendInfo info, string picUrl)
        {
            IsMaster = isMaster;
            IsAI = isAI;
            AILevel = aiLevel;
            Info = info;
            PicUrl = picUrl;
            NameText.text = name;
            MasterMarker.SetActive(isMaster);
            AIMarker.SetActive(isAI);
        }
    }
}
