/*
 * Shows a choice panel between two callbacks given to Init and runs the chosen one after the
 * "Exit" transition. Each callback first clears the exclusive-mode flag. Init must run before
 * either button handler. In the tutorial only the temple choice at step 213 is accepted.
 */
using UnityEngine;

public class CastleTemplePanelManager : zfMonoBehaviourSingleton<CastleTemplePanelManager> {
    private System.Action Temple { get; set; }
    private System.Action Castle { get; set; }
    private bool currentlyInExclusiveMode;

	public void Init(System.Action temple, System.Action castle)
	{
        // Wraps the given callbacks so that choosing either one clears the flag before the
        // callback runs.
        Temple = () => {
            currentlyInExclusiveMode = false;
            temple();
        };
        Castle = () => {
            currentlyInExclusiveMode = false;
            castle();
        };
        GetComponent<zfUGUITweener>().StartTransition("Enter");
	}

    public void DoTempleAction()
    {
        if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.InTutorial&&zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.TutorialStep!=213)
            return;
        GetComponent<zfUGUITweener>().StartTransition("Exit", () =>
        {
            Temple();
        });
    }
    public void DoCastleAction()
    {
        if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.InTutorial)
            return;
        GetComponent<zfUGUITweener>().StartTransition("Exit", () =>
        {
            Castle();
        });
    }

    public void Hide()
    {
        GetComponent<zfUGUITweener>().StartTransition("Exit");
    }
}
