/*
 * Runs the power action panel: opens it, fills every slot and collects one selection before
 * sending it as a power action request or a block request. Each opening path builds a click
 * handler that stores selectedAction, highlights the slot and arms the confirm button.
 * ConfirmClicked then runs the stored confirm action. The moving flag blocks toggling while the
 * Enter or Exit transition is running. savedAction keeps the last handler so that ToggleOnlyBlock
 * can refill the slots in the other mode.
 */
using I2.Loc;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Preconditions;
using garvoVo.Logic.RENRATRO.Model.Rounds;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PowerActionsManager : zfMonoBehaviourSingleton<PowerActionsManager>
{
    [SerializeField]
    private Button confirmButton;
    [SerializeField]
    private Button emptyActionToggle;
    [SerializeField]
    private GameObject[] actionGraphics;
    [SerializeField]
    private PowerActionData[] powerActionDatas;

    [SerializeField]
    private Text descriptionText;

    private Action confirmAction;
    /// <summary>
    /// True from the start of an Enter or Exit transition until its completion callback runs.
    /// PowerActionsClicked ignores clicks while it is set.
    /// </summary>
    bool moving;
    bool shown;
    /// <summary>
    /// Read when the confirm action runs, not when it is built, so the last slot clicked before
    /// confirming is the one sent.
    /// </summary>
    int selectedAction;
    bool onlyblock;
    /// <summary>
    /// The handler from the last Init, reused by ToggleOnlyBlock.
    /// </summary>
    Action<int> savedAction;

    /// <summary>
    /// Hides the other map panels and disables touch camera control. It then fills slot i from
    /// game.PowerActions[i], so the game must hold at least as many power actions as there are
    /// slots. The confirm button starts disabled until a slot handler calls EnableAction.
    /// </summary>
    public void Init(Player currentPlayer, Action<int> onClickAction, bool onlyblock)
    {
        savedAction = onClickAction;
        zfMonoBehaviourSingleton<RoundScrollsManager>._.Hide(false);
        zfMonoBehaviourSingleton<CultsManager>._.Hide();
        zfMonoBehaviourSingleton<MiraclesManager>._.Hide();
        zfMonoBehaviourSingleton<ExchangesManager>._.Hide();
        zfMonoBehaviourSingleton<CitiesManager>._.Hide();
        zfMonoBehaviourSingleton<RoundBonusManager>._.Hide();
        zfMonoBehaviourSingleton<ScoresManager>._.Hide();
        Camera.main.GetComponent<BitBenderGames.MobileTouchCamera>().enabled = false;
        moving = true;
        shown = true;
        confirmButton.interactable = false;
        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
        if (onClickAction != null)
        {
            descriptionText.text = ScriptLocalization.Get("PowerActionDescription");
        }
        else
        {
            descriptionText.text = string.Empty;
        }
        for(int i = 0; i < powerActionDatas.Length; i++)
        {
            powerActionDatas[i].Init(game.PowerActions[i], currentPlayer, onClickAction, ShowInfo, i, onlyblock);
        }

        // The block-mode toggle appears only when the panel is opened for the player whose turn it
        // is, with a handler, in the PlayGame phase.
        if(game.GamePhase == GamePhases.PlayGame && onClickAction != null && currentPlayer != null && game.CurrentPlayer == currentPlayer.Id)
        {
            emptyActionToggle.gameObject.SetActive(true);
        }
        else
        {
            emptyActionToggle.gameObject.SetActive(false);
        }

        this.onlyblock = onlyblock;
        // In block mode the action graphics are hidden and the toggle is drawn fully opaque.
        // Otherwise it is drawn at half alpha. ToggleOnlyBlock repeats these settings.
        if(onlyblock)
        {
            foreach(var go in actionGraphics)
            {
                go.SetActive(false);
            }
            foreach(var image in emptyActionToggle.GetComponentsInChildren<Image>())
            {
                image.color = new Color(1, 1, 1, 1);
            }
        }
        else
        {
            foreach (var go in actionGraphics)
            {
                go.SetActive(true);
            }
            foreach (var image in emptyActionToggle.GetComponentsInChildren<Image>())
            {
                image.color = new Color(1, 1, 1, 0.5f);
            }
        }
        GetComponent<zfUGUITweener>().StartTransition("Enter", () =>
        {
            moving = false;
        });

    }

    /// <summary>
    /// Opens or closes the panel. It does nothing while message queues are busy, during a
    /// transition, or in the tutorial at any step but 209.
    /// </summary>
    public void PowerActionsClicked()
    {
        if (!zfMonoBehaviourSingleton<MessageManager>._.AreQueuesEmpty())
        {
            return;
        }
        if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial && zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != 209)
        {
            return;
        }
        if (moving)
        {
            return;
        }
        if (!shown)
        {
            var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData();
            // Slots are selectable only when the end-turn button is disabled, the current player
            // is local, no action is pending and no yes/no panel is open. Otherwise the panel
            // opens read-only with no player, so every slot is covered and only shows information.
            if (zfMonoBehaviourSingleton<LeftSideConsoleManager>._.EndTurnButton.interactable == false && game.LocalPlayers.Contains(game.Data.CurrentPlayer) && game.Data.RoundDescription.ActionToComplete == null && !zfMonoBehaviourSingleton<YesNoActionPanelManager>._.Active)
            {
                Action<int> onClickAction = (int actionindex) =>
                {
                    descriptionText.text = ScriptLocalization.Get("PowerActionDescription" + actionindex);
                    selectedAction = actionindex;
                    Action action = () =>
                    {
                        // The block-or-act choice reads the onlyblock field when confirm runs, so
                        // ToggleOnlyBlock after selecting changes which request is sent.
                        Hide();
                        if (!onlyblock)
                            zfMonoBehaviourSingleton<MessageManager>._.RequestPowerAction(game.Data.CurrentPlayer, selectedAction);
                        else
                            zfMonoBehaviourSingleton<MessageManager>._.RequestBlockPowerAction(game.Data.CurrentPlayer, selectedAction);
                    };
                    EnableAction(action);
                    for (int i = 0; i < powerActionDatas.Length; i++)
                    {
                        powerActionDatas[i].Animate(i == actionindex);
                    }
                };
                // Each opening passes false, so the panel always starts outside block mode.
                Init(game.Data.Players[game.Data.CurrentPlayer], onClickAction, false);
            }
            else
            {
                Init(null, null, false);
            }
        }
        else
        {
            Hide();
        }
        if(zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial)
        {
            zfMonoBehaviourSingleton<MainGameScreenManager>._.AdvanceTutorial();
        }
    }

    /// <summary>
    /// Opens the panel with a slot already chosen and confirmable. Later clicks on another slot
    /// replace the choice, because confirmAction reads selectedAction when it runs.
    /// </summary>
    public void ShortCut(Player player, int selectedindex)
    {
        Action confirmAction = () =>
        {
            Hide();
            if (!onlyblock)
                zfMonoBehaviourSingleton<MessageManager>._.RequestPowerAction(player.Id, selectedAction);
            else
                zfMonoBehaviourSingleton<MessageManager>._.RequestBlockPowerAction(player.Id, selectedAction);
        };
        Action<int> onClickAction = (int actionindex) =>
        {
            descriptionText.text = ScriptLocalization.Get("PowerActionDescription" + actionindex);
            selectedAction = actionindex;
            EnableAction(confirmAction);
            for (int i = 0; i < powerActionDatas.Length; i++)
            {
                powerActionDatas[i].Animate(i == actionindex);
            }
        };
        Init(player, onClickAction, false);
        descriptionText.text = ScriptLocalization.Get("PowerActionDescription" + selectedindex);
        selectedAction = selectedindex;
        EnableAction(confirmAction);
        for (int i = 0; i < powerActionDatas.Length; i++)
        {
            powerActionDatas[i].Animate(i == selectedindex);
        }
    }

    /// <summary>
    /// The other panels hidden by Init are not shown again here.
    /// </summary>
    public void Hide()
    {
        shown = false;
        moving = true;
        GetComponent<zfUGUITweener>().StartTransition("Exit", () =>
        {
            moving = false;
        });
        Camera.main.GetComponent<BitBenderGames.MobileTouchCamera>().enabled = true;
    }

    public void EnableAction(Action action)
    {
        confirmButton.interactable = true;
        confirmAction = action;
    }

    /// <summary>
    /// In the tutorial, only slot 2 at step 211 can be confirmed.
    /// </summary>
    public void ConfirmClicked()
    {
        if (confirmAction == null)
            return;
        if(zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial)
        {
            if(zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != 211 || selectedAction != 2)
            {
                return;
            }
        }
        zfMonoBehaviourSingleton<TutorialScreenManager>._.Hide();
        confirmAction();
    }

    /// <summary>
    /// Used as the info handler for slots that cannot be chosen. It shows the description and
    /// disables confirm, but it does not clear the stored confirm action.
    /// </summary>
    public void ShowInfo(int actionindex)
    {
        descriptionText.text = ScriptLocalization.Get("PowerActionDescription" + actionindex);
        confirmButton.interactable = false;
        for (int i = 0; i < powerActionDatas.Length; i++)
        {
            powerActionDatas[i].Animate(i == actionindex);
        }
    }

    /// <summary>
    /// Opens the panel with selectable slots for the given player, not necessarily the current one.
    /// </summary>
    public void ExecuteInOne(Guid playerId, bool reset)
    {
        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
        var player = game.Players[playerId];
        Action<int> onClickAction = (int actionindex) =>
        {
            descriptionText.text = ScriptLocalization.Get("PowerActionDescription" + actionindex);
            selectedAction = actionindex;
            Action action = () =>
            {
                Hide();
                if (!onlyblock)
                    zfMonoBehaviourSingleton<MessageManager>._.RequestPowerAction(playerId, selectedAction);
                else
                    zfMonoBehaviourSingleton<MessageManager>._.RequestBlockPowerAction(playerId, selectedAction);
            };
            EnableAction(action);

            for (int i = 0; i < powerActionDatas.Length; i++)
            {
                powerActionDatas[i].Animate(i == actionindex);
            }
        };
        Init(player, onClickAction, false);
    }

    /// <summary>
    /// Flips block mode and refills every slot for the current player with savedAction. Their
    /// preconditions are rechecked under the new mode, and slots that are no longer allowed switch
    /// to the info handler.
    /// </summary>
    public void ToggleOnlyBlock()
    {
        if (onlyblock)
        {
            onlyblock = false;
            foreach (var go in actionGraphics)
            {
                go.SetActive(true);
            }
            foreach (var image in emptyActionToggle.GetComponentsInChildren<Image>())
            {
                image.color = new Color(1, 1, 1, 0.5f);
            }
        }
        else
        {
            onlyblock = true;
            foreach (var go in actionGraphics)
            {
                go.SetActive(false);
            }
            foreach (var image in emptyActionToggle.GetComponentsInChildren<Image>())
            {
                image.color = new Color(1, 1, 1, 1);
            }
        }
        Init(zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.Players[zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.CurrentPlayer], savedAction, onlyblock);
    }
}
