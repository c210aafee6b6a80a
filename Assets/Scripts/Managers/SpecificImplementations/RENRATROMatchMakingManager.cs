/*
 * Matchmaking manager for this game's model types, in which inviting a player by id has an empty
 * body.
 */
using garvoVo.Logic.RENRATRO.Model;
using Assets.Scripts.RENRATROControls;
using Assets.Scripts.Managers;
using garvoVo.Logic.RENRATRO.Controller;
using Assets.Scripts.RENRATROScreens;

public class RENRATROMatchMakingManager : MatchMakingManagerBase<Game, Player, Statistics>
{
	public override void InvitePlayerForGame(string playerid)
	{
	}
}
