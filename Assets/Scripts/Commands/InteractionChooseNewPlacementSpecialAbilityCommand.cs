/*
 * Asks a player to choose a terrain colour: AI players get a background AI call, and local humans
 * get the terraform colour screen. The human path turns off the touch camera, plays the enter
 * transition and builds a list of disabled colours. Its callbacks exit to the overview, turn the
 * camera back on, and then either report the colour through RequestCompleteChooseColor or offer
 * this command again via TryInteraction. The disabled list comes from the game's ColorToColorless
 * and ReservedColors and from the player's own extraction abilities. Every path resolves the
 * promise without waiting for the choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BitBenderGames;
using garvoVo.Logic.RENRATRO.AI;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using I2.Loc;
using Promises;
using _GarvoVoLibs;
using UnityEngine;

namespace Assets.Scripts.Commands
{
    public class InteractionChooseNewPlacementSpecialAbilityCommand : ICommand
    {
        public InteractionChooseNewPlacementSpecialAbilityCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

        private void DoExecute(Deferred<Exception> def)
        {
            var gameData = GameHolder.Instance.GetCurrentGameData();
            // && binds before ||: this covers AI players, and local players when AlwaysAI is on.
            if (gameData.AiPlayers.Contains(PlayerId) || AIHolder.Instance.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId))
            {
                // The index in PlayerGuidsSorted picks the AI configured for this player.
                var playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    try
                    {
                        AIHolder.Instance.SelectedAI(playernumber).AI.ChooseNewPlacementSpecialAbility(
                            GameHolder.Instance.
                                       GetCurrentGameData().Data,
                            GameHolder.Instance.
                                       GetCurrentGameData().
                                       Data.Players[PlayerId],
                            MessageManager.Instance);
                    }
                    catch (Exception err)
                    {
                        // Only logged, because the promise was resolved when the work was queued.
                        Db.LogException(err.Message, err);
                    }
                });


                def.Resolve();
                return;
            }
            if (gameData.LocalPlayers.Contains(PlayerId))
            {
                PrompterManager.Instance.Show(ScriptLocalization.Get("InteractionChooseNewPlacementSpecialAbility"));
                var camcomponent = Camera.main.GetComponent<MobileTouchCamera>();
                var player = gameData.Data.Players[PlayerId];
                // Runs after the player picks; the colour goes to MessageManager only once the
                // overview transition is done.
                Action<FieldColor> onColorChosen = color =>
                {
                    zfTransitionQueueManager._.Play("ExitAllPlayerScreens", () => MapGOManager._.GoToOverview().Done(() =>
                    {
                        camcomponent.enabled = true;
                        MessageManager._.RequestCompleteChooseColor(color, player.Id);
                    }));
                };
                // Cancel leaves the screens the same way, then hands this same command back to
                // TryInteraction instead of sending a colour.
                Action onColorCancel = () => { zfTransitionQueueManager._.Play("ExitAllPlayerScreens", () => MapGOManager._.GoToOverview().Done(() => { camcomponent.enabled = true; MessageManager._.TryInteraction(this); })); };
                camcomponent.enabled = false;
                zfTransitionQueueManager._.Play("EnterPlayerScreenTerraform");
                var disabledTitleColors = new List<FieldColor>();
                // Added in every case, so None itself is in the list when ColorToColorless is
                // None.
                disabledTitleColors.Add(gameData.Data.ColorToColorless); 
                // Only when ColorToColorless is None are the reserved colours disabled as well;
                // otherwise only ColorToColorless and the ability colours are.
                if (gameData.Data.ColorToColorless == FieldColor.None)
                {
                    // The first terrain (setup): one that no faction holds.
                    disabledTitleColors.AddRange(gameData.Data.ReservedColors);
                }
                // Each extraction ability the player already has disables its matching terrain, so
                // CanExtractBlue adds Lake; abilities the switch does not list add nothing.
                foreach (var ability in player.SpecialAbilities)
                {
                    switch (ability)
                    {
                        case SpecialAbility.CanExtractRed: disabledTitleColors.Add(FieldColor.Wasteland); break; 
                    
                        case SpecialAbility.CanExtractBrown: disabledTitleColors.Add(FieldColor.Fields); break;

                        case SpecialAbility.CanExtractYellow: disabledTitleColors.Add(FieldColor.Desert); break;

                        case SpecialAbility.CanExtractGreen: disabledTitleColors.Add(FieldColor.Forest); break;

                        case SpecialAbility.CanExtractBlue: disabledTitleColors.Add(FieldColor.Lake); break;

                        case SpecialAbility.CanExtractOrange: disabledTitleColors.Add(FieldColor.Mountain); break;

                        case SpecialAbility.CanExtractPurple: disabledTitleColors.Add(FieldColor.Swamp); break;
                    }

                }
                // The promise resolves right after the view is set up, before any choice is made.
                TerraformViewManager._.InitChooseFactionColor(player, onColorChosen, onColorCancel, disabledTitleColors);
                def.Resolve();
                return;
            }
            // Players that are neither AI nor local need nothing here.
            def.Resolve();
        }

        public string MessageAsString()
        {
            var game = GameHolderBase<garvoVo.Logic.RENRATRO.Model.Game, garvoVo.Logic.RENRATRO.Model.Player, garvoVo.Logic.RENRATRO.Model.Statistics>._.GetCurrentGameData().Data;
            // The argument is the localised faction name, looked up by the key "FactionName"
            // followed by the faction's string form.
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionChooseNewPlacementSpecialAbilityCommand"), I2.Loc.ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction)); 
        }

        private Guid PlayerId { get; set; }

        #region ICommand Members

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                DoExecute(def);
            }
            catch (Exception e)
            {
                def.Reject(e);
            }

            return def.Promise();
        }

        #endregion
    }
}
