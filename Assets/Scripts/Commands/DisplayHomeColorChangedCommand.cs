/*
 * Announces a player's home color change. Executing it resolves the promise at once with no
 * animation, and MessageAsString fills a localized template with the player's faction name and the
 * new FieldColor.
 */
using UnityEngine;

using System;


using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Model.Map;
using I2.Loc;

namespace Assets.Scripts.Commands
{
    public class DisplayHomeColorChangedCommand : ICommand
    {
        public DisplayHomeColorChangedCommand(Guid playerId, FieldColor newColor)
        {
            PlayerId = playerId;
            NewColor = newColor;
        }

        private Guid PlayerId { get; set; }
        private FieldColor NewColor { get; set; }

        public Promises.Promise<Exception> Execute()
        {
            var def = new Promises.Deferred<Exception>();
            try
            {
                DoExecute(def);
            }
            catch (Exception ex)
            {
                def.Reject(ex);
            }
            return def.Promise();
        }

        private void DoExecute(Promises.Deferred<Exception> def)
        {
            def.Resolve();
        }

        public string MessageAsString()
        {
            var game = GameHolder.Instance.GetCurrentGameData().Data;

            // NewColor enters {1} through string.Format, so it shows as the enum member's name,
            // not a localized color.
            return string.Format(
                ScriptLocalization.Get("DisplayHomeColorChangedCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction),
                NewColor);
        }
    }
}
