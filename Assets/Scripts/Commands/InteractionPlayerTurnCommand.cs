/*
 * Starts a player's turn. Unless NoSaving is set, it snapshots the game into LastStadium, saves
 * local games and disables revert; it then refreshes the HUD, hides the round scrolls and plays
 * exit transitions on the resource mover. The per-player work is in afteranim, which runs at once
 * when animations are hidden or saving is off, and otherwise after the overlay animation. Because
 * afteranim resolves the deferred, the promise stays pending until that animation finishes.
 */
using System;
using garvoVo.Logic.RENRATRO.AI;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using I2.Loc;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using Promises;
using Assets.Scripts.AIBehaveRuntime;
using System.Threading;
using _GarvoVoLibs;


namespace Assets.Scripts.Commands
{
    public class InteractionPlayerTurnCommand : ICommand
    {

        public InteractionPlayerTurnCommand(Guid playerId, bool noanimation, bool nosaving)
        {
            PlayerId = playerId;
            HideAnimations = noanimation;
            NoSaving = nosaving;
        }

        Guid PlayerId { get; set; }
        bool HideAnimations { get; set; }

		/// <summary>
		/// NoSaving alone is enough to skip the turn animation; see the check before afteranim is
		/// run.
		/// </summary>
		bool NoSaving { get; set; }


		public Promise<Exception> Execute()
        {
            var deferred = new Deferred<Exception>();
            try
            {
                DoExecute(deferred);
            }
            catch (Exception e)
            {
                deferred.Reject(e);
            }
			return deferred.Promise();
		}

        void DoExecute(Deferred<Exception> def)
		{
			var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData();
			if (!NoSaving)
			{
				// The snapshot is taken before anything else changes this turn, and its Id is
				// assigned after the new Game is built.
				zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.LastStadium = new Game(game.Data);
				zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.LastStadium.Id = game.Data.Id;
				if (game.IsLocal)
				{
					// Only local games are saved, while LastStadium is set either way.
					zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.SaveLocalGame();
				}
				zfMonoBehaviourSingleton<LeftSideConsoleManager>.Instance.SetRevertInteractivity(false);
			}
			zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.UpdateHUDInfos();
			zfMonoBehaviourSingleton<RoundScrollsManager>.Instance.Hide(true);
            zfMonoBehaviourSingleton<ResourceMover>.Instance.Bank.StartTransition("Exit", null);
            // The current income source is reset to its default value before the source view
            // exits.
            zfMonoBehaviourSingleton<ResourceMover>.Instance.CurrentSource = default(IncomeSource);
            zfMonoBehaviourSingleton<ResourceMover>.Instance.Source.StartTransition("Exit", null);

            // There are three outcomes, each resolving the deferred: AI players get PlayerTurn on
            // a thread-pool worker, local humans get open fields, shortcuts and the prompt, and
            // anyone else only loses map focus and gets a HUD refresh.
            Action afteranim = new Action(() => {
                if ((game.AiPlayers.Contains(PlayerId)) || (zfMonoBehaviourSingleton<AIHolderBase<IAIObject<garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>, garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>>.Instance.AlwaysAI && game.LocalPlayers.Contains(PlayerId)))
                {
                    int playernumber = game.Data.PlayerGuidsSorted.IndexOf(PlayerId);
                    ThreadPool.QueueUserWorkItem(o =>
                    {
                        try
                        {
                            zfMonoBehaviourSingleton<AIHolderBase<IAIObject<garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>, garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>>.Instance.SelectedAI(playernumber).AI.PlayerTurn(
                                zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData().Data,
                                zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData().Data.Players[PlayerId],
                                zfMonoBehaviourSingleton<MessageManager>.Instance);
                        }
                        catch (Exception ex)
                        {
                            Db.LogException(ex.Message, ex);
                        }
                    });
                    // Resolves right after queuing, so the promise does not wait for the AI's
                    // turn.
                    def.Resolve();
                }
                else if (game.LocalPlayers.Contains(PlayerId))
                {
					MapController.SetOpenFieldsInRange(game.Data, game.Data.Players[PlayerId], false);
					zfMonoBehaviourSingleton<LeftSideConsoleManager>.Instance.SetRevertInteractivity(true);
                    zfMonoBehaviourSingleton<PrompterManager>.Instance.Show(ScriptLocalization.Get("InteractionPlayerTurn"));
                    zfMonoBehaviourSingleton<MapGOManager>.Instance.SetAllShortcuts(game.Data.Players[PlayerId], game.Data);

                    if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.InTutorial)
                    {
                        // Tutorial steps 119, 221 and 307 advance as soon as the local turn is set
                        // up.
                        if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.TutorialStep == 119 || zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.TutorialStep == 221 || zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.TutorialStep == 307)
                        {
                            zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.AdvanceTutorial();
                        }
                    }
                    def.Resolve();
                }
                else
                {
                    zfMonoBehaviourSingleton<MapGOManager>.Instance.RemoveAllFocus();
                    zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.UpdateHUDInfos();
                    def.Resolve();
                }
            });

            // Either flag skips the animation; only the animated path sets MiniTurn to false
            // first.
            if (HideAnimations || NoSaving)
            {
                afteranim.Invoke();
            }
            else
            {
                zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.MiniTurn = false;
                // Plays the overlay animation for this player and runs afteranim only once it is
                // done.
                zfMonoBehaviourSingleton<RENRATROOverlayManager>.Instance.DoAnimation(game.Data.Players[PlayerId], false).Done(() => {
                    afteranim.Invoke();
                });
            }
		}

		public string MessageAsString()
		{
			Game game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData().Data;
			// The turn line is wrapped in "--- " and " ---" around the localized text.
			return "--- " + String.Format(ScriptLocalization.Get("InteractionPlayerTurnCommand"), ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction.ToString())) + " ---";
		}
	}
}
