using System;
using UnityEngine;

/// <summary>
/// Fades a UI element in ("Enter") or out ("Exit", "Out") through its CanvasGroup over Duration seconds, then calls
/// onDone. Shown tells where it is (e.g. the map cover laid over the map while a faction colour is chosen).
/// </summary>
public class zfCanvasGroupTweener : MonoBehaviour
{
    public float Duration = 0.3f;
    public bool Shown;

    public void StartTransition(string name, Action onDone = null)
    {
        bool enter = name == "Enter";
        CanvasGroup group = GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>();
        if (enter)
        {
            Shown = true;
        }
        Run.After(Duration, () =>
        {
            Shown = enter;
            group.alpha = enter ? 1f : 0f;
            if (onDone != null)
            {
                onDone();
            }
        });
    }
}
