/*
 * Plays the animation of a player's boat moving up to a new level in the race view. The command
 * finishes only when that animation's promise is done. Unlike the immediate commands, Execute here
 * returns a promise that is still pending. MessageAsString reports the faction and the new level.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Model;
    using I2.Loc;
    using Promises;
    using System;

    public class DisplayBoatUpgradedCommand : ICommand
    {
        public DisplayBoatUpgradedCommand(Guid playerId, int newBoatLevel)
        {
            this.PlayerId = playerId;
            this.NewBoatLevel = newBoatLevel;
        }

        private void DoExecute(Deferred<System.Exception> def)
        {
            // If this player lookup throws, it does so synchronously, and Execute turns the
            // exception into a rejection.
            Player player = GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data.Players[this.PlayerId];
            // The resolve sits inside Done, so anything chained on this command waits for the
            // animation to finish. An exception raised later inside this callback is outside
            // Execute's try block.
            RaceViewManager._.BoatUpgraded(player, this.NewBoatLevel).Done(delegate {
                def.Resolve();
            });
        }

        public string MessageAsString()
        {
            Game game = GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data;
            return string.Format(ScriptLocalization.Get("DisplayBoatUpgradedCommand"), ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction.ToString()), this.NewBoatLevel);
        }

        private Guid PlayerId { get; set; }

        private int NewBoatLevel { get; set; }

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
