using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The banner at the start of a player's turn (name, faction, faction image); a mini turn (a decision outside the
/// player's turn, e.g. taking power from a neighbour's build) shows its marker. Transitions "EnterNewTurn", "ExitNewTurn".
/// </summary>
public class RENRATROOverlayManager : zfMonoBehaviourSingleton<RENRATROOverlayManager>
{
    public Text PlayerNameText;
    public Text FactionNameText;
    public Image FactionImage;
    public GameObject MiniTurnMarker;

    public Promise DoAnimation(Player player, bool miniTurn)
    {
        var def = new Deferred();
        PlayerNameText.text = player.Name;
        FactionNameText.text = ScriptLocalization.Get("FactionName" + player.Faction);
        FactionImage.sprite = PrefabHolder._.GetFactionImage(player.Faction);
        MiniTurnMarker.SetActive(miniTurn);
        zfTransitionQueueManager._.Play("EnterNewTurn", () =>
            Run.After(ParameterHolder._.GUIMovementDuration, () => zfTransitionQueueManager._.Play("ExitNewTurn", def.Resolve)));
        return def.Promise();
    }
}
