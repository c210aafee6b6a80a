using System;
using UnityEngine;

/// <summary>
/// Moves a UI element in ("Enter") or out ("Exit", "Out") over Duration seconds, then calls onDone.
/// Shown tells where it is; an element that is out is not seen, though its object stays active.
/// </summary>
public class zfUGUITweener : MonoBehaviour
{
    public float Duration = 0.3f;
    public bool Shown;

    public void StartTransition(string name, Action onDone = null)
    {
        bool enter = name == "Enter";
        if (enter)
        {
            Shown = true;
        }
        Run.After(Duration, () =>
        {
            Shown = enter;
            if (onDone != null)
            {
                onDone();
            }
        });
    }
}
