using garvoVo.Logic.RENRATRO.Model;

/// <summary>RENRATRO's game holder, the one scene object behind GameHolderBase&lt;Game, Player, Statistics&gt;.</summary>
public class GameHolder : GameHolderBase<Game, Player, Statistics>
{
}

/// <summary>Other names some files use for the same game holder.</summary>
public abstract class GameHolderNew : GameHolderBase<Game, Player, Statistics>
{
}

public abstract class GameManager : GameHolderBase<Game, Player, Statistics>
{
}
