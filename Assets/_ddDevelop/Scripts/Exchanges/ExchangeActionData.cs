/*
 * Shows one exchange action. A cover appears when the current player can't pay every entry of its
 * PaymentDict or a MiniTurn is on. A button reports the action's index back to the caller.
 */
using System;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeActionData : MonoBehaviour
{
    [SerializeField] GameObject cover;
    [SerializeField] Button actionButton;

    private Action<int> onClickAction;

    private int index;

    public void Init(RENRATROActionBase action, Player currentPlayer, Action<int> onClickAction, int index, bool animate)
    {
        this.index = index;
        bool canDo = true;
        foreach (var payment in action.PaymentDict)
        {
            if (currentPlayer == null || currentPlayer.Ressources[(int)payment.Key] < payment.Value)
            {
                canDo = false;
            }
        }
        if (canDo)
        {
            canDo = !zfMonoBehaviourSingleton<MainGameScreenManager>._.MiniTurn;
        }
        cover.SetActive(!canDo);

        // Without a click action or a player, the button is disabled. The cover has no effect on
        // the button, so a covered action with both set stays clickable.
        if (onClickAction != null && currentPlayer != null)
        {
            this.onClickAction = onClickAction;
        }
        else
        {
            actionButton.interactable = false;
        }

        GetComponent<Animator>().SetBool("Animating", animate);
    }

    public void OnClick()
    {
        if (onClickAction == null) return;

        onClickAction(index);
    }
}
