/*
 * Drives the player's main action screen: it shows which of the eight action buttons can be used,
 * the player's resources and round income, and a text for the chosen action, then sends the
 * confirmed choice on. Init runs first for each player turn and fills candoAction, which
 * ButtonClicked reads to decide whether the confirm button is enabled. ConfirmCliced hides the
 * race view before sending most requests. The special-action choice (index 6) instead opens a
 * second panel. On that panel ScrollClicked, MiracleClicked or FeatClicked stores a pending
 * request in confirm7Action, and Confirm7Clicked runs it.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Commands;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using System;
using garvoVo.Logic.RENRATRO.Controller;
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Preconditions;

public class ActionViewManager : zfMonoBehaviourSingleton<ActionViewManager> {

	#region Serialized Fields
	[SerializeField]
	private Button[] actionButtons;
	[SerializeField]
	private Image[] unavailableImages;
	[SerializeField]
	private GameObject[] currentActionImages;
	[SerializeField]
	private Button confirmButton;
	[SerializeField]
	private Text actionText;
	[SerializeField]
	private Text descriptionText;

	[SerializeField]
	private Button Scroll4Button;
	[SerializeField]
	private Button Scroll7Button;

	[SerializeField]
	private Button MiracleButton;

	[SerializeField]
	private Button FeatButton;

	[SerializeField]
	private Text magicValue3a;
	[SerializeField]
	private Text priestValue;
	[SerializeField]
	private Text workerValue;
	[SerializeField]
	private Text goldValue;
	[SerializeField]
	private Text magicIncomeValue;
	[SerializeField]
	private Text priestIncomeValue;
	[SerializeField]
	private Text workerIncomeValue;
	[SerializeField]
	private Text goldIncomeValue;

	[SerializeField]
	private GameObject BlockedScroll;

	[SerializeField]
	private GameObject BlockedMiracle;

	[SerializeField]
	private GameObject BlockedFeat;

	[SerializeField]
	private Button confirm7Button;
    #endregion

    /// <summary>
    /// One entry per action button (indices 0 to 7), recording whether that action may be
    /// confirmed. Init computes the entries while the buttons themselves are left clickable.
    /// </summary>
    private bool[] candoAction = new bool[8];

	/// <summary>
	/// Index of the action awaiting confirmation; -1 means none, and ConfirmCliced then does
	/// nothing.
	/// </summary>
	private int selectedIndex = -1;

	/// <summary>
	/// Pending special-action request set by the scroll, miracle or feat click handlers and run by
	/// Confirm7Clicked; Init clears it.
	/// </summary>
	private Action confirm7Action;

	private Player player;

	public bool shown=true;

	public bool initialized=false;


	/// <summary>
	/// Rebuilds the screen for the given player: resets the special-panel animations and prompt
	/// texts, checks each action's preconditions against the current game data, and fills in the
	/// resource and income labels.
	/// </summary>
	public void Init(Player player)
	{
		Scroll7Button.transform.parent.GetComponent<Animator> ().SetBool ("Animating", false);
		initialized = true;
		MiracleButton.GetComponent<Animator> ().SetBool ("Animating", false);
		FeatButton.GetComponent<Animator> ().SetBool ("Animating", false);
        shown = true;
        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData().Data;
        // The second argument is passed as true on start, and ConfirmCliced stops the same
        // faction-named sound.
        if (player != null) MonoBehaviourSingleton<SoundManager>.Instance.Play(player.Faction + "_Full", true);
        zfMonoBehaviourSingleton<MapGOManager>.Instance.SetAllShortcuts(player, game);
		this.player = player;
		actionText.text = I2.Loc.ScriptLocalization.Get ("ActionPrompt");
		descriptionText.text = I2.Loc.ScriptLocalization.Get ("ActionPrompt");
		selectedIndex = -1;
		confirmButton.interactable = false;
		confirm7Action = null;
		confirm7Button.interactable = false;
		zfMonoBehaviourSingleton<RaceViewManager>.Instance.ChangeFactionImage (player.Faction);
		foreach (var gameObject in currentActionImages) {
			gameObject.SetActive (false);
		}
		actionButtons [0].interactable = PreconditionController.CheckAllPreconditions (player.TerraformAction, game, player);
		// The next boat upgrade is found at CurrentBoat - MinBoat. For example, with MinBoat 0,
		// CurrentBoat 2 and three upgrade actions, index 2 is checked. At CurrentBoat 3 the index
		// reaches the count and the button is disabled.
		if (player.CurrentBoat - player.MinBoat < player.UpgradeBoatActions.Count)
			actionButtons [1].interactable = PreconditionController.CheckAllPreconditions (player.UpgradeBoatActions [player.CurrentBoat - player.MinBoat], game, player);
		else
			actionButtons [1].interactable = false;
		// Shovel upgrades are offered only while the worker cost is above its minimum. A cost of 3
		// with a minimum of 1 is checked; a cost equal to the minimum disables the button.
		if (player.ShovelWorkerCost > player.MinShovelWorkerCost)
			actionButtons [2].interactable = PreconditionController.CheckAllPreconditions (player.UpgradeShovelAction, game, player);
		else
			actionButtons [2].interactable = false;
		// The upgrade-building button counts as usable if any one of the four building upgrades
		// passes; the checks stop at the first that does.
		var canDo = PreconditionController.CheckAllPreconditions (player.BuildTradeHouseAction, game, player);
		if (!canDo)
			canDo = PreconditionController.CheckAllPreconditions (player.BuildCastleAction, game, player);
		if (!canDo)
			canDo = PreconditionController.CheckAllPreconditions (player.BuildTempleAction, game, player);
		if (!canDo)
			canDo = PreconditionController.CheckAllPreconditions (player.BuildSanctuaryAction, game, player);
		actionButtons [3].interactable = canDo;
		// Sending a priest needs only at least one priest in stock.
		canDo = player.Ressources [(int)RessourceType.Priest] > 0;
		actionButtons [4].interactable = canDo;
		canDo = false;
		// Exhausted power actions are skipped unless the player has IgnoreExhausted; the button is
		// enabled by the first action that passes.
		foreach (var action in game.PowerActions) {
			if (action.Exhausted && !player.SpecialAbilities.Contains(SpecialAbility.IgnoreExhausted)) {
				continue;
			}
			var copy = RENRATROActionBase.CopyAction(action);
			// With PowerActionDiscount the copy's payment is lowered by one red mana, and its
			// first precondition is replaced by a new minimum-resource precondition with the red
			// mana requirement also lowered by one (for example 4 becomes 3). A new dictionary is
			// built rather than editing the existing precondition. This expects PaymentDict to
			// hold a ManaRed entry and Preconditions[0] to be a MinRessourcesPrecondition.
			if (player.SpecialAbilities.Contains (SpecialAbility.PowerActionDiscount)) {
				copy.PaymentDict[RessourceType.ManaRed]--;
				var precondition = new MinRessourcesPrecondition ();
				precondition.MinRessources = new Dictionary<RessourceType, int> ();
				foreach (var ressource in (copy.Preconditions [0] as MinRessourcesPrecondition).MinRessources) {
					precondition.MinRessources [ressource.Key] = ressource.Value;
					if (ressource.Key == RessourceType.ManaRed)
						precondition.MinRessources [ressource.Key]--;
				}
				copy.Preconditions [0] = precondition;
			}
			canDo = PreconditionController.CheckAllPreconditions (copy, game, player);
			if (canDo)
				break;
		}
		actionButtons [5].interactable = canDo;
		canDo = false;
		// The special-action button is enabled by any non-exhausted additional action that passes;
		// faction actions are checked only if none does.
		foreach (var action in player.AdditionalActions) {
			if (action.Exhausted)
				continue;
			canDo = PreconditionController.CheckAllPreconditions (action, game, player);
			if (canDo)
				break;
		}
		if (!canDo) {
			foreach (var action in player.FactionActions) {
				if (action.Exhausted)
					continue;
				canDo = PreconditionController.CheckAllPreconditions (action, game, player);
				if (canDo)
					break;
			}
		}
		actionButtons [6].interactable = canDo;
		// Passing is always possible.
		actionButtons [7].interactable = true;
		// For the first seven actions the computed availability is stored in candoAction and shown
		// through the unavailable overlay. Each button is then made clickable again, so a blocked
		// action can still be selected to read its description while confirming stays disabled.
		for (var i = 0; i < 7; i++) {
			unavailableImages [i].gameObject.SetActive (!actionButtons [i].interactable);
			candoAction [i] = actionButtons [i].interactable;
			actionButtons [i].interactable = true;
		}
		candoAction [7] = true;
		magicValue3a.text = player.Ressources [(int)RessourceType.ManaRed].ToString ();
		priestValue.text = player.Ressources [(int)RessourceType.Priest].ToString ();
		workerValue.text = player.Ressources [(int)RessourceType.Worker].ToString ();
		goldValue.text = player.Ressources [(int)RessourceType.Coin].ToString ();
		List<EarnRessourceAction> incomes = new List<EarnRessourceAction>();
		// Each building type's income entry is chosen by that type's counter resource. For
		// example, a HouseCounter of 3 selects HouseIncomeActions[3]. Additional incomes are added
		// before everything is merged as round income.
		incomes.Add (player.HouseIncomeActions[player.Ressources[(int)RessourceType.HouseCounter]]);
		incomes.Add (player.TradeHouseIncomeActions[player.Ressources[(int)RessourceType.TradeHouseCounter]]);
		incomes.Add (player.TempleIncomeActions[player.Ressources[(int)RessourceType.TempleCounter]]);
		incomes.Add (player.CastleIncomeActions[player.Ressources[(int)RessourceType.CastleCounter]]);
		incomes.Add (player.SanctuaryIncomeActions[player.Ressources[(int)RessourceType.SanctuaryCounter]]);
		incomes.AddRange (player.AdditionalIncomeActions);
		var inc = ActionController.MergeIncomeActions (game, player, incomes, IncomeSource.Round);
		// Each income label shows 0 when the merged result has no entry for that resource. The
		// magic income reads ManaBlack, while the current magic value above reads ManaRed.
		if (inc.RessourceDict.ContainsKey (RessourceType.ManaBlack))
			magicIncomeValue.text = inc.RessourceDict [RessourceType.ManaBlack].ToString ();
		else
			magicIncomeValue.text = "0";
		if (inc.RessourceDict.ContainsKey (RessourceType.Priest))
			priestIncomeValue.text = inc.RessourceDict [RessourceType.Priest].ToString ();
		else
			priestIncomeValue.text = "0";
		if (inc.RessourceDict.ContainsKey (RessourceType.Worker))
			workerIncomeValue.text = inc.RessourceDict [RessourceType.Worker].ToString ();
		else
			workerIncomeValue.text = "0";
		if (inc.RessourceDict.ContainsKey (RessourceType.Coin))
			goldIncomeValue.text = inc.RessourceDict [RessourceType.Coin].ToString ();
		else
			goldIncomeValue.text = "0";
	}
	
	/// <summary>
	/// Ignored during the tutorial. Otherwise it reinitialises the race view with this player's
	/// entry (found by Id) from the current game data and plays the transition to that view.
	/// </summary>
	public void SwitchToRaceViewClicked()
	{
		if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.InTutorial)
			return;
        zfMonoBehaviourSingleton<RaceViewManager>.Instance.Init(zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData().Data.Players[player.Id], false, false);
		zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("SwitchFromActionToRace1");
		shown = false;
	}

	/// <summary>
	/// Highlights the chosen action, enables confirm only if candoAction allows it, and fills the
	/// two texts a moment later. The deferred lambda reads player and game state when it runs, not
	/// when the click happens.
	/// </summary>
	public void ButtonClicked(int index)
	{
		zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Hide ();
		var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData ().Data;
		selectedIndex = index;
		for (var i = 0; i < currentActionImages.Length; i++) {
			currentActionImages[i].SetActive(i == index);
		}
        confirmButton.interactable = candoAction [index];
        actionText.text = string.Empty;
        descriptionText.text = string.Empty;
        // The texts are cleared at once and written 0.01 seconds later through Run.After.
        Run.After(0.01f, () => {
            switch (index) {
                case 0:
                    actionText.text = I2.Loc.ScriptLocalization.Get("TerraformDescription");
                    var cost = new Dictionary<RessourceType, int>();
                    // The terraform cost shown is 1 priest for Darklings and ShovelWorkerCost
                    // workers for every other faction. The second format argument is the house
                    // build payment. The "°n" marker in localized strings becomes a line break.
                    if (player.Faction == FactionType.Darklings)
                        cost[RessourceType.Priest] = 1;
                    else
                        cost[RessourceType.Worker] = player.ShovelWorkerCost;
                    descriptionText.text = string.Format(I2.Loc.ScriptLocalization.Get("TerraformCost"),
                        "<size=22>" + CostStringCreator.Instance.CreateCostString(cost) + "</size>",
                        "<size=22>" + CostStringCreator.Instance.CreateCostString(player.BuildHouseAction.PaymentDict) + "</size>").Replace("°n", System.Environment.NewLine);
                    break;
                case 1:
                    // The format gets the current boat level and the next one, for example 2 and
                    // 3.
                    actionText.text = string.Format(I2.Loc.ScriptLocalization.Get("UpgradeBoatDescription"), player.CurrentBoat, player.CurrentBoat + 1).Replace("°n", System.Environment.NewLine);
                    if (player.CurrentBoat - player.MinBoat < player.UpgradeBoatActions.Count) {
                        // The return value is discarded; the check runs just before
                        // AdditionalActionCostAsArray is read for the complete cost string.
                        PreconditionController.CheckAllPreconditions(player.UpgradeBoatActions[player.CurrentBoat - player.MinBoat], game, player);
                        descriptionText.text = CostStringCreator.Instance.CreateCompleteCostString(player.UpgradeBoatActions[player.CurrentBoat - player.MinBoat].PaymentDict, game.RoundDescription.AdditionalActionCostAsArray);
                    }
                    else {
                        descriptionText.text = I2.Loc.ScriptLocalization.Get("NoBoat");
                    }
                    break;
                case 2:
                    // The format gets the current worker cost per shovel and that cost minus one,
                    // for example 3 and 2.
                    actionText.text = string.Format(I2.Loc.ScriptLocalization.Get("UpgradeShovelDescription"), player.ShovelWorkerCost, player.ShovelWorkerCost - 1).Replace("°n", System.Environment.NewLine);
                    PreconditionController.CheckAllPreconditions(player.UpgradeShovelAction, game, player);
                    descriptionText.text = CostStringCreator.Instance.CreateCompleteCostString(player.UpgradeShovelAction.PaymentDict, game.RoundDescription.AdditionalActionCostAsArray);
                    break;
                case 3:
                    actionText.text = string.Format(I2.Loc.ScriptLocalization.Get("UpgradeBuildingDescription"), I2.Loc.ScriptLocalization.Get("House"), I2.Loc.ScriptLocalization.Get("Tradehouse"), I2.Loc.ScriptLocalization.Get("Castle"), I2.Loc.ScriptLocalization.Get("Temple"), I2.Loc.ScriptLocalization.Get("Sanctuary")).Replace("°n", System.Environment.NewLine);
                    descriptionText.text = string.Format(I2.Loc.ScriptLocalization.Get("UpgradeBuildingCost"), I2.Loc.ScriptLocalization.Get("Tradehouse"), "<size=22>" + CostStringCreator.Instance.CreateCostString(player.BuildTradeHouseAction.PaymentDict) + "</size>",
                                                                                                               I2.Loc.ScriptLocalization.Get("Castle"), "<size=22>" + CostStringCreator.Instance.CreateCostString(player.BuildCastleAction.PaymentDict) + "</size>",
                                                                                                               I2.Loc.ScriptLocalization.Get("Temple"), "<size=22>" + CostStringCreator.Instance.CreateCostString(player.BuildTempleAction.PaymentDict) + "</size>",
                                                                                                               I2.Loc.ScriptLocalization.Get("Sanctuary"), "<size=22>" + CostStringCreator.Instance.CreateCostString(player.BuildSanctuaryAction.PaymentDict) + "</size>").Replace("°n", System.Environment.NewLine);
                    break;
                case 4:
                    actionText.text = I2.Loc.ScriptLocalization.Get("SendPriestDescription");
                    // The first 20 entries of the shared additional-cost array are zeroed before
                    // the priest precondition is evaluated. The complete cost string built from
                    // that array therefore starts from the values of this evaluation only.
                    Array.Clear(game.RoundDescription.AdditionalActionCostAsArray, 0, 20);
                    var dict = new Dictionary<RessourceType, int> { { RessourceType.Priest, 1 } };
                    PreconditionController.EvaluatePrecondition(new MinRessourcesPrecondition { MinRessources = dict }, game, player, true);
                    descriptionText.text = CostStringCreator.Instance.CreateCompleteCostString(dict, game.RoundDescription.AdditionalActionCostAsArray);
                    break;
                case 5:
                    actionText.text = I2.Loc.ScriptLocalization.Get("PowerActionDescription");
                    // These three texts replace the two-character sequence backslash-n, not the
                    // "°n" marker used above.
                    descriptionText.text = I2.Loc.ScriptLocalization.Get("PowerActionCost").Replace("\\n", System.Environment.NewLine);
                    break;
                case 6:
                    actionText.text = I2.Loc.ScriptLocalization.Get("SpecialActionDescription");
                    descriptionText.text = I2.Loc.ScriptLocalization.Get("SpecialActionCost").Replace("\\n", System.Environment.NewLine);
                    break;
                case 7:
                    actionText.text = I2.Loc.ScriptLocalization.Get("PassDescription");
                    descriptionText.text = I2.Loc.ScriptLocalization.Get("PassCost").Replace("\\n", System.Environment.NewLine);
                    break;
            }
        });

		// An action that cannot be confirmed leaves nothing selected, so ConfirmCliced returns
		// early.
		if (!confirmButton.interactable)
			selectedIndex = -1;
	}
	
	/// <summary>
	/// Sends the selected action on, unless the end-turn button is active or nothing is selected.
	/// </summary>
	public void ConfirmCliced()
	{
		if (zfMonoBehaviourSingleton<LeftSideConsoleManager>.Instance.EndTurnButton.interactable || selectedIndex == -1)
			return;
		// In the tutorial only these step/action pairs may be confirmed: 135 with 0, 203 with 1,
		// 221 with 7, 303 with 4, and 318 or 319 with 6.
		if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.InTutorial) {
			var step = zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.TutorialStep;
			if(!((step == 135 && selectedIndex == 0) || (step == 203 && selectedIndex == 1) || (step == 221 && selectedIndex == 7) ||
			     (step == 303 && selectedIndex == 4) || (step == 318 && selectedIndex == 6) || (step == 319 && selectedIndex == 6)))
				return;
		}
		// Only steps 135, 303, 318 and 319 advance the tutorial here; steps 203 and 221 are let
		// through without advancing.
		if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.InTutorial) {
			if(zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.TutorialStep.Is(135,303,318,319))
				zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.AdvanceTutorial();
		}
		shown = false;
		switch (selectedIndex) {
			case 0:
				// Each regular action first hides the race view and sends its request only once
				// that hide reports done.
				zfMonoBehaviourSingleton<RaceViewManager>.Instance.Hide().Done(()=>{
					zfMonoBehaviourSingleton<MessageManager>.Instance.RequestTerraform(player.Id);
				});
				break;
			case 1:
				zfMonoBehaviourSingleton<RaceViewManager>.Instance.Hide().Done(()=>{
					zfMonoBehaviourSingleton<MessageManager>.Instance.RequestUpgradeShip(player.Id);
				});
				break;
			case 2:
				zfMonoBehaviourSingleton<RaceViewManager>.Instance.Hide().Done(()=>{
					zfMonoBehaviourSingleton<MessageManager>.Instance.RequestUpgradeShovel(player.Id);
				});
				break;
			case 3:
				zfMonoBehaviourSingleton<RaceViewManager>.Instance.Hide().Done(()=>{
					InteractionChoseBuildingToUpgradeCommand.ExecuteInOne(player.Id, true, true);
				});
				break;
			case 4:
				zfMonoBehaviourSingleton<RaceViewManager>.Instance.Hide().Done(()=>{
					InteractionPlacePriestForCultCommand.ExecuteInOne(player.Id, true);
				});
				break;
			case 5:
				zfMonoBehaviourSingleton<RaceViewManager>.Instance.Hide().Done(()=>{
					zfMonoBehaviourSingleton<PowerActionsManager>.Instance.ExecuteInOne(player.Id, true);
				});
				break;
			case 6:
				// The special action stays on this screen. It resets the scroll, miracle and feat
				// buttons and their blocked overlays, then shows only those the player has, and
				// switches to the special-action panel.
				var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData().Data;
				Scroll4Button.gameObject.SetActive(false);
				Scroll7Button.gameObject.SetActive(false);
				MiracleButton.gameObject.SetActive(false);
				FeatButton.gameObject.SetActive(false);
				BlockedFeat.SetActive(false);
				BlockedMiracle.SetActive(false);
				BlockedScroll.SetActive(false);
				// Only the first child is despawned, so the old feat sprite is removed before a
				// new one is spawned under the button.
				if(FeatButton.transform.childCount>0)
					TrashMan.despawn(FeatButton.transform.GetChild(0).gameObject);
				// Every additional action marked as a faction action shows the feat button and
				// spawns a faction sprite. Its preconditions set the button's interactable state,
				// and its Exhausted flag shows the blocked overlay.
				foreach (var action in player.AdditionalActions) {
					if(action.Marker==MarkerType.FactionAction)
					{
						FeatButton.gameObject.SetActive(true);
						var featGo = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>.Instance.GetFeatSprite(player.Faction));
						featGo.transform.SetParent(FeatButton.transform);
						featGo.transform.localPosition=Vector3.zero;
						featGo.transform.localScale=Vector3.one;
						FeatButton.interactable=PreconditionController.CheckAllPreconditions(action, game, player);
						BlockedFeat.SetActive(action.Exhausted);
					}
				}
				// The miracle button appears only when ClaimedMiracles contains 5. Its state
				// follows the Exhausted flag of the action marked as a miracle.
				if(player.ClaimedMiracles.Contains(5))
				{
					MiracleButton.gameObject.SetActive(true);
					for(int i=0;i<player.AdditionalActions.Count;i++)
					{
						if(player.AdditionalActions[i].Marker==MarkerType.MiracleAction)
						{
							BlockedMiracle.SetActive(player.AdditionalActions[i].Exhausted);
							MiracleButton.interactable=!player.AdditionalActions[i].Exhausted;
						}
					}
				}
				// Which scroll button appears depends on the Type of the player's current round
				// scroll: 4 or 7.
				if(game.RoundScrolls[player.CurrentRoundScrollIndex].Type==4)
				{
					Scroll4Button.gameObject.SetActive(true);
				}
				if(game.RoundScrolls[player.CurrentRoundScrollIndex].Type==7)
				{
					Scroll7Button.gameObject.SetActive(true);
				}
				// Both scroll buttons share the state of the single action marked as a scroll.
				if(game.RoundScrolls[player.CurrentRoundScrollIndex].Type==4 || game.RoundScrolls[player.CurrentRoundScrollIndex].Type==7)
				{
					for(int i=0;i<player.AdditionalActions.Count;i++)
					{
						if(player.AdditionalActions[i].Marker==MarkerType.ScrollAction)
						{
							BlockedScroll.SetActive(player.AdditionalActions[i].Exhausted);
							Scroll4Button.interactable=!player.AdditionalActions[i].Exhausted;
							Scroll7Button.interactable=!player.AdditionalActions[i].Exhausted;
						}
					}
				}
				zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("SwitchToAction7");
				break;
			case 7:
				zfMonoBehaviourSingleton<RaceViewManager>.Instance.Hide().Done(()=>{
					zfMonoBehaviourSingleton<MessageManager>.Instance.RequestPass(player.Id);
				});
				break;
		}
        // Stops the faction sound started in Init; this runs for every selected index once the
        // tutorial gates pass.
        if (player != null) MonoBehaviourSingleton<SoundManager>.Instance.Stop(player.Faction + "_Full");
    }

	/// <summary>
	/// Finds the first additional action marked as a scroll and starts only the scroll animation.
	/// It stores a request for that action's index as the pending special action and enables the
	/// second confirm button. It throws if the player has no such action.
	/// </summary>
	public void ScrollClicked()
	{
		for(int i=0;i<player.AdditionalActions.Count;i++)
		{
			if (player.AdditionalActions [i].Marker == MarkerType.ScrollAction)
			{
				Scroll7Button.transform.parent.GetComponent<Animator> ().SetBool ("Animating", true);
				MiracleButton.GetComponent<Animator> ().SetBool ("Animating", false);
				FeatButton.GetComponent<Animator> ().SetBool ("Animating", false);
				// The loop returns right after this, so the captured i keeps the index of the
				// found action.
				confirm7Action=()=>{zfMonoBehaviourSingleton<MessageManager>.Instance.RequestSpecialAction(player.Id,i,false);};
				confirm7Button.interactable=true;
				return;
			}
		}
		throw new Exception("Player doesn't have an action marked scroll");
	}
	/// <summary>
	/// Same as ScrollClicked, for the first action marked as a miracle.
	/// </summary>
	public void MiracleClicked()
	{
		for(int i=0;i<player.AdditionalActions.Count;i++)
		{
			if (player.AdditionalActions [i].Marker == MarkerType.MiracleAction)
			{
				Scroll7Button.transform.parent.GetComponent<Animator> ().SetBool ("Animating", false);
				MiracleButton.GetComponent<Animator> ().SetBool ("Animating", true);
				FeatButton.GetComponent<Animator> ().SetBool ("Animating", false);
				confirm7Action=()=>{zfMonoBehaviourSingleton<MessageManager>.Instance.RequestSpecialAction(player.Id,i,false);};
				confirm7Button.interactable=true;
				return;
			}
		}
		throw new Exception("Player doesn't have an action marked miracle");
	}
	/// <summary>
	/// Same pattern for the first faction-marked action. If that action is exhausted, all
	/// animations stop and the second confirm button is disabled instead.
	/// </summary>
	public void FeatClicked()
	{
		for(int i=0;i<player.AdditionalActions.Count;i++)
		{
			if (player.AdditionalActions [i].Marker == MarkerType.FactionAction)
			{
				if (player.AdditionalActions [i].Exhausted) {
					Scroll7Button.transform.parent.GetComponent<Animator> ().SetBool ("Animating", false);
					MiracleButton.GetComponent<Animator> ().SetBool ("Animating", false);
					FeatButton.GetComponent<Animator> ().SetBool ("Animating", false);
					confirm7Button.interactable = false;
				} else {
					Scroll7Button.transform.parent.GetComponent<Animator> ().SetBool ("Animating", false);
					MiracleButton.GetComponent<Animator> ().SetBool ("Animating", false);
					FeatButton.GetComponent<Animator> ().SetBool ("Animating", true);
					confirm7Action = () => {
						zfMonoBehaviourSingleton<MessageManager>.Instance.RequestSpecialAction (player.Id, i, false);
					};
					confirm7Button.interactable = true;
				}
				return;
			}
		}
		throw new Exception("Player doesn't have an action marked miracle");
	}
	/// <summary>
	/// In the tutorial this advances a step even when no action is pending. Otherwise it plays the
	/// exit transition, handing it the stored request.
	/// </summary>
	public void Confirm7Clicked()
	{
		if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.InTutorial)
			zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.AdvanceTutorial ();
		if (confirm7Action == null)
			return;
		zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitAllPlayerScreens",confirm7Action);
	}
}
