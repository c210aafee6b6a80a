/*
 * Asks a player an optional yes/no question that LocaString identifies, sending the answer through
 * RequestCompleteChooseBoolean. LocaString is used both as the localization key and as the
 * selector for special cases. LocaValue is passed to the AI and, for
 * "Optional_EarnNeighboringMana", serves as the index of the field in Map.FieldsAsList. AI players
 * answer on a thread-pool thread and local players answer through YesNoActionPanelManager. The
 * mana case delays both the panel and the promise resolution until an overlay animation finishes.
 * In every other case the promise resolves immediately after setup.
 */
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using System;
using Promises;
using _GarvoVoLibs;
using Assets.Scripts.AIBehaveRuntime;
using garvoVo.Logic.RENRATRO.AI;

namespace Assets.Scripts.Commands
{
    public class InteractionOptionalCommand : ICommand
    {
		/// <summary>
		/// locaString picks the question text and behaviour; locaValue is a number that depends on
		/// the question.
		/// </summary>
		public InteractionOptionalCommand(Guid playerId, string locaString, int locaValue)
        {
            PlayerId = playerId;
			LocaString = locaString;
			LocaValue = locaValue;
        }

        private Guid PlayerId { get; set; }

		private string LocaString { get; set; }

		private int LocaValue { get; set; }


        #region Implementation of ICommand

        public Promise<Exception> Execute()
        {
            Deferred<Exception> deferred = new Deferred<Exception>();
            try
            {
                DoExecute(deferred);
            }
            catch (Exception ex)
            {
                deferred.Reject(ex);
            }
            return deferred.Promise();
        }

        private void DoExecute(Deferred<Exception> def)
        {
            GameData<Game, Player, Statistics> gameData = GameHolder.Instance.GetCurrentGameData();

            if ((gameData.AiPlayers.Contains(PlayerId)) || (AIHolder.Instance.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId)))
            {
                int playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);

                System.Threading.ThreadPool.QueueUserWorkItem
                (x =>
                    {
                        try
                        {
                            AIHolder.Instance.SelectedAI(playernumber).AI.Optional(
                                LocaString, LocaValue,
                                GameHolder.Instance.GetCurrentGameData().Data,
                                GameHolder.Instance.GetCurrentGameData().Data.Players[PlayerId],
                                MessageManager.Instance);
                        }
                        catch (Exception er)
                        {
                            Db.LogException(er.Message, er);
                        }
                    }
                );
                def.Resolve();
            }
            else if (gameData.LocalPlayers.Contains(PlayerId))
            {
                string yesnotext;

                // For the mana question, the text is formatted with the gain and the gain minus
                // one. For example, a computed gain of 3 fills the placeholders with 3 and 2.
                if (LocaString == "Optional_EarnNeighboringMana")
                {
                    int manaGain = MapController.GetGetManaGainNew(gameData.Data.Map, LocaValue, gameData.Data.Players[PlayerId], false);
					yesnotext = string.Format(I2.Loc.ScriptLocalization.Get(LocaString), manaGain, manaGain - 1);
                    // The owner of field LocaValue decides the extra text. Acolytes and Cultists
                    // each add their own note, but only while RoundDescription.AlreadyGettingMana
                    // is false.
                    if (gameData.Data.Players[gameData.Data.Map.FieldsAsList[LocaValue].Owner].Faction == FactionType.Acolytes
                        && !gameData.Data.RoundDescription.AlreadyGettingMana)

                    {
                        yesnotext += " " + I2.Loc.ScriptLocalization.Get("AcolyteAbility");
                    }
                    if (gameData.Data.Players[gameData.Data.Map.FieldsAsList[LocaValue].Owner].Faction == FactionType.Cultists
                        && !gameData.Data.RoundDescription.AlreadyGettingMana)

                    {
                        yesnotext += " " + I2.Loc.ScriptLocalization.Get("AcolyteAbility2");
                    }
                }
                else
                    yesnotext = I2.Loc.ScriptLocalization.Get(LocaString);

                // This check runs after the text is built, so the house cost from
                // BuildHouseAction.PaymentDict is appended to the localized question.
                if (LocaString == "OptionalPlaceHouse")
                {
					yesnotext += " " + CostStringCreator.Instance.CreateCostString(gameData.Data.Players[PlayerId].BuildHouseAction.PaymentDict);

                }

                if (LocaString == "Optional_EarnNeighboringMana")
                {
                    // MiniTurn is set before the animation. The panel appears and the promise
                    // resolves only inside the Done callback, so a caller waiting on Execute also
                    // waits for the animation.
                    MainGameScreenManager.Instance.MiniTurn = true;
                    RENRATROOverlayManager.Instance.DoAnimation(gameData.Data.Players[PlayerId], true).Done(() =>
                    {
                        YesNoActionPanelManager.Instance.Init(yesnotext, () =>
                        {
                            MessageManager.Instance.RequestCompleteChooseBoolean(true, PlayerId);
                        }, () =>
                        {
                            MessageManager.Instance.RequestCompleteChooseBoolean(false, PlayerId);
                        }, false, false, MainGameScreenManager.Instance.InTutorial, !MainGameScreenManager.Instance.InTutorial);
                        def.Resolve();
                    });
                }
                else
                {
                    YesNoActionPanelManager.Instance.Init(yesnotext, () =>
                    {
                        MessageManager.Instance.RequestCompleteChooseBoolean(true, PlayerId);
                    }, () =>
                    {
                        MessageManager.Instance.RequestCompleteChooseBoolean(false, PlayerId);
                    }, false, false, MainGameScreenManager.Instance.InTutorial, !MainGameScreenManager.Instance.InTutorial);
					def.Resolve();
                }
            }
            else
            {
                def.Resolve();
            }
        }

        public string MessageAsString()
        {
            var gameData = GameHolder.Instance.GetCurrentGameData().Data;
			string loca;
			// The log text repeats the same mana calculation as the panel, but does not include
			// the Acolyte or Cultist notes.
			if (LocaString == "Optional_EarnNeighboringMana")
			{
				int manaGain = MapController.GetGetManaGainNew(gameData.Map, LocaValue, gameData.Players[PlayerId], false);
				loca = string.Format(I2.Loc.ScriptLocalization.Get(LocaString), manaGain, manaGain - 1);
			}
			else
			{
				loca = I2.Loc.ScriptLocalization.Get(LocaString);
			}


			return string.Format(I2.Loc.ScriptLocalization.Get("InteractionOptionalCommand"),
				I2.Loc.ScriptLocalization.Get("FactionName" + gameData.Players[PlayerId].Faction),
				loca
				);
        }

        #endregion
    }
}
