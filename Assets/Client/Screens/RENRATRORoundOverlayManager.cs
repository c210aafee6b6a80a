using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The banner at the start of a round: "Round n of 6" and the round's scoring tile. Transitions "EnterNewRound", "ExitNewRound".</summary>
public class RENRATRORoundOverlayManager : zfMonoBehaviourSingleton<RENRATRORoundOverlayManager>
{
    public Text RoundNameText;
    public Transform RoundBonusSlot;

    public Promise DoAnimation(Game game)
    {
        var def = new Deferred();
        RoundNameText.text = string.Format(ScriptLocalization.Get("% of 12"), game.RoundIndex + 1);
        while (RoundBonusSlot.childCount > 0)
        {
            TrashMan.despawn(RoundBonusSlot.GetChild(0).gameObject);
        }
        if (game.RoundIndex >= 0 && game.RoundIndex < game.RoundBonuses.Count)
        {
            GameObject tile = TrashMan.spawn(PrefabHolder._.GetRoundBonus(game.RoundBonuses[game.RoundIndex]));
            tile.transform.SetParent(RoundBonusSlot, false);
            tile.transform.localPosition = Vector3.zero;
        }
        zfTransitionQueueManager._.Play("EnterNewRound", () =>
            Run.After(ParameterHolder._.GUIMovementDuration, () => zfTransitionQueueManager._.Play("ExitNewRound", def.Resolve)));
        return def.Promise();
    }
}
