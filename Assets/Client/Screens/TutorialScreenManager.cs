using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's speech panel: the text "Tutorial&lt;step&gt;" with the progress in its part of the tutorial
/// (firstStep..lastStep-1), a Next button (MainGameScreenManager.AdvanceTutorial), the guide standing at the right or
/// left of the panel, and the panel at a named anchor (TopRight, TopLeft, BottomRight, BottomLeft, Bottom, Center;
/// Hidden: centred without the guide). The Start*Animation members switch on a pointer object under Animations
/// (the child named after the member, e.g. "ScoreScreenTab"); DisableAnims switches them all off.
/// </summary>
public class TutorialScreenManager : zfMonoBehaviourSingleton<TutorialScreenManager>
{
    public Text TutorialText;
    public Text ProgressText;
    public Button NextButton;
    public Transform Panel;
    public GameObject GuideRight;
    public GameObject GuideLeft;
    public Transform Anchors;
    public Transform Animations;

    private float shownAt = -1;

    protected override void Awake()
    {
        base.Awake();
        NextButton.onClick.AddListener(() => MainGameScreenManager.Instance.AdvanceTutorial());
    }

    public void Show(int step, int lastStep, bool showNextButton, bool guideRight = true, int firstStep = 0, string anchor = "Center")
    {
        TutorialText.text = ScriptLocalization.Get("Tutorial" + step);
        ProgressText.text = (step - firstStep + 1) + "/" + (lastStep - firstStep);
        NextButton.gameObject.SetActive(showNextButton);
        bool hidden = anchor == "Hidden";
        GuideRight.SetActive(!hidden && guideRight);
        GuideLeft.SetActive(!hidden && !guideRight);
        Transform target = Anchors.Find(hidden ? "Center" : anchor);
        if (target != null)
        {
            Panel.position = target.position;
        }
        shownAt = Time.time;
        GetComponent<zfUGUITweener>().StartTransition("Enter");
    }

    /// <summary>Moves the panel out; not in the frame of a Show (that hide was for the step the Show replaced).</summary>
    public void Hide()
    {
        zfUGUITweener tweener = GetComponent<zfUGUITweener>();
        if (tweener.Shown && shownAt != Time.time)
        {
            tweener.StartTransition("Exit");
        }
    }

    /// <summary>A tap on a pointer goes on where the step waits for the tap on what it points at and for nothing else.</summary>
    public void PointerClicked()
    {
        if (MainGameScreenManager.Instance.TutorialStep.Is(111, 406))
        {
            MainGameScreenManager.Instance.AdvanceTutorial();
        }
    }

    public void DisableAnims()
    {
        foreach (Transform animation in Animations)
        {
            animation.gameObject.SetActive(false);
        }
    }

    private void StartAnimation(string name)
    {
        Transform animation = Animations.Find(name);
        if (animation != null)
        {
            animation.gameObject.SetActive(true);
        }
    }

    /// <summary>Points at the cult tab: in the tutorial, or as a reminder that a cult track is still to be chosen.</summary>
    public void StartCultTabAnimation(bool tutorial)
    {
        StartAnimation(tutorial ? "CultTab" : "CultTabReminder");
    }

    public void StartScoreScreenTabAnimation() { StartAnimation("ScoreScreenTab"); }
    public void StartScoreScreenAreaAnimation() { StartAnimation("ScoreScreenArea"); }
    public void StartScoreScreenCultAnimation() { StartAnimation("ScoreScreenCult"); }
    public void StartScoreScreenPlayerAnimation() { StartAnimation("ScoreScreenPlayer"); }
    public void StartFactionSelectionPlayersAnimation() { StartAnimation("FactionSelectionPlayers"); }
    public void StartFactionSelectionFactionsAnimation() { StartAnimation("FactionSelectionFactions"); }
    public void StartFactionSelectionWitchesAnimation() { StartAnimation("FactionSelectionWitches"); }
    public void StartSwitchInfoScreenSideAnimation() { StartAnimation("SwitchInfoScreenSide"); }
    public void StartInfoScreenInformationAnimation() { StartAnimation("InfoScreenInformation"); }
    public void StartAcceptFactionAnimation() { StartAnimation("AcceptFaction"); }
    public void StartLeftBarAnimation() { StartAnimation("LeftBar"); }
    public void StartAcceptActionAnimation() { StartAnimation("AcceptAction"); }
    public void StartEndTurnAnimation() { StartAnimation("EndTurn"); }
    public void StartScoreTilesAnimation() { StartAnimation("ScoreTiles"); }
    public void StartOtherPlayerAnimation() { StartAnimation("OtherPlayer"); }
    public void StartInfoFactionImageAnimation() { StartAnimation("InfoFactionImage"); }
    public void StartPlayerInfosShortAnimation() { StartAnimation("PlayerInfosShort"); }
    public void StartOwnPlayerAnimation() { StartAnimation("OwnPlayer"); }
    public void StartTerraformActionAnimation() { StartAnimation("TerraformAction"); }
    public void StartTerraformFieldAnimation() { StartAnimation("TerraformField"); }
    public void StartPowerActionTabAnimation() { StartAnimation("PowerActionTab"); }
    public void StartWorkerPowerActionAnimation() { StartAnimation("WorkerPowerAction"); }
    public void StarTempleChoiceAnimation() { StartAnimation("TempleChoice"); }
    public void StartExchangeAnimation() { StartAnimation("Exchange"); }
    public void StartWorkerExchangeActionAnimation() { StartAnimation("WorkerExchangeAction"); }
    public void StartSpecialActionAnimation() { StartAnimation("SpecialAction"); }
    public void StartSpecialAbilityAnimation() { StartAnimation("SpecialAbility"); }
    public void StartPowerSettingAnimation() { StartAnimation("PowerSetting"); }
    public void StartUpgradeBoatActionAnimation() { StartAnimation("UpgradeBoatAction"); }
    public void StartEndTurnActionAnimation() { StartAnimation("EndTurnAction"); }
    public void StartPlacePriestAnimation() { StartAnimation("PlacePriest"); }
}
