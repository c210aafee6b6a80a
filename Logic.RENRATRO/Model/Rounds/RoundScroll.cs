using System;
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model.Actions;

namespace garvoVo.Logic.RENRATRO.Model.Rounds
{
    /// <summary>A bonus tile in play (index Id in Game.RoundScrolls).</summary>
    [Serializable]
    public class RoundScroll
    {
        public RoundScroll()
        {
            CurrentOwner = Guid.Empty;
            Actions = new List<RENRATROActionBase>();
            IncomeActions = new List<EarnRessourceAction>();
        }

        public RoundScroll(RoundScroll other)
        {
            Id = other.Id;
            Type = other.Type;
            CurrentOwner = other.CurrentOwner;
            BonusCoins = other.BonusCoins;
            BoatBonus = other.BoatBonus;
            Actions = other.Actions?.ConvertAll(a => a?.CopyAction());
            IncomeActions = other.IncomeActions?.ConvertAll(a => (EarnRessourceAction)a?.CopyAction());
        }

        public int Id { get; set; }

        /// <summary>Which tile (0..9: BON1..BON10).</summary>
        public int Type { get; set; }

        /// <summary>Guid.Empty while in the supply.</summary>
        public Guid CurrentOwner { get; set; }

        /// <summary>Coins gathered in the supply, taken with the tile.</summary>
        public int BonusCoins { get; set; }

        /// <summary>Its special action (none, or one: spade or cult step).</summary>
        public List<RENRATROActionBase> Actions { get; set; }

        public List<EarnRessourceAction> IncomeActions { get; set; }

        /// <summary>Shipping levels added while held.</summary>
        public int BoatBonus { get; set; }
    }
}
