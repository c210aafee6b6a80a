using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>
    /// Gains Amount VP shown from Source; as a trigger (Player.ActionTypeTriggers) paid each time the player builds a
    /// Building (FAV11: 2 per dwelling, FAV10: 3 per trading house).
    /// </summary>
    [Serializable]
    public class EarnScoreAction : RENRATROActionBase
    {
        public EarnScoreAction()
        {
            Type = ActionType.EarnRessource;
        }

        public int Amount { get; set; }

        /// <summary>The building whose construction pays it.</summary>
        public BuildingType Building { get; set; }

        public IncomeSource Source { get; set; }

        public override bool SameData(RENRATROActionBase other)
        {
            var score = other as EarnScoreAction;
            return base.SameData(other) && score.Amount == Amount && score.Building == Building && score.Source == Source;
        }
    }
}
