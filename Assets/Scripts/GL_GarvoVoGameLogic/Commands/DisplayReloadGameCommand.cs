/*
 * A reload command whose extra setup does nothing and whose additional start animation is
 * MainGameScreenManager's HUD refresh; the rest of the reload is left to
 * DisplayReloadGameCommandBase.
 */
using Assets.Scripts.Commands;
using Promises;
using garvoVo.Logic.RENRATRO.Model;


public class DisplayReloadGameCommand : DisplayReloadGameCommandBase<Game, Player, Statistics>
{
    public DisplayReloadGameCommand(object game, bool isLocal)
        : base((Game)game, isLocal)
	{		
	}

	protected override void AdditonalSetup()
	{
		// Nothing
	}

    protected override Promise AdditionalStartGameAnimations()
	{
		return MainGameScreenManager.Instance.UpdateHUDInfos();
	}
}
