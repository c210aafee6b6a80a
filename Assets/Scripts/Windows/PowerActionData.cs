/*
 * Shows one power action slot and decides what clicking it does. Init tests a copy of the action
 * against the current player, adjusted for the player's discount ability and for block mode. If
 * the test passes, clicks go to the real handler; otherwise they go to the info handler. The cover
 * marks slots that cannot be used, and the owner image marks exhausted ones. OnClick and Animate
 * are driven by PowerActionsManager, which passes the slot's index.
 */
using I2.Loc;
using garvoVo.Logic.RENRATRO.Controller;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Preconditions;
using System;

public class PowerActionData : MonoBehaviour
{
    [SerializeField]
    private GameObject cover;
    [SerializeField]
    private Button actionButton;
    [SerializeField]
    private Image owner;

    Action<int> onClickAction;
    int index;

    /// <summary>
    /// The discount and block-mode changes are made on testAction, the copy from CopyAction, which
    /// is used only for the checks here. Preconditions[0] is treated as the
    /// MinRessourcesPrecondition throughout.
    /// </summary>
    public void Init(RENRATROActionBase action, Player currentPlayer, Action<int> onClickAction, Action<int> infoAction, int index, bool onlyblock)
    {
        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
        this.index = index;
        var testAction = RENRATROActionBase.CopyAction(action);
        if(currentPlayer != null && currentPlayer.SpecialAbilities.Contains(SpecialAbility.PowerActionDiscount))
        {
            // With the discount ability, one ManaRed is taken off both the payment and the
            // minimum. For example, a minimum of 4 becomes 3. Every other minimum is copied
            // unchanged into a new precondition.
            testAction.PaymentDict[RessourceType.ManaRed]--;
            var precondition = new MinRessourcesPrecondition()
            {
                MinRessources = new Dictionary<RessourceType, int>()
            };
            foreach(var pair in (testAction.Preconditions[0] as MinRessourcesPrecondition).MinRessources)
            {
                precondition.MinRessources[pair.Key] = pair.Value;
                if(pair.Key == RessourceType.ManaRed)
                    precondition.MinRessources[pair.Key] -= 1;
            }
            testAction.Preconditions[0] = precondition;
        }
        if(onlyblock)
        {
            ((MinRessourcesPrecondition)testAction.Preconditions[0]).MinRessources.Remove(RessourceType.Priest);
            ((MinRessourcesPrecondition)testAction.Preconditions[0]).MinRessources.Remove(RessourceType.BONUSCARD);
        }
        // In block mode, Conquest and ConquestOrTradehouse preconditions are removed, but only
        // when there is more than one precondition. The loop runs backwards so that RemoveAt does
        // not shift entries that have not been checked yet.
        if (onlyblock && testAction.Preconditions.Count > 1)
        {
            for (int i = testAction.Preconditions.Count - 1; i >= 0; i--)
            {
                if (testAction.Preconditions[i].Type == PreconditionType.ConquestOrTradehouse || testAction.Preconditions[i].Type == PreconditionType.Conquest)
                {
                    testAction.Preconditions.RemoveAt(i);
                }
            }
        }
        // The real handler is used only in the PlayGame phase, with a handler and a player given,
        // all preconditions met, and the action not exhausted unless the player has
        // IgnoreExhausted. Any other case routes clicks to the info handler.
        if (game.GamePhase == GamePhases.PlayGame && onClickAction != null && currentPlayer != null && PreconditionController.CheckAllPreconditions(testAction, zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data, currentPlayer) && (!testAction.Exhausted || currentPlayer.SpecialAbilities.Contains(SpecialAbility.IgnoreExhausted)))
        {
            this.onClickAction = onClickAction;
        }
        else
        {
            this.onClickAction = infoAction;
        }
        // The cover ignores Exhausted, so an exhausted action whose preconditions pass stays
        // uncovered. Its owner image is taken from the original action, not the copy.
        cover.SetActive(currentPlayer == null || !PreconditionController.CheckAllPreconditions(testAction, zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data, currentPlayer) || game.GamePhase != GamePhases.PlayGame);
        owner.gameObject.SetActive(action.Exhausted);
        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().SetBool("Animating", false);
        }
    }

    public void OnClick()
    {
        if (onClickAction == null)
        {
            return;
        }
        onClickAction(index);
    }

    public void Animate(bool animate)
    {
        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().SetBool("Animating", animate);
        }
    }
}
