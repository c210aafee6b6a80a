using UnityEngine;

/// <summary>A side bar of the game screen (terrain wheel, round overview) that moves in and out; shown says whether it is in.</summary>
public abstract class SideBarManager<T> : zfMonoBehaviourSingleton<T> where T : MonoBehaviour
{
    public bool shown;

    public void Show()
    {
        shown = true;
        GetComponent<zfUGUITweener>().StartTransition("Enter");
    }

    public void Hide()
    {
        shown = false;
        GetComponent<zfUGUITweener>().StartTransition("Exit");
    }

    /// <summary>Moves out while a full-screen window covers it, keeping shown.</summary>
    public void Exit()
    {
        GetComponent<zfUGUITweener>().StartTransition("Exit");
    }
}
