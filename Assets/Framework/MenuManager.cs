using UnityEngine;
using garvoVo.Logic.RENRATRO.Model;

public class MenuScreenManager : MenuScreenManagerBase<Game, Player, Statistics>
{
}

/// <summary>RENRATRO's main menu.</summary>
public class MenuManager : MenuScreenManager
{
    /// <summary>The menu's backgrounds, hidden while a game is on screen.</summary>
    public GameObject AdditionalBackgrounds;
}
