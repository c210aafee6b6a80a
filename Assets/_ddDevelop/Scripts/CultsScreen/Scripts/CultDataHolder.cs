/*
 * Draws one cult track for the serialized CultType and animates a player's marker along it. Init
 * reads the game model and decides whether clicks on the track reach the caller's action. It also
 * shows each filled priest slot in its owner's colour and rebuilds every field, so that each
 * player sits on the field whose index is their value in this cult. EarnRessource then moves one
 * marker from its old field to its new one.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;

public class CultDataHolder : MonoBehaviour
{
    [SerializeField] Image[] PlacedPriests; // placed priests
    /// <summary>
    /// Indexed directly by a player's value in this cult, so it needs one field for every value a
    /// player can reach.
    /// </summary>
    [SerializeField] CultFieldData[] CultFields;

    [SerializeField] RessourceType CultType;

    private Action<RessourceType> action;

    /// <summary>
    /// Editor helper: fills CultFields from the children of child 2, and PlacedPriests from the
    /// first child of each child of child 3, in hierarchy order.
    /// </summary>
    [ContextMenu("SetComponents")]
    void SetComponents()
    {
        var fields = new List<CultFieldData>();
        for (int i = 0; i < transform.GetChild(2).childCount; i++)
        {
            fields.Add(transform.GetChild(2).GetChild(i).GetComponent<CultFieldData>());
        }
        CultFields = fields.ToArray();

        var priests = new List<Image>();
        for (int i = 0; i < transform.GetChild(3).childCount; i++)
        {
            priests.Add(transform.GetChild(3).GetChild(i).GetChild(0).GetComponent<Image>());
        }
        PlacedPriests = priests.ToArray();
    }


    public void Init(Game game, Action<RessourceType> onclickAction, Guid ignorePlayer, int minamount)
    {
        action = onclickAction;
        // Clicks are turned off when the value is below minamount. With minamount 0 they are also
        // off at value 10, or at value 9 with no PriestKey. For example, value 9 with one key
        // keeps the action, but value 9 with zero keys clears it.
        if (game.Players[game.CurrentPlayer].Ressources[(int)CultType] < minamount
            || minamount == 0 && (game.Players[game.CurrentPlayer].Ressources[(int)RessourceType.PriestKey] == 0 && game.Players[game.CurrentPlayer].Ressources[(int)CultType] == 9 || game.Players[game.CurrentPlayer].Ressources[(int)CultType] == 10))
        {
            action = null;
        }

        // set placed priests
        for (int i = 0; i < PlacedPriests.Length; i++)
        {
            List<PriestSlot> slots = null;
            switch (CultType)
            {
                case RessourceType.Air: slots = game.AirPriestSlots; break;
                case RessourceType.Water: slots = game.WaterPriestSlots; break;
                case RessourceType.Earth: slots = game.EarthPriestSlots; break;
                case RessourceType.Fire: slots = game.FirePriestSlots; break;
                default: throw new Exception("Dont know the cult: " + CultType);
            }

            // PlacedPriests[i] mirrors slots[i], so the cult's slot list needs at least as many
            // entries as PlacedPriests; an empty Owner hides the image.
            if (slots[i].Owner == Guid.Empty)
            {
                PlacedPriests[i].gameObject.SetActive(false);
            }
            else
            {
                PlacedPriests[i].gameObject.SetActive(true);
                FieldColor color = game.Players[slots[i].Owner].Homefield;
                if (game.Players[slots[i].Owner].Faction == FactionType.Shapeshifters || game.Players[slots[i].Owner].Faction == FactionType.Riverwalkers)
                    color = game.FirstColorToColorless;

                PlacedPriests[i].sprite = zfMonoBehaviourSingleton<PrefabHolder>._.GetPriestColor(color);
            }
        }

        foreach (var field in CultFields)
        {
            field.Clear();
        }

        foreach (var p in game.Players)
        {
            if (p.Key == ignorePlayer) continue;
            CultFields[p.Value.Ressources[(int)CultType]].AddPlayer(p.Value);
        }

    }

    public void OnClick()
    {
        if (action == null) return;

        // Forwards this track's cult to the stored action and highlights the track; does nothing
        // when Init cleared the action.
        action(CultType);
        zfMonoBehaviourSingleton<CultsManager>._.EnableAnimation(CultType);
    }

    public Promise EarnRessource(Guid playerId, int earnedRessourcesValue)
    {
        var def = new Deferred();

        Player player = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.Players[playerId];

        // The model already holds the new value, so the start field is derived from it. For
        // example, value 7 after earning 3 starts the clone at field 4 and lands it on field 7.
        int endvalue = player.Ressources[(int)CultType];
        int startvalue = endvalue - earnedRessourcesValue;

        GameObject meeple = CultFields[startvalue].GetPlayerMeeple(player);

        Go.to(meeple.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration, new GoTweenConfig().position(CultFields[endvalue].transform.position).onComplete((tween) =>
       {
           // The flying clone is discarded and the player is added as a regular marker on the end
           // field. That field's newest slot is pulsed before the promise resolves.
           GameObject.Destroy(meeple);
           CultFields[endvalue].AddPlayer(player);
           CultFields[endvalue].AnimateLast().Done(() =>
           {
               def.Resolve();
           });
       }));

        return def.Promise();
    }
}
