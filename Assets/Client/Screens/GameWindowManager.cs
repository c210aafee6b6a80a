using BitBenderGames;
using Promises;
using UnityEngine;

/// <summary>Hides a window of the game screen (the other windows hide it when they open).</summary>
public interface IGameWindow
{
    void Hide();
}

/// <summary>
/// A window that moves in over the map (scores, town tiles, favour tiles, round scorings): one of them is open at a time,
/// and the map does not move under it. Its zfUGUITweener plays "Enter" and "Exit".
/// </summary>
public abstract class GameWindowManager<T> : zfMonoBehaviourSingleton<T>, IGameWindow where T : MonoBehaviour
{
    private bool entered;
    protected bool moving;

    /// <summary>Whether the window is in: entered, and not moved out since by a transition of the screen (e.g. to the loading screen).</summary>
    protected bool shown
    {
        get { return entered && GetComponent<zfUGUITweener>().Shown; }
        set { entered = value; }
    }

    protected void Show()
    {
        foreach (IGameWindow window in new IGameWindow[] { ScoresManager._, CitiesManager._, MiraclesManager._, RoundBonusManager._ })
        {
            if (window != null && !ReferenceEquals(window, this))
            {
                window.Hide();
            }
        }
        Camera.main.GetComponent<MobileTouchCamera>().enabled = false;
        if (!shown)
        {
            shown = true;
            moving = true;
            GetComponent<zfUGUITweener>().StartTransition("Enter", () => moving = false);
        }
    }

    public void Hide()
    {
        if (!shown)
        {
            return;
        }
        shown = false;
        moving = true;
        Camera.main.GetComponent<MobileTouchCamera>().enabled = true;
        GetComponent<zfUGUITweener>().StartTransition("Exit", () => moving = false);
    }

    /// <summary>
    /// A click on the window's tab (or its key) counts while no command runs and not while it moves; in the tutorial only
    /// at the steps given (the step waiting for it), which it then advances.
    /// </summary>
    protected bool CanToggle(params int[] tutorialSteps)
    {
        MainGameScreenManager main = MainGameScreenManager._;
        if (!MessageManager._.AreQueuesEmpty() || moving || main.InTutorial && !main.TutorialStep.Is(tutorialSteps))
        {
            return false;
        }
        if (main.InTutorial)
        {
            main.AdvanceTutorial();
        }
        return true;
    }

    /// <summary>Puts a tile spawned from a prefab into the window.</summary>
    protected static GameObject SpawnTile(GameObject prefab, Transform container)
    {
        GameObject tile = TrashMan.spawn(prefab);
        tile.transform.SetParent(container, false);
        tile.transform.localPosition = Vector3.zero;
        tile.transform.localScale = Vector3.one;
        return tile;
    }

    protected static void Clear(Transform container)
    {
        while (container.childCount > 0)
        {
            TrashMan.despawn(container.GetChild(0).gameObject);
        }
    }

    /// <summary>Pulses a tile twice (a choice of another player); resolves when done.</summary>
    protected static Promise Pulse(Transform tile)
    {
        var def = new Deferred();
        float half = ParameterHolder._.GUIMovementDuration / 2;
        var chain = new GoTweenChain();
        chain.autoRemoveOnComplete = true;
        for (int i = 0; i < 2; i++)
        {
            chain.append(new GoTween(tile, half, new GoTweenConfig().scale(new Vector3(1.5f, 1.5f, 1.5f))))
                .append(new GoTween(tile, half, new GoTweenConfig().scale(Vector3.one)));
        }
        chain.setOnCompleteHandler(t => def.Resolve());
        chain.play();
        return def.Promise();
    }
}
