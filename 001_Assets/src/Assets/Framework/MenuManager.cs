using garvoVo.Logic.RENRATRO.Model;

public class MenuScreenManager : MenuScreenManagerBase<Game, Player, Statistics>
{
}

/// <summary>RENRATRO's main menu.</summary>
public class MenuManager : MenuScreenManager
{
}
