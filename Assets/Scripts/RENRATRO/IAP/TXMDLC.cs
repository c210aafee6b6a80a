/*
 * Activating this purchase re-initializes the shared DLC manager for this game's types.
 */
using UnityEngine;
using garvoVo.Logic.RENRATRO.Model;

public class TXMDLC : DLCBase
{
    protected override void ActivateAction()
    {
         zfMonoBehaviourSingleton<DLCManagerBase<Game, Player, Statistics>>._.Init();
    }
}
