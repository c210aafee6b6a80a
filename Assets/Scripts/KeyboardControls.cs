/*
 * Turns key releases into the same actions the game screen's buttons trigger, checked once per
 * frame in Update. Each frame it stops early while the object is inactive, while chat, the bug
 * report or the players list blocks input, during the tutorial, or when no game data is loaded.
 * Every key is tested with GetKeyUp, so an action fires once on release and not while the key is
 * held. The key checks are independent ifs, so one frame can handle several keys. A return inside
 * the S, F3–F5 or finished-game checks drops every key tested after it for that frame. The class
 * keeps no state of its own and reads and drives only singleton managers.
 */
using System;
using UnityEngine;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine.UI;

public class KeyboardControls : MonoBehaviour 
{
    /// <summary>
    /// Called by Unity every frame while this component is enabled; the order of the checks below
    /// decides which keys a mid-method return can cut off.
    /// </summary>
    private void Update () 
    {
        // While chat is open, input is blocked except in a frame where LeftControl is released, so
        // the chat toggle further down can still close the chat.
        if(!gameObject.activeInHierarchy || (MainGameScreenManager.Instance.chatShown && !Input.GetKeyUp(KeyCode.LeftControl)) || ReportBugManager.Instance.Shown || PlayersManager.Instance.Shown) return;
        if(ReportBugManager.Instance.Shown) return;
        if(MainGameScreenManager.Instance.InTutorial) return;
        
        var m_game = GameHolder.Instance.GetCurrentGameData();
        // Without current game data there are no players or phases to route keys to.
        if(m_game==null) return;

        // The letters F, G, H, J, V, B, N and M each call the click handler of one panel, the same
        // entry point as clicking its button.
        if(Input.GetKeyUp(KeyCode.F))
        {
            ExchangesManager.Instance.ExchangesClicked();
        }
        if(Input.GetKeyUp(KeyCode.G))
        {
            CitiesManager.Instance.CitiesClicked();
        }
        if(Input.GetKeyUp(KeyCode.H))
        {
            ScoresManager.Instance.ScoresManagerClicked();
        }
        if(Input.GetKeyUp(KeyCode.J))
        {
            RoundScrollsManager.Instance.RoundScrollClicked();
        }
        if(Input.GetKeyUp(KeyCode.V))
        {
            MiraclesManager.Instance.MiraclesClicked(); 
        }
        if(Input.GetKeyUp(KeyCode.B))
        {
            CultsManager.Instance.CultsManagerClicked();
        }
        if(Input.GetKeyUp(KeyCode.N))
        {
            PowerActionsManager.Instance.PowerActionsClicked();
        }
        if(Input.GetKeyUp(KeyCode.M))
        {
            RoundBonusManager.Instance.RoundBonusClicked();
        }

        if(Input.GetKeyUp(KeyCode.Space))
        {
            GoToNextGameManager.Instance.Clicked();
        }
        // The false argument is passed through as it stands; the menu manager decides what it
        // means.
        if(Input.GetKeyUp(KeyCode.LeftAlt))
        {
            MainGameScreenManager.Instance.MenuClicked(false);
        }
        // LeftControl reaches this line even with chat shown, because of the exception in the
        // first guard.
        if(Input.GetKeyUp(KeyCode.LeftControl))
        {
            MainGameScreenManager.Instance.ChatClicked();
        }

        if(Input.GetKeyUp(KeyCode.LeftShift))
        {
            // Hides both panels only when both are shown; if either is hidden, both are shown. For
            // example, left shown and right hidden leads to Show on both, which puts them back in
            // step.
            if(!LeftSideTerraformManager.Instance.shown || !RightSideRoundOverviewManager.Instance.shown)
            {
                LeftSideTerraformManager.Instance.Show();
                RightSideRoundOverviewManager.Instance.Show();
                
            }
            else
            {
                 LeftSideTerraformManager.Instance.Hide();
                RightSideRoundOverviewManager.Instance.Hide();
                
            }
            
        }

        if(Input.GetKeyUp(KeyCode.Return))
        {
            // The end-turn button's interactable state is the gate, so Return can end a turn only
            // when the button itself could.
            if(LeftSideConsoleManager.Instance.EndTurnButton.interactable)
            {
                LeftSideConsoleManager.Instance.EndTurn();
            }
            
        }

        if(Input.GetKeyUp(KeyCode.Backspace))
        {
            MainGameScreenManager.Instance.RevertToLastStadium();
        }
        // S and Keypad5 are the center keys of the letter and numpad groups used for action
        // buttons below, and they open the action view for a local player.
        if(Input.GetKeyUp(KeyCode.S)||Input.GetKeyUp(KeyCode.Keypad5))
        {
            Guid playerId = Guid.Empty;
            // Picks the local player whose turn it is. If no local player is current, it falls
            // back to the first local player, and that player then fails the turn check on 112.
            foreach (var localPlayerId in m_game.LocalPlayers) 
            {
                if (m_game.Data.CurrentPlayer == localPlayerId) 
                {
                    playerId = localPlayerId;
                    break;
                }
            }
            if(playerId == Guid.Empty && m_game.LocalPlayers.Count > 0)
            {
                playerId = m_game.LocalPlayers[0];
            }
            // With no local players at all, the whole Update ends here, so keys checked later in
            // this frame are ignored.
            if(playerId == Guid.Empty) return;  
            Player player = m_game.Data.Players[playerId];
            // Opens the action view only on this player's turn, while ending the turn is not yet
            // possible and no pending action has to be finished first; otherwise the else branch
            // only hides the race view.
            if(m_game.Data.CurrentPlayer == player.Id && m_game.LocalPlayers.Contains(player.Id) && !LeftSideConsoleManager.Instance.EndTurnButton.interactable &&  m_game.Data.RoundDescription.ActionToComplete == null)
            {
                // In tutorial mode only the five own-player-click steps listed here let the action
                // view open; any other step returns.
                if(MainGameScreenManager.Instance.InTutorial && MainGameScreenManager.Instance.TutorialStep != (int)TutorialStep.OwnPlayerClick && MainGameScreenManager.Instance.TutorialStep != (int)TutorialStep.OwnPlayerClickUpgradeShip && MainGameScreenManager.Instance.TutorialStep != (int)TutorialStep.OwnPlayerClickEndTurn && MainGameScreenManager.Instance.TutorialStep != (int)TutorialStep.OwnPlayerClickPlacePriest && MainGameScreenManager.Instance.TutorialStep != (int)TutorialStep.OwnPlayerClickForUpgradeSanctuary) return; 
                if(MainGameScreenManager.Instance.InTutorial)
                {
                    TutorialScreenManager.Instance.Hide();
                    if(MainGameScreenManager.Instance.TutorialStep == (int)TutorialStep.OwnPlayerClick || MainGameScreenManager.Instance.TutorialStep == (int)TutorialStep.OwnPlayerClickForUpgradeSanctuary)
                    {
                        MainGameScreenManager.Instance.AdvanceTutorial();
                    }
                    if(MainGameScreenManager.Instance.TutorialStep == (int)TutorialStep.OwnPlayerClickUpgradeShip)
                    {
                        TutorialScreenManager.Instance.StartUpgradeBoatActionAnimation();
                    }
                    if(MainGameScreenManager.Instance.TutorialStep == (int)TutorialStep.OwnPlayerClickEndTurn)
                    {
                        TutorialScreenManager.Instance.StartEndTurnActionAnimation();    
                    }
                    if(MainGameScreenManager.Instance.TutorialStep == (int)TutorialStep.OwnPlayerClickPlacePriest)
                    {
                        TutorialScreenManager.Instance.StartPlacePriestAnimation();        
                    }
                    
                }
                // Read before Init so the branch below sees whether the action view was visible
                // before this key press.
                var currentlyVisibleActionView = ActionViewManager.Instance.shown;
             
                ActionViewManager.Instance.Init(player);

                // If the race view is open, the player-screen transition plays only after its hide
                // completes. If the action view was already initialized and visible, the race
                // view's hide handler runs instead. Otherwise the transition plays at once.
                if (RaceViewManager.Instance.shown) {
                    RaceViewManager.Instance.Hide().Done(() =>
                    {
                        zfTransitionQueueManager.Instance.Play("EnterPlayerScreenAction");
                    }); 
                } else if(ActionViewManager.Instance.initialized && currentlyVisibleActionView) {
                    RaceViewManager.Instance.HideClicked();
                } else {
                    zfTransitionQueueManager.Instance.Play("EnterPlayerScreenAction");
                }
            }
            else
            {
                RaceViewManager.Instance.HideClicked();
            }
            
        }
        // The eight keys around S (E D C X Y/Z A Q W) and around Keypad5 (9 6 3 2 1 4 7 8) map
        // clockwise from the upper right to button indices 0–7, and each press selects and
        // confirms in one step.
        if(ActionViewManager.Instance.shown)
        {
            if(Input.GetKeyUp(KeyCode.E)||Input.GetKeyUp(KeyCode.Keypad9))
            {
                ActionViewManager.Instance.ButtonClicked(0);
                ActionViewManager.Instance.ConfirmCliced();
            }
            if(Input.GetKeyUp(KeyCode.D)||Input.GetKeyUp(KeyCode.Keypad6))
            {
                ActionViewManager.Instance.ButtonClicked(1);
                ActionViewManager.Instance.ConfirmCliced();
            }
            if(Input.GetKeyUp(KeyCode.C)||Input.GetKeyUp(KeyCode.Keypad3))
            {
                ActionViewManager.Instance.ButtonClicked(2);
                ActionViewManager.Instance.ConfirmCliced();
            }
            if(Input.GetKeyUp(KeyCode.X)||Input.GetKeyUp(KeyCode.Keypad2))
            {
                ActionViewManager.Instance.ButtonClicked(3);
                ActionViewManager.Instance.ConfirmCliced();
            }
            // Both Y and Z map to index 4, so the key left of X works on QWERTY and QWERTZ
            // layouts.
            if(Input.GetKeyUp(KeyCode.Y)||Input.GetKeyUp(KeyCode.Z)||Input.GetKeyUp(KeyCode.Keypad1))
            {
                ActionViewManager.Instance.ButtonClicked(4);
                ActionViewManager.Instance.ConfirmCliced();
            }
            if(Input.GetKeyUp(KeyCode.A)||Input.GetKeyUp(KeyCode.Keypad4))
            {
                ActionViewManager.Instance.ButtonClicked(5);
                ActionViewManager.Instance.ConfirmCliced();
            }
            if(Input.GetKeyUp(KeyCode.Q)||Input.GetKeyUp(KeyCode.Keypad7))
            {
                ActionViewManager.Instance.ButtonClicked(6);
                ActionViewManager.Instance.ConfirmCliced();
            }
            if(Input.GetKeyUp(KeyCode.W)||Input.GetKeyUp(KeyCode.Keypad8))
            {
                ActionViewManager.Instance.ButtonClicked(7);
                ActionViewManager.Instance.ConfirmCliced();
            }

        }
        

        // F1–F5 open the profile of the player at that position in PlayerGuidsSorted. If any
        // profile is already shown, the key closes it instead of switching to another player.
        if(Input.GetKeyUp(KeyCode.F1))
        {
            if(SmallProfileManager.Instance.Shown)
            {
                SmallProfileManager.Instance.Clicked();
            }
            else
            {
                // F1 and F2 index positions 0 and 1 without a count check.
                var player = m_game.Data.Players[m_game.Data.PlayerGuidsSorted[0]];
                SmallProfileManager.Instance.Init(m_game.AiPlayers.Contains(player.Id), m_game.IsLocal, player.Id, player.Name, player.ImageUrl, player.Id == AccountInformationHolder.Instance.Id, true, false);
                zfTransitionQueueManager.Instance.Play("EnterSmallProfile");
            }
        }

        if(Input.GetKeyUp(KeyCode.F2))
        {

             if(SmallProfileManager.Instance.Shown)
            {
                SmallProfileManager.Instance.Clicked();
            }
            else
            {
                var player = m_game.Data.Players[m_game.Data.PlayerGuidsSorted[1]];
                SmallProfileManager.Instance.Init(m_game.AiPlayers.Contains(player.Id), m_game.IsLocal, player.Id, player.Name, player.ImageUrl, player.Id == AccountInformationHolder.Instance.Id, true, false);
                zfTransitionQueueManager.Instance.Play("EnterSmallProfile");
            }
        }
        
        if(Input.GetKeyUp(KeyCode.F3))
        {
            // With fewer than three players, F3 returns from Update, which also skips the F4, F5
            // and number-key checks for this frame.
            if(m_game.Data.Players.Count < 3) return;

              if(SmallProfileManager.Instance.Shown)
            {
                SmallProfileManager.Instance.Clicked();
            }
            else
            {
                 var player = m_game.Data.Players[m_game.Data.PlayerGuidsSorted[2]];
                SmallProfileManager.Instance.Init(m_game.AiPlayers.Contains(player.Id), m_game.IsLocal, player.Id, player.Name, player.ImageUrl, player.Id == AccountInformationHolder.Instance.Id, true, false);
                zfTransitionQueueManager.Instance.Play("EnterSmallProfile");
            }
        }
          if(Input.GetKeyUp(KeyCode.F4))
        {
         if(m_game.Data.Players.Count < 4) return;

              if(SmallProfileManager.Instance.Shown)
            {
                SmallProfileManager.Instance.Clicked();
            }
            else
            {
                var player = m_game.Data.Players[m_game.Data.PlayerGuidsSorted[3]];
                SmallProfileManager.Instance.Init(m_game.AiPlayers.Contains(player.Id), m_game.IsLocal, player.Id, player.Name, player.ImageUrl, player.Id == AccountInformationHolder.Instance.Id, true, false);
                zfTransitionQueueManager.Instance.Play("EnterSmallProfile");
            }
        }
        if(Input.GetKeyUp(KeyCode.F5))
        {
          if(m_game.Data.Players.Count < 5) return;

              if(SmallProfileManager.Instance.Shown)
            {
                SmallProfileManager.Instance.Clicked();
            }
            else
            {
                var player = m_game.Data.Players[m_game.Data.PlayerGuidsSorted[4]];
                SmallProfileManager.Instance.Init(m_game.AiPlayers.Contains(player.Id), m_game.IsLocal, player.Id, player.Name, player.ImageUrl, player.Id == AccountInformationHolder.Instance.Id, true, false);
                zfTransitionQueueManager.Instance.Play("EnterSmallProfile");
            }

        }
        // After the game has finished, the number keys for player info are no longer handled.
        if(m_game.Data.GamePhase == GamePhases.GameFinished) return;
        // Keys 1–5 open the info panel of player slot 0–4. If the race view is shown, the key only
        // hides it; otherwise Hide runs first and the panel opens in its Done callback, and only
        // when that slot's object is active.
        if(Input.GetKeyUp(KeyCode.Alpha1))
        {
            if(RaceViewManager.Instance.shown)
            {
                RaceViewManager.Instance.HideClicked();
            }
            else
            {
                RaceViewManager.Instance.Hide().Done(() =>                  
                {
                    if(PlayerInfosManager.Instance.GetPlayerInfo(0).gameObject.activeSelf)
                    PlayerInfosManager.Instance.GetPlayerInfo(0).OpenByKeyboard();
                });
            }
        }
        if(Input.GetKeyUp(KeyCode.Alpha2))
        {
            if(RaceViewManager.Instance.shown)
            {
                RaceViewManager.Instance.HideClicked();
            }
            else
            {
                RaceViewManager.Instance.Hide().Done(() =>                  
                {
                    if(PlayerInfosManager.Instance.GetPlayerInfo(1).gameObject.activeSelf)
                    PlayerInfosManager.Instance.GetPlayerInfo(1).OpenByKeyboard();
                });
            }
        }
        if(Input.GetKeyUp(KeyCode.Alpha3))
        {
            if(RaceViewManager.Instance.shown)
            {
                RaceViewManager.Instance.HideClicked();
            }
            else
            {
                RaceViewManager.Instance.Hide().Done(() =>                  
                {
                    if(PlayerInfosManager.Instance.GetPlayerInfo(2).gameObject.activeSelf)
                    PlayerInfosManager.Instance.GetPlayerInfo(2).OpenByKeyboard();
                });
            }
        }
        if(Input.GetKeyUp(KeyCode.Alpha4))
        {
            if(RaceViewManager.Instance.shown)
            {
                RaceViewManager.Instance.HideClicked();
            }
            else
            {
                RaceViewManager.Instance.Hide().Done(() =>                  
                {
                    if(PlayerInfosManager.Instance.GetPlayerInfo(3).gameObject.activeSelf)
                    PlayerInfosManager.Instance.GetPlayerInfo(3).OpenByKeyboard();
                });
            }
        }
        if(Input.GetKeyUp(KeyCode.Alpha5))
        {
            if(RaceViewManager.Instance.shown)
            {
                RaceViewManager.Instance.HideClicked();
            }
            else
            {
                RaceViewManager.Instance.Hide().Done(() =>                  
                {
                    if(PlayerInfosManager.Instance.GetPlayerInfo(4).gameObject.activeSelf)
                    PlayerInfosManager.Instance.GetPlayerInfo(4).OpenByKeyboard();
                });
            }
            

        }
        
         
        
        
    }
}
