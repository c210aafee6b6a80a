/*
 * DLC manager for this game's model types, whose online DLC step only hides the restore and
 * go-online buttons.
 */
using garvoVo.Logic.RENRATRO.Model;
using Assets.Scripts.RENRATROControls;

namespace Assets.Scripts.ABVSpecific
{
    class TXMDLCManager : DLCManagerBase<Game, Player, Statistics>
    {
        public override void GetOnlineDLC()
        {
            restoreButton.gameObject.SetActive(false);

            goOnlineButton.gameObject.SetActive(false);

        }
    }
}
