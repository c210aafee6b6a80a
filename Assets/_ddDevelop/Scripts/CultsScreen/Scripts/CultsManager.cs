/*
 * Controls the cult board screen as a singleton. Init hides the other side panels, turns off
 * camera touch, redraws all four tracks with the caller's click action and plays the Enter
 * transition, resolving its promise when it ends. In the flows built here, a track click hands a
 * confirm action to EnableAction. ConfirmClicked marks the screen confirmed and runs that action,
 * which hides the board and sends requests through MessageManager. The moving flag blocks clicks
 * while a transition plays, and shown tells CultsManagerClicked whether to open or close the
 * board.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;

public class CultsManager : zfMonoBehaviourSingleton<CultsManager>
{
    /// <summary>
    /// Order is fixed by the switches below: 0 Fire, 1 Water, 2 Earth, 3 Air.
    /// </summary>
    [SerializeField] CultDataHolder[] cultDataHolders;

    /// <summary>
    /// True from the start of an Enter or Exit transition until its callback; CultsManagerClicked
    /// ignores clicks meanwhile.
    /// </summary>
    private bool moving;
    private bool shown;

    private Action confirmAction;

    [SerializeField] Button confirmButton;
    [SerializeField] Text descriptionText;
    [SerializeField] Text ValueFire;
    [SerializeField] Text ValueWater;
    [SerializeField] Text ValueEarth;
    [SerializeField] Text ValueAir;
    [SerializeField] Text ValueKeys;
    [SerializeField] ScrollRect scrollRect;
    [SerializeField] Toggle ToggleFire;
    [SerializeField] Toggle ToggleWater;
    [SerializeField] Toggle ToggleEarth;
    [SerializeField] Toggle ToggleAir;
    /// <summary>
    /// Set by ConfirmClicked before the confirm action runs and cleared by Init. HidePromise reads
    /// it to tell a confirmed close from a plain one.
    /// </summary>
    public bool confirmed;

    public Promise Init(Action<RessourceType> onclickAction, string text, int minamount = 0)
    {
        confirmed = false;
        zfMonoBehaviourSingleton<TutorialScreenManager>._.DisableAnims();
        zfMonoBehaviourSingleton<RoundScrollsManager>._.Hide(false);
        zfMonoBehaviourSingleton<MiraclesManager>._.Hide();
        zfMonoBehaviourSingleton<ExchangesManager>._.Hide();
        zfMonoBehaviourSingleton<CitiesManager>._.Hide();
        zfMonoBehaviourSingleton<RoundBonusManager>._.Hide();
        zfMonoBehaviourSingleton<ScoresManager>._.Hide();
        zfMonoBehaviourSingleton<PowerActionsManager>._.Hide();
        Camera.main.GetComponent<BitBenderGames.MobileTouchCamera>().enabled = false;
        var def = new Deferred();
        descriptionText.text = text;
        // Confirm stays off until a track click calls EnableAction.
        confirmButton.interactable = false;
        moving = true;
        shown = true;
        var data = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData();
        foreach (var holder in cultDataHolders)
        {
            holder.Init(data.Data, onclickAction, Guid.Empty, minamount);
        }

        GetComponent<zfUGUITweener>().StartTransition("Enter", () =>
        {

            moving = false;
            def.Resolve();
        });
        // Worker matches no case in EnableAnimation, so this only stops the animation on every
        // track.
        EnableAnimation(RessourceType.Worker);
        // Scrolls the board to its bottom.
        scrollRect.verticalNormalizedPosition = 0;

        // The Reject toggles show the current player's stored flags only when that player is
        // local; otherwise they all show off. An empty text is replaced by the default description
        // only in the local case.
        if (data.LocalPlayers.Contains(data.Data.CurrentPlayer))
        {
            Player player = data.Data.Players[data.Data.CurrentPlayer];
            ToggleFire.isOn = player.RejectFire10;
            ToggleAir.isOn = player.RejectAir10;
            ToggleEarth.isOn = player.RejectEarth10;
            ToggleWater.isOn = player.RejectWater10;

            if (text == string.Empty)
            {
                descriptionText.text = ScriptLocalization.Get("CultScreenDescrpition");
            }
        }
        else
        {
            ToggleFire.isOn = false;
            ToggleAir.isOn = false;
            ToggleEarth.isOn = false;
            ToggleWater.isOn = false;
        }

        return def.Promise();
    }

    public void UpdateValues()
    {
        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
        Player player = game.Players[game.CurrentPlayer];
        ValueFire.text = player.Ressources[(int)RessourceType.Fire].ToString();
        ValueWater.text = player.Ressources[(int)RessourceType.Water].ToString();
        ValueEarth.text = player.Ressources[(int)RessourceType.Earth].ToString();
        ValueAir.text = player.Ressources[(int)RessourceType.Air].ToString();
        ValueKeys.text = player.Ressources[(int)RessourceType.PriestKey].ToString();
    }

    public void CultsManagerClicked()
    {
        // Clicks are ignored while messages are still queued, during a transition, and in the
        // tutorial at any step other than 216.
        if (!zfMonoBehaviourSingleton<MessageManager>._.AreQueuesEmpty()) return;

        if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial)
        {
            if (zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != 216) return;
        }

        if (moving)
            return;

        if (!shown)
        {
            var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData();
            // A pending EarnChosenCult for the local current player, while End Turn is not
            // interactable, opens the board in choose-a-cult mode.
            if (!zfMonoBehaviourSingleton<LeftSideConsoleManager>._.EndTurnButton.interactable && game.Data.RoundDescription.ActionToComplete != null
                && game.Data.RoundDescription.ActionToComplete.Type == ActionType.EarnChosenCult
                && game.LocalPlayers.Contains(game.Data.CurrentPlayer))
            {
                InitWithAction();
            }
            else if (!game.Data.RoundDescription.WaitingForEndTurn && game.LocalPlayers.Contains(game.Data.CurrentPlayer) && game.Data.RoundDescription.ActionToComplete == null && game.Data.Players[game.Data.CurrentPlayer].Ressources[(int)RessourceType.Priest] > 0)
            {
                // Reached when no action is pending, the round is not waiting for end turn, and
                // the local current player holds at least one Priest.
                Action<RessourceType> onclickAction = culttype =>
                {
                    RessourceType selectedCult = culttype;

                    // order: air, earth, fire, water
                    List<PriestSlot> cultsSlots = null;
                    switch (culttype)
                    {
                        case RessourceType.Air: cultsSlots = game.Data.AirPriestSlots; break;
                        case RessourceType.Earth: cultsSlots = game.Data.EarthPriestSlots; break;
                        case RessourceType.Fire: cultsSlots = game.Data.FirePriestSlots; break;
                        case RessourceType.Water: cultsSlots = game.Data.WaterPriestSlots; break;
                        default: throw new Exception("Dont know cult " + culttype);
                    }

                    // place stays false, which means spend, when the chosen cult has no free slot.
                    // If a slot is free, the panel's callbacks set it. Because the lambda below
                    // captures the variable, it reads whatever the panel set by the time Confirm
                    // is pressed.
                    bool place = false;
                    foreach (var slot in cultsSlots)
                    {
                        if (slot.Owner == Guid.Empty)
                        {
                            zfMonoBehaviourSingleton<PlaceSpendPriestPanelManager>._.Init(() => { place = true; }, () => { place = false; });
                            break;
                        }
                    }

                    // Hides the board, then requests placing or spending a priest, and then
                    // completing the resource choice with the chosen cult, in that order.
                    Action onMovedAction = () =>
                    {
                        zfMonoBehaviourSingleton<CultsManager>._.Hide();
                        if (place)
                            zfMonoBehaviourSingleton<MessageManager>._.RequestPlacePriest(game.Data.CurrentPlayer);
                        else
                            zfMonoBehaviourSingleton<MessageManager>._.RequestSpendPriest(game.Data.CurrentPlayer);
                        zfMonoBehaviourSingleton<MessageManager>._.RequestCompleteChooseRessource(selectedCult, game.Data.CurrentPlayer);
                    };

                    zfMonoBehaviourSingleton<CultsManager>._.EnableAction(onMovedAction);
                };

                zfMonoBehaviourSingleton<CultsManager>._.Init(onclickAction, ScriptLocalization.Get("InteractionPlacePriestForCultDescription"));
            }
            else
            {
                // View-only: every holder gets a null action, so track clicks do nothing and
                // Confirm stays off.
                Init(null, string.Empty);
            }
        }
        else
        {
            Hide();
        }

        // Opening and closing both advance the tutorial.
        if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial)
        {
            zfMonoBehaviourSingleton<MainGameScreenManager>._.AdvanceTutorial();
        }
    }

    /// <summary>The board's Close button; in the tutorial only where the step asks to close it (218).</summary>
    public void CloseClicked()
    {
        if (!zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial || zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep == 218)
        {
            Hide();
        }
    }

    /// <summary>
    /// Choose-a-cult mode: a track click only arms Confirm, which hides the board and completes the
    /// pending choice with that cult for the current player.
    /// </summary>
    private void InitWithAction()
    {
        Action<RessourceType> onclickAction = culttype =>
        {
            Action onMovedAction = () =>
            {
                zfMonoBehaviourSingleton<CultsManager>._.Hide();
                zfMonoBehaviourSingleton<MessageManager>._.RequestCompleteChooseRessource(culttype, zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.CurrentPlayer);
            };
            EnableAction(onMovedAction);
        };
        
        Init(onclickAction, ScriptLocalization.Get("InteractionEarnChosenCultDescription"));
    }

    public void Hide()
    {
         HidePromise();
    }

    public Promise HidePromise()
    {
        var def = new Deferred();
        // In the tutorial at step 307 an unconfirmed close is refused: the promise resolves at
        // once and the board stays shown.
        if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial && !confirmed && zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep == 307)
        {
            def.Resolve();
            return def.Promise();
        }
        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData();
        // An unconfirmed close while an EarnChosenCult is still pending for the local current
        // player calls StartCultTabAnimation(false) on the tutorial screen.
        if (!confirmed && game.Data.RoundDescription.ActionToComplete != null && game.Data.RoundDescription.ActionToComplete.Type == ActionType.EarnChosenCult
            && game.LocalPlayers.Contains(game.Data.CurrentPlayer))
        {
            zfMonoBehaviourSingleton<TutorialScreenManager>._.StartCultTabAnimation(false);
        }

        // shown is cleared at once, but moving stays true until the Exit transition ends, so a
        // click in between is ignored instead of reopening the board.
        shown = false;
        moving = true;
        Camera.main.GetComponent<BitBenderGames.MobileTouchCamera>().enabled = true;

        GetComponent<zfUGUITweener>().StartTransition("Exit", () =>
        {
            moving = false;
            def.Resolve();
        });
        if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial && zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep == 218)
        {
            zfMonoBehaviourSingleton<MainGameScreenManager>._.AdvanceTutorial();
        }

        return def.Promise();
    }

    /// <summary>
    /// Each track click calls this again and replaces the stored action, so the cult chosen last is
    /// the one Confirm uses.
    /// </summary>
    public void EnableAction(Action confirmAction)
    {
        this.confirmAction = confirmAction;
        confirmButton.interactable = true;
    }

    public void ConfirmClicked()
    {
        if (confirmAction == null)
            return;

        // Set before the action runs, so the action's own Hide call counts as confirmed in
        // HidePromise.
        confirmed = true;
        confirmAction();
    }

    /// <summary>
    /// Animates one player's move on the track of the given cult; any key other than the four cults
    /// throws.
    /// </summary>
    public Promise DisplayCultEarned(Guid playerId, KeyValuePair<RessourceType, int> earnedRessources)
    {
        switch (earnedRessources.Key)
        {
            case RessourceType.Fire: return cultDataHolders[0].EarnRessource(playerId, earnedRessources.Value);
            case RessourceType.Water: return cultDataHolders[1].EarnRessource(playerId, earnedRessources.Value);
            case RessourceType.Earth: return cultDataHolders[2].EarnRessource(playerId, earnedRessources.Value);
            case RessourceType.Air: return cultDataHolders[3].EarnRessource(playerId, earnedRessources.Value);
            default: throw new Exception("Don't know how to handle: " + earnedRessources.Key);
        }
    }

    /// <summary>
    /// Redraws one track with no click action, leaving ignorePlayer off it.
    /// </summary>
    public void UpdateCult(RessourceType cult, Guid ignorePlayer)
    {
        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
        switch (cult)
        {
            case RessourceType.Fire:  cultDataHolders[0].Init(game, null, ignorePlayer, 0); break;
            case RessourceType.Water:  cultDataHolders[1].Init(game, null, ignorePlayer, 0); break;
            case RessourceType.Earth:  cultDataHolders[2].Init(game, null, ignorePlayer, 0); break;
            case RessourceType.Air:  cultDataHolders[3].Init(game, null, ignorePlayer, 0); break;
            default: throw new Exception("Don't know how to handle: " + cult);
        }
    }

    /// <summary>
    /// Turns the Animating flag off on every track, then on for the given cult only.
    /// </summary>
    public void EnableAnimation(RessourceType cult)
    {
        foreach (var holder in cultDataHolders)
        {
            holder.GetComponent<Animator>().SetBool("Animating", false);
        }
        switch (cult)
        {
            case RessourceType.Fire: cultDataHolders[0].GetComponent<Animator>().SetBool("Animating", true); break;
            case RessourceType.Water: cultDataHolders[1].GetComponent<Animator>().SetBool("Animating", true); break;
            case RessourceType.Earth: cultDataHolders[2].GetComponent<Animator>().SetBool("Animating", true); break;
            case RessourceType.Air: cultDataHolders[3].GetComponent<Animator>().SetBool("Animating", true); break;
        }
    }

    /// <summary>
    /// Each of the four toggle handlers writes the current player's Reject flag for its cult
    /// straight into the model, and only when that player is local.
    /// </summary>
    public void ToggleAirClicked(bool value)
    {
        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData();
        if (!game.LocalPlayers.Contains(game.Data.CurrentPlayer)) return;

        Player player = game.Data.Players[game.Data.CurrentPlayer];

        player.RejectAir10 = value;
    }

    public void ToggleEarthClicked(bool value)
    {

        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData();
        if (!game.LocalPlayers.Contains(game.Data.CurrentPlayer)) return;

        Player player = game.Data.Players[game.Data.CurrentPlayer];

        player.RejectEarth10 = value;
    }

    public void ToggleFireClicked(bool value)
    {

        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData();
        if (!game.LocalPlayers.Contains(game.Data.CurrentPlayer)) return;

        Player player = game.Data.Players[game.Data.CurrentPlayer];

        player.RejectFire10 = value;
    }

    public void ToggleWaterClicked(bool value)
    {

        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData();
        if (!game.LocalPlayers.Contains(game.Data.CurrentPlayer)) return;

        Player player = game.Data.Players[game.Data.CurrentPlayer];

        player.RejectWater10 = value;
    }
}
