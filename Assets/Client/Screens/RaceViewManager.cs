using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The faction view of a player screen: faction image and name, the player, shipping level and workers per spade.
/// In faction-choice mode it previews a faction with Accept/Reject (PlayersManager's handlers); otherwise the faction
/// image closes the player screens. The action screen shows its faction image too. The card turns to its back side
/// (BackSide: the faction's shipping and spade cost) and back.
/// </summary>
public class RaceViewManager : zfMonoBehaviourSingleton<RaceViewManager>
{
    /// <summary>Tutorial step (after its Show) at which the player is told to tap the faction image to close.</summary>
    private const int CloseByFactionImageStep = 131;

    public Image FactionImage;
    public Text FactionNameText;
    public Text PlayerNameText;
    public Text ShippingText;
    public Text ShovelCostText;
    public Button CloseButton;
    public Button AcceptButton;
    public Button RejectButton;
    public GameObject BackSide;
    public bool shown;

    private Player player;

    protected override void Awake()
    {
        base.Awake();
        CloseButton.onClick.AddListener(HideClicked);
        AcceptButton.onClick.AddListener(() => Choice(PlayersManager._.SelectedFaction, 108));
        RejectButton.onClick.AddListener(() => Choice(PlayersManager._.RejectedFaction, -1));
    }

    /// <summary>Accept or Reject of the faction choice; in the tutorial only Accept, at the step that asks for it, going on then.</summary>
    private void Choice(System.Action chosen, int tutorialStep)
    {
        MainGameScreenManager main = MainGameScreenManager.Instance;
        if (main.InTutorial && main.TutorialStep != tutorialStep)
        {
            return;
        }
        shown = false;
        chosen();
        if (main.InTutorial)
        {
            main.AdvanceTutorial();
        }
    }

    public void Init(Player player, bool factionChoice, bool playSound)
    {
        if (this.player != null && this.player.Faction != player.Faction)
        {
            StopSound();
        }
        this.player = player;
        shown = true;
        ChangeFactionImage(player.Faction);
        FactionNameText.text = ScriptLocalization.Get("FactionName" + player.Faction);
        PlayerNameText.text = factionChoice ? string.Empty : player.Name;
        ShippingText.text = player.CurrentBoat.ToString();
        ShovelCostText.text = player.ShovelWorkerCost.ToString();
        AcceptButton.gameObject.SetActive(factionChoice);
        RejectButton.gameObject.SetActive(factionChoice);
        CloseButton.interactable = !factionChoice;
        if (playSound)
        {
            SoundManager.Instance.Play(player.Faction + "_Full", true);
        }
    }

    public void ChangeFactionImage(FactionType faction)
    {
        FactionImage.sprite = PrefabHolder.Instance.GetFactionImage(faction);
    }

    /// <summary>Closes the player screens; resolves when they are out.</summary>
    public Promise Hide()
    {
        var def = new Deferred();
        shown = false;
        zfTransitionQueueManager.Instance.Play("ExitAllPlayerScreens", def.Resolve);
        return def.Promise();
    }

    /// <summary>The close click: in the tutorial only where it tells the player to close, and it goes on then.</summary>
    public void HideClicked()
    {
        MainGameScreenManager main = MainGameScreenManager.Instance;
        if (main.InTutorial && main.TutorialStep != CloseByFactionImageStep)
        {
            return;
        }
        ActionViewManager.Instance.shown = false;
        StopSound();
        Hide();
        if (main.InTutorial)
        {
            main.AdvanceTutorial();
        }
    }

    /// <summary>Turns the card over; in the tutorial only where it tells the player to turn it (105) and to read it (106).</summary>
    public void SideClicked()
    {
        MainGameScreenManager main = MainGameScreenManager.Instance;
        if (main.InTutorial && !main.TutorialStep.Is(105, 106))
        {
            return;
        }
        BackSide.SetActive(!BackSide.activeSelf);
        if (main.InTutorial)
        {
            main.AdvanceTutorial();
        }
    }

    public Promise ShovelUpgraded(Player player, int newShovelCost)
    {
        return Upgraded(player, ShovelCostText, newShovelCost);
    }

    public Promise BoatUpgraded(Player player, int newBoatLevel)
    {
        return Upgraded(player, ShippingText, newBoatLevel);
    }

    /// <summary>Writes the new value when the view shows this player and pops it; resolves after the pop.</summary>
    private Promise Upgraded(Player upgraded, Text text, int value)
    {
        var def = new Deferred();
        if (player == null || player.Id != upgraded.Id)
        {
            def.Resolve();
            return def.Promise();
        }
        float half = ParameterHolder.Instance.GUIMovementDuration / 2f;
        Go.to(text.transform, half, new GoTweenConfig().scale(new Vector3(1.5f, 1.5f, 1.5f)).onComplete(t =>
        {
            text.text = value.ToString();
            Go.to(text.transform, half, new GoTweenConfig().scale(Vector3.one).onComplete(t2 => def.Resolve()));
        }));
        return def.Promise();
    }

    private void StopSound()
    {
        if (player != null)
        {
            SoundManager.Instance.Stop(player.Faction + "_Full");
        }
    }
}
