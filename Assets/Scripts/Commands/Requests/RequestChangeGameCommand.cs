/*
 * Changes to a game by id. The base class drives the change. This override registers the game in
 * GameHolder.Games under its id, as a new GameData that holds the game cast to the concrete Game
 * type.
 */
using System;
using Promises;
using garvoVo.BaseLogic.BaseModel;
using Assets.Scripts.Commands.Requests;
using garvoVo.Logic.RENRATRO.Messages.Signals;
using garvoVo.Logic.RENRATRO.Model;

public class RequestChangeGameCommand : RequestChangeGameCommandBase
{
    public RequestChangeGameCommand(Guid gameid) : base (gameid)
    {
    }

    protected override void AdditionalGameSetupStep(garvoVo.BaseLogic.BaseModel.IBaseGameBase game)
    {
        // Any existing entry for this id is replaced.
        GameHolder.Instance.Games[game.Id] = new GameData<Game, Player, Statistics>();
        GameHolder.Instance.Games[game.Id].Data = (garvoVo.Logic.RENRATRO.Model.Game)game;
    }
}
