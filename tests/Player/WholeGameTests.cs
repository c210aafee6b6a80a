using System;
using garvoVo.Logic.RENRATRO.Model;
using Xunit;

namespace Tests.Player
{
    /// <summary>Turn actions of a whole Map1 game that no other screen test plays.</summary>
    [Collection("Screens")]
    public class WholeGameTests
    {
        private const string S = Screens.S;

        [Fact]
        public void PowerActionBurnsFromBowlTwoWhatBowlThreeLacks()
        {
            Screens.Round1(out Guid ann, out _);
            int[] r = Screens.Game.Players[ann].Ressources;
            (r[(int)RessourceType.ManaBlack], r[(int)RessourceType.ManaBlue], r[(int)RessourceType.ManaRed]) = (4, 7, 1);
            int priests = r[(int)RessourceType.Priest];
            Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/PowerAction", S + "ActionView/confirmButton", S + "PowerActions/powerActionDatas1",
                S + "PowerActions/confirmButton");
            Assert.Equal((7, 3, 0, priests + 1), (r[(int)RessourceType.ManaBlack], r[(int)RessourceType.ManaBlue], r[(int)RessourceType.ManaRed], r[(int)RessourceType.Priest]));
        }
    }
}
