using UnityEngine;

/// <summary>What the screen shows: the menus, or a game.</summary>
public enum GameState
{
    Menu,
    InGame
}

/// <summary>The bar at the top: its menu buttons in the menus, its game buttons in a game.</summary>
public class TopPanelManager : zfMonoBehaviourSingleton<TopPanelManager>
{
    public GameObject MenuElements;
    public GameObject InGameElements;

    public GameState State { get; private set; }

    public void ChangeState(GameState state)
    {
        State = state;
        MenuElements.SetActive(state == GameState.Menu);
        InGameElements.SetActive(state == GameState.InGame);
    }
}
