/*
 * Runs the exchange panel: it hides the other board panels, shows the current player's six
 * resource counts and a list of exchange actions, and lets the player pick and confirm one. It
 * also animates the counts when resources change. Init fills the panel, and ClickAction re-runs
 * Init with the chosen index, so every selection redraws the whole panel. ConfirmClicked sends the
 * exchange request and refreshes the panel after a delay. The moving and shown flags are shared by
 * every entry point: moving blocks toggling while an Enter or Exit transition plays, and shown
 * decides whether ExchangesClicked opens or closes the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Preconditions;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;
using garvoVo.Logic.RENRATRO.Model;

public class ExchangesManager : zfMonoBehaviourSingleton<ExchangesManager> {
	[SerializeField] private Button confirmButton;
	/// <summary>
	/// Rows of the panel, where row i is paired with ExchangeActions[i] of the current game. The
	/// first six rows are always initialised; any further rows are shown only for Alchemists.
	/// </summary>
	[SerializeField] private ExchangeActionData[] exchangeActionDatas;
	[SerializeField] private GameObject alchemistHolder;
	[SerializeField] private GameObject mermaidHolder;
	[SerializeField] private Button mermaidButton;
	[SerializeField] private GameObject mermaidBlocker;
	[SerializeField] private Text descriptionText;
	[SerializeField] private Text mana1Text;
	[SerializeField] private Text mana2Text;
	[SerializeField] private Text mana3Text;
	[SerializeField] private Text priestText;
	[SerializeField] private Text workerText;
	[SerializeField] private Text coinText;
	/// <summary>
	/// Set at the start of every Enter or Exit transition and cleared by its completion callback;
	/// while it is true, ExchangesClicked ignores clicks.
	/// </summary>
	private bool moving;

	public bool shown;
	/// <summary>
	/// Index last chosen through ClickAction; ConfirmClicked sends it, and the delayed refresh
	/// selects it again.
	/// </summary>
	private int selectedAction;

	/// <summary>
	/// Fills the panel for currentPlayer and plays the Enter transition; a selectedaction of -1
	/// means nothing is selected. It runs both on opening and on every row click, so each click
	/// sets moving again and replays Enter.
	/// </summary>
	public void Init(Player currentPlayer, int selectedaction) {
		zfMonoBehaviourSingleton<RoundScrollsManager>._.Hide(false);
		zfMonoBehaviourSingleton<CultsManager>._.Hide();
		zfMonoBehaviourSingleton<MiraclesManager>._.Hide();
		zfMonoBehaviourSingleton<CitiesManager>._.Hide();
		zfMonoBehaviourSingleton<RoundBonusManager>._.Hide();
		zfMonoBehaviourSingleton<ScoresManager>._.Hide();
		zfMonoBehaviourSingleton<PowerActionsManager>._.Hide();
		Camera.main.GetComponent<BitBenderGames.MobileTouchCamera>().enabled = false;
		mana1Text.text = currentPlayer.Ressources[(int)RessourceType.ManaBlack].ToString();
		mana2Text.text = currentPlayer.Ressources[(int)RessourceType.ManaBlue].ToString();
		mana3Text.text = currentPlayer.Ressources[(int)RessourceType.ManaRed].ToString();
		priestText.text = currentPlayer.Ressources[(int)RessourceType.Priest].ToString();
		workerText.text = currentPlayer.Ressources[(int)RessourceType.Worker].ToString();
		coinText.text = currentPlayer.Ressources[(int)RessourceType.Coin].ToString();
		moving = true;
		shown = true;
		Game currentGame = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
		// A preselected action the player cannot afford is dropped: any payment entry larger than
		// the amount held turns the selection into -1, so no row is highlighted and confirm is
		// disabled. For example, a payment of 3 coins with 2 held gives -1.
		if (selectedaction != -1) {
			bool canPay = true;
			foreach (KeyValuePair<RessourceType, int> keyValuePair in currentGame.ExchangeActions[selectedaction].PaymentDict) {
				if (currentPlayer.Ressources[(int)keyValuePair.Key] < keyValuePair.Value) {
					canPay = false;
				}
			}
			if (!canPay) {
				selectedaction = -1;
			}
		}
		// This only ever disables confirm; ClickAction enables it before calling Init.
		if (selectedaction == -1) {
			confirmButton.interactable = false;
		}
		for (int i = 0; i < this.exchangeActionDatas.Length; i++) {
			if (i < 6) {
				this.exchangeActionDatas[i].Init(currentGame.ExchangeActions[i], currentPlayer, this.ClickAction, i, selectedaction == i);
			} else if (currentPlayer.Faction == FactionType.Alchemists) {
				this.exchangeActionDatas[i].gameObject.SetActive(true);
				this.exchangeActionDatas[i].Init(currentGame.ExchangeActions[i], currentPlayer, this.ClickAction, i, selectedaction == i);
			} else {
				this.exchangeActionDatas[i].gameObject.SetActive(false);
			}
		}
		alchemistHolder.SetActive(currentPlayer.Faction == FactionType.Alchemists);
		mermaidHolder.SetActive(currentPlayer.Faction == FactionType.Mermaids);
		if (currentPlayer.Faction == FactionType.Mermaids) {
			// The Mermaid button is usable only when MermaidCityConnectionPrecondition holds for
			// the current game and player; otherwise the blocker is shown over it.
			bool precondition = PreconditionController.EvaluatePrecondition(new MermaidCityConnectionPrecondition(), currentGame, currentPlayer, true);
			mermaidButton.interactable = precondition;
			this.mermaidBlocker.gameObject.SetActive(!precondition);
		}
		GetComponent<zfUGUITweener>().StartTransition("Enter", delegate {
			moving = false;
		});
	}

	/// <summary>
	/// Callback handed to each row. Confirm is enabled only if the current player holds enough of
	/// every resource the action asks for, no mini turn is running, the current player is local and
	/// no yes/no panel is active. The description comes from the localization key "Exchange" plus
	/// the index, for example Exchange2.
	/// </summary>
	private void ClickAction(int index) {
		GameData<Game, Player, Statistics> currentGameData = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData();
		selectedAction = index;
		descriptionText.text = ScriptLocalization.Get("Exchange" + selectedAction);
		var canDo = true;
		foreach (KeyValuePair<RessourceType, int> keyValuePair in currentGameData.Data.ExchangeActions[index].PaymentDict) {
			if (currentGameData.Data.Players[currentGameData.Data.CurrentPlayer].Ressources[(int)keyValuePair.Key] < keyValuePair.Value) {
				canDo = false;
			}
		}
		if (canDo) {
			canDo = !zfMonoBehaviourSingleton<MainGameScreenManager>._.MiniTurn;
		}
		confirmButton.interactable = currentGameData.LocalPlayers.Contains(currentGameData.Data.CurrentPlayer) && canDo && !zfMonoBehaviourSingleton<YesNoActionPanelManager>._.Active;
		// Redraws the panel with the new selection; Init can still disable confirm if the action
		// is unaffordable.
		this.Init(currentGameData.Data.Players[currentGameData.Data.CurrentPlayer], selectedAction);
	}

	/// <summary>
	/// Toggle bound to the panel's button. It is ignored while messages are queued, while a
	/// transition plays, or during the tutorial at any step other than 310 and 314. Opening the
	/// panel at step 310 advances the tutorial.
	/// </summary>
	public void ExchangesClicked() {
		if (!zfMonoBehaviourSingleton<MessageManager>._.AreQueuesEmpty()) {
			return;
		}
		if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial && zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != 310 && zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != 314) {
			return;
		}
		if (moving) {
			return;
		}
		if (!shown) {
			Game game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
			this.Init(game.Players[game.CurrentPlayer], -1);
		} else {
			this.Hide();
		}
		if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial && zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep == 310) {
			MainGameScreenManager._.AdvanceTutorial();
		}
	}

	/// <summary>
	/// During the tutorial, closing is allowed only at step 314 and advances the tutorial. Closing
	/// also re-enables the camera touch control that Init turned off.
	/// </summary>
	public void Hide() {
		if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial && zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != 314) {
			return;
		}
		if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial) {
			MainGameScreenManager._.AdvanceTutorial();
		}
		shown = false;
		this.moving = true;
		Camera.main.GetComponent<BitBenderGames.MobileTouchCamera>().enabled = true;
		this.GetComponent<zfUGUITweener>().StartTransition("Exit", delegate {
			moving = false;
		});
	}

	/// <summary>
	/// In the tutorial, only step 313 with action 2 selected is accepted. The button is disabled at
	/// once. After six GUI movement durations, the panel re-selects the same action if it is still
	/// shown, so confirm reflects the new resources. Map shortcuts are reset when the captured game
	/// has no action left to complete.
	/// </summary>
	public void ConfirmClicked() {
		if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial && (zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != 313 || selectedAction != 2)) {
			return;
		}
		Game game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
		Player player = game.Players[game.CurrentPlayer];
		zfMonoBehaviourSingleton<MessageManager>._.RequestExchangeAction(player.Id, selectedAction, false);
		if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial) {
			MainGameScreenManager._.AdvanceTutorial();
		}
		confirmButton.interactable = false;
		Run.After(zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration * 6, delegate {
			if (shown) {
				this.ClickAction(selectedAction);
			}
			if (game.RoundDescription.ActionToComplete == null) {
				zfMonoBehaviourSingleton<MapGOManager>._.SetAllShortcuts(player, game);
			}
		});
	}

	/// <summary>
	/// Maps a resource to the Text that shows its count; any other type falls back to the coin
	/// text.
	/// </summary>
	public Transform GetRessourceTransform(RessourceType ressourceKey) {
		switch (ressourceKey) {
			case RessourceType.Coin:
				return coinText.transform;
			case RessourceType.Worker:
				return workerText.transform;
			case RessourceType.Priest:
				return priestText.transform;
			case RessourceType.ManaBlack:
				return mana1Text.transform;
			case RessourceType.ManaBlue:
				return mana2Text.transform;
			case RessourceType.ManaRed:
				return mana3Text.transform;
		}
		return coinText.transform;
	}

	/// <summary>
	/// Pulses the count text for each resource key: it scales to 1.5 over a sixth of the GUI
	/// movement duration, writes the player's current amount at the peak, then scales back over
	/// another sixth. The dictionary's values are not read, and keys other than the six shown are
	/// skipped. The promise resolves after a third of the duration, which is one full pulse; with a
	/// duration of 0.6, each half takes 0.1 and the promise resolves at 0.2.
	/// </summary>
	public Promise UpdateData(Dictionary<RessourceType, int> earnedRessources) {
		Deferred def = new Deferred();
		Game currentGame = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
		Player player = currentGame.Players[currentGame.CurrentPlayer];
		foreach (KeyValuePair<RessourceType, int> keyValuePair in earnedRessources) {
			switch (keyValuePair.Key) {
				case RessourceType.Coin:
					Go.to(coinText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(new Vector3(1.5f, 1.5f, 1.5f)).onComplete(tween => {
						coinText.text = player.Ressources[(int)RessourceType.Coin].ToString();
						Go.to(coinText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(Vector3.one));
					}));
					break;
				case RessourceType.Worker:
					Go.to(workerText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(new Vector3(1.5f, 1.5f, 1.5f)).onComplete(tween => {
						workerText.text = player.Ressources[(int)RessourceType.Worker].ToString();
						Go.to(workerText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(Vector3.one));
					}));
					break;
				case RessourceType.Priest:
					Go.to(priestText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(new Vector3(1.5f, 1.5f, 1.5f)).onComplete(tween => {
						priestText.text = player.Ressources[(int)RessourceType.Priest].ToString();
						Go.to(priestText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(Vector3.one));
					}));
					break;
				case RessourceType.ManaBlack:
					Go.to(mana1Text.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(new Vector3(1.5f, 1.5f, 1.5f)).onComplete(tween => {
						mana1Text.text = player.Ressources[(int)RessourceType.ManaBlack].ToString();
						Go.to(mana1Text.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(Vector3.one));
					}));
					break;
				case RessourceType.ManaBlue:
					Go.to(mana2Text.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(new Vector3(1.5f, 1.5f, 1.5f)).onComplete(tween => {
						mana2Text.text = player.Ressources[(int)RessourceType.ManaBlue].ToString();
						Go.to(mana2Text.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(Vector3.one));
					}));
					break;
				case RessourceType.ManaRed:
					Go.to(mana3Text.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(new Vector3(1.5f, 1.5f, 1.5f)).onComplete(tween => {
						mana3Text.text = player.Ressources[(int)RessourceType.ManaRed].ToString();
						Go.to(mana3Text.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6, new GoTweenConfig().scale(Vector3.one));
					}));
					break;
			}
		}
		Run.After(zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 3, () => def.Resolve());
		return def.Promise();
	}

	/// <summary>
	/// Closes the panel and requests the special action at the first additional action marked
	/// FactionAction; if there is none, no request is sent.
	/// </summary>
	public void MermaidClicked() {
		this.Hide();
		Player player = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.Players[zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.CurrentPlayer];
		for (int index = 0; index < player.AdditionalActions.Count; index++) {
			if (player.AdditionalActions[index].Marker == MarkerType.FactionAction) {
				zfMonoBehaviourSingleton<MessageManager>._.RequestSpecialAction(player.Id, index, false);
				return;
			}
		}
	}
}
