/*
 * Shows which city bonus a player picked, but only when that player is not a local player. A local
 * player's selection resolves immediately. For others, the cities panel is prepared, a short delay
 * passes, the chosen city is highlighted, and after one more delay the panel is hidden and the
 * command resolves. MessageAsString reports the faction and the bonus id.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Controller;
    using garvoVo.Logic.RENRATRO.Model;
    using I2.Loc;
    using Promises;
    using System;

    public class DisplayCityBonusSelectedCommand : ICommand
    {
        public DisplayCityBonusSelectedCommand(Guid playerId, int selectedCityBonus)
        {
            this.PlayerId = playerId;
            this.SelectedCityBonus = selectedCityBonus;
        }

        private void DoExecute(Deferred<System.Exception> def)
        {
            // For a local player nothing is animated and the promise is settled at once.
            if (GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().LocalPlayers.Contains(this.PlayerId))
            {
                def.Resolve();
            }
            else
            {
                // Init runs before the delayed highlight, so the panel is set up by the time
                // HighlightCity is called.
                CitiesManager._.Init();
                // The first wait is 1.3 times the GUI movement duration, so 0.4 s gives 0.52 s.
                // After the highlight completes there is one more plain duration, here 0.4 s,
                // before Hide. If these delegates run after Execute has returned, an exception
                // inside them is not caught by its try block.
                Run.After(ParameterHolder._.GUIMovementDuration*1.3f,delegate {
                    CitiesManager._.HighlightCity(SelectedCityBonus).Done(delegate {
                        Run.After(ParameterHolder._.GUIMovementDuration, delegate {
                            CitiesManager._.Hide();
                            def.Resolve();
                        });
                    });
                });
            }
        }

        public string MessageAsString()
        {
            Game game = GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data;
            // The bonus id is shown as its raw integer after the localized faction name.
            return string.Format(ScriptLocalization.Get("DisplayCityBonusSelectedCommand"), ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction.ToString()), this.SelectedCityBonus);
        }

        private Guid PlayerId { get; set; }

        private int SelectedCityBonus { get; set; }

        public Promise<System.Exception> Execute()
        {
            Deferred<System.Exception> def = new Deferred<System.Exception>();
            try
            {
                this.DoExecute(def);
            }
            catch (System.Exception exception)
            {
                def.Reject(exception);
            }
            return def.Promise();
        }
    }
}
