/*
 * Matchmaking selection manager whose Init only passes the automatch flag on to the base.
 */
using Assets.Scripts.RENRATROScreens;

namespace Assets.Scripts.RENRATROSpecific
{
    class RENRATROMatchmakingSelectManager : MatchmakingSelectManager
    {
        public override void Init(bool automatchmake)
        {
            base.Init(automatchmake);
        }
    }
}
