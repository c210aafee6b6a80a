/*
 * Switches the replay controls between playing, which shows only Pause, and paused, which shows
 * Play and Step. Play and Step also ask the message manager to advance the replay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayManager : zfMonoBehaviourSingleton<ReplayManager>
{
    public int TurnStepIndex;
    public int ActionIndex;

    public bool ReplayActive = false;

    [SerializeField]
    Button PauseButton;
    [SerializeField]
    Button PlayButton;
    [SerializeField]
    Button StepButton;
    public bool Playing = true;

    public void ToggleControls(bool show)
    {
        ReplayActive = show;
        // Hiding the controls hides all three buttons whatever the value of Playing.
        PauseButton.gameObject.SetActive(show && Playing);
        PlayButton.gameObject.SetActive(show && !Playing);
        StepButton.gameObject.SetActive(show && !Playing);
    }

    public void Pause()
    {
        Playing = false;
        ToggleControls(true);
    }

    public void Play()
    {
        Playing = true;
        ToggleControls(true);
        MessageManager.Instance.InteractionAdvanceReplay();
    }

    /// <summary>
    /// Advances one step without changing Playing, so the controls stay in paused mode.
    /// </summary>
    public void Step()
    {
        MessageManager.Instance.InteractionAdvanceReplay();
    }
}
