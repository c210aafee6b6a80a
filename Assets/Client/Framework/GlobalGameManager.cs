using garvoVo.Logic.RENRATRO.Model;

/// <summary>One more name (MapGOManager's) for the game holder: GlobalGameManager.Instance is GameHolder's scene object.</summary>
public abstract class GlobalGameManager : GameHolderBase<Game, Player, Statistics>
{
}
