/*
 * Starts a game, looked up by id, once it is ready to play. StartGame hands the stored game data
 * to GameControllerBridge, sets the next turn's due time and refreshes the HUD. It returns a
 * promise that is already resolved by the time it is returned.
 */
using System;
using Assets.Scripts.Commands;
using Assets.Scripts.Bridges;
using Promises;
using garvoVo.Logic.RENRATRO.Model;

public class DisplayReadyToPlayCommand : global::Assets.Scripts.Commands.DisplayReadyToPlayCommandBase
{
	public DisplayReadyToPlayCommand (Guid gameid) : base(gameid)
	{
	}

	protected override Promise StartGameAnimation()
	{
		return MainGameScreenManager.Instance.UpdateHUDInfos();
	}

	protected override void AdditionalSetup()
	{
		if ((MenuManager.Instance as MenuManager).AdditionalBackgrounds != null)
		{
			(MenuManager.Instance as MenuManager).AdditionalBackgrounds.SetActive(false);
		}
	}

	protected override Promise StartGame()
	{
		var promise = new Deferred();

		GameControllerBridge.StartGame (GameHolder.Instance.Games [this.gameId].Data, MessageManager.Instance);
		// The due time is the current server time plus TimeForTurn: with server time 1000 and
		// TimeForTurn 300 it becomes 1300.
		GameHolder.Instance.Games [this.gameId].Data.MetaGameInfos.NextTurnDueTime = ServerTimeHolder.Instance.Time + GameHolder.Instance.Games[this.gameId].Data.MetaGameInfos.TimeForTurn;

		MainGameScreenManager._.UpdateHUDInfos();

		promise.Resolve();

		return promise.Promise();
	}
}
