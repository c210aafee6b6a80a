using garvoVo.Logic.RENRATRO.Model;
using UnityEngine.UI;

/// <summary>
/// The console at the left: the End Turn button (moved in and clickable once the local player's action is done),
/// the undo button (back to the snapshot of the turn's start) and the short power-offer setting (the VP the player
/// gives at most for power from neighbours).
/// </summary>
public class LeftSideConsoleManager : zfMonoBehaviourSingleton<LeftSideConsoleManager>
{
    public Button EndTurnButton;
    public zfUGUITweener EndTurnTweener;
    public Button RevertButton;
    public Text ShortSacrificeText;

    protected override void Awake()
    {
        base.Awake();
        EndTurnButton.interactable = false;
        EndTurnButton.onClick.AddListener(EndTurn);
        RevertButton.onClick.AddListener(() => MainGameScreenManager._.RevertToLastStadium());
    }

    public void EnableEndTurn()
    {
        EndTurnButton.interactable = true;
        if (EndTurnTweener != null)
        {
            EndTurnTweener.StartTransition("Enter");
        }
    }

    /// <summary>Moves the End Turn button out and makes it unclickable.</summary>
    public void HideExit()
    {
        EndTurnButton.interactable = false;
        if (EndTurnTweener != null && EndTurnTweener.Shown)
        {
            EndTurnTweener.StartTransition("Exit");
        }
    }

    /// <summary>Ends the turn; in the tutorial only at the steps that wait for it (MainGameScreenManager.EndTurn's, and 115).</summary>
    public void EndTurn()
    {
        MainGameScreenManager main = MainGameScreenManager._;
        if (!EndTurnButton.interactable || main.InTutorial && !main.TutorialStep.Is(115, 116, 203, 205, 211, 215, 221, 307))
        {
            return;
        }
        HideExit();
        MainGameScreenManager._.EndTurn();
    }

    public void SetRevertInteractivity(bool interactable)
    {
        RevertButton.interactable = interactable;
    }

    public void UpdateShortSacrifice(Player player)
    {
        ShortSacrificeText.text = player.ScoreSacrificeForPower.ToString();
    }
}
