using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The intro screen: the product logo fades in over TransitionTime; then the intro accepts "continue"
/// (ContinueClicked), which the game's intro manager turns into the way to the main menu.
/// A click while the logo still fades in skips the fade (Skipped).
/// </summary>
public abstract class IntroManagerBase<TGame, TPlayer, TStatistics> : MonoBehaviour
{
    public GameObject MenuMask;
    public CanvasGroup ProductLogo;
    public float TransitionTime = 1f;
    public List<Image> SideBarsImages = new List<Image>();
    public Action AfterStartAction;

    protected bool acceptcontinue;

    public float logoalpha { get; set; }

    protected virtual void Start()
    {
        StartCoroutine(FadeInLogo());
    }

    private IEnumerator FadeInLogo()
    {
        for (float t = 0f; t < TransitionTime && !acceptcontinue; t += Time.deltaTime)
        {
            logoalpha = t / TransitionTime;
            ProductLogo.alpha = logoalpha;
            yield return null;
        }
        Skipped();
    }

    public abstract void ContinueClicked();

    protected void Skipped()
    {
        if (acceptcontinue)
        {
            return;
        }
        logoalpha = 1f;
        ProductLogo.alpha = 1f;
        acceptcontinue = true;
        OnLoadComplete();
    }

    protected abstract void OnLoadComplete();
}
