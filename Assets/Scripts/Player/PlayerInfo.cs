/*
 * Renders one player's HUD panel: resource and mana counts, projected round income, element
 * counts, bridges, terraform icons, score, faction animation, pass position, profile picture and
 * an AI/local/remote badge. SetData rebuilds everything from a Player and the current game data in
 * the game-holder singleton, and stores that player for later use. AddData and AddScore animate
 * changes on top of the label text and return promises that callers can chain on. Clicked and
 * OpenByKeyboard open the action or race screen for the stored player, gated by the message queues
 * and tutorial steps. ShowSource swaps the prefab under Source through Exit and Enter transitions.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using garvoVo.BaseLogic;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using UnityEngine;
using Promises;
using _GarvoVoLibs;
using UnityEngine.UI;
using GoEasing = Go.EaseType;

/// <summary>
/// Player info.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
	/// <summary>
	/// Coins text.
	/// </summary>
	[SerializeField]
	private Text CoinText = null;

	/// <summary>
	/// Coin income text.
	/// </summary>
	[SerializeField]
	private Text CoinIncomeText = null;

	/// <summary>
	/// Worker text.
	/// </summary>
	[SerializeField]
	private Text WorkerText = null;

	/// <summary>
	/// Worker income text.
	/// </summary>
	[SerializeField]
	private Text WorkerIncomeText = null;

	/// <summary>
	/// Priest text.
	/// </summary>
	[SerializeField]
	private Text PriesterText = null;

	/// <summary>
	/// Priest income text.
	/// </summary>
	[SerializeField]
	private Text PriestIncomeText = null;

	/// <summary>
	/// Priest remaining.
	/// </summary>
	[SerializeField]
	private Text PriestRemaining = null;

	/// <summary>
	/// Mana text.
	/// </summary>
	[SerializeField]
	private Text ManaText1 = null;

	/// <summary>
	/// Mana text2.
	/// </summary>
	[SerializeField]
	private Text ManaText2 = null;

	/// <summary>
	/// Mana text3.
	/// </summary>
	[SerializeField]
	private Text ManaText3 = null;

	/// <summary>
	/// Mana income text3.
	/// </summary>
	[SerializeField]
	private Text ManaIncomeText3 = null;

	/// <summary>
	/// Ships stat text.
	/// </summary>
	[SerializeField]
	private Text ShipsStatText = null;

	/// <summary>
	/// Score text.
	/// </summary>
	[SerializeField]
	private Text ScoreText = null;

	/// <summary>
	/// Fire text.
	/// </summary>
	[SerializeField]
	private Text FireText = null;

	/// <summary>
	/// Water text.
	/// </summary>
	[SerializeField]
	private Text WaterText = null;

	/// <summary>
	/// Earth text.
	/// </summary>
	[SerializeField]
	private Text EarthText = null;

	/// <summary>
	/// Air text.
	/// </summary>
	[SerializeField]
	private Text AirText = null;

	/// <summary>
	/// Active player.
	/// </summary>
	[SerializeField]
	private GameObject ActivePlayer = null;

	/// <summary>
	/// Faction image.
	/// </summary>
	[SerializeField]
	private Image FactionImage = null;

	/// <summary>
	/// Bridges.
	/// </summary>
	[SerializeField]
	private Image[] Bridges = null;

	/// <summary>
	/// Terraform.
	/// </summary>
	[SerializeField]
	private Image[] Terraform = null;

	/// <summary>
	/// Terraform_ priest.
	/// </summary>
	[SerializeField]
	private Image Terraform_Priest = null;

	/// <summary>
	/// Terraform_ acoltes.
	/// </summary>
	[SerializeField]
	private Image Terraform_Acoltes = null;

	/// <summary>
	/// The terraform_ riverwalkers.
	/// </summary>
	[SerializeField]
	private Image Terraform_Riverwalkers = null;

	/// <summary>
	/// The terraform_ dragonlords.
	/// </summary>
	[SerializeField]
	private Image Terraform_Dragonlords = null;

	/// <summary>
	/// Faction color.
	/// </summary>
	[SerializeField]
	private Color[] FactionColor = null;

	/// <summary>
	/// Passed.
	/// </summary>
	[SerializeField]
	private GameObject Passed = null;

	/// <summary>
	/// Turned off at the start of every SetData and turned on again only when an AI player is the
	/// game's current player.
	/// </summary>
	[SerializeField]
	private GameObject AI_thinkging = null;

	/// <summary>
	/// Passed text.
	/// </summary>
	[SerializeField]
	private Text Passed_Text = null;

	/// <summary>
	/// Background.
	/// </summary>
	[SerializeField]
	private Image Background = null;

	/// <summary>
	/// The player.
	/// </summary>
	public Player player = null;

	/// <summary>
	/// Source value.
	/// </summary>
	public zfUGUITweener Source = null;

	/// <summary>
	/// Current source.
	/// </summary>
	public IncomeSource CurrentSource = IncomeSource.None;
	/// <summary>
	/// Profile image.
	/// </summary>
	public RawImage ProfileImage = null;

	/// <summary>
	/// After SetData exactly one of these three badges is active: AI is checked first, then local,
	/// and anything else counts as remote.
	/// </summary>
	public GameObject AIPlayer = null;
	public GameObject LocalPlayer = null;
	public GameObject RemotePlayer = null;

	/// <summary>
	/// The current type of the faction.
	/// </summary>
	private FactionType currentFactionType = FactionType.Unknown;

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="player">Player.</param>
	/// <param name="current">If set to <c>true</c> current.</param>
	/// <param name="skipscore">If set to <c>true</c> skipscore.</param>
	public void SetData(Player player, bool current, bool skipscore)
	{
		// Each label shows the raw Ressources entry at the enum's integer index, so Ressources
		// must be long enough for every RessourceType used here.
		CoinText.text = player.Ressources[(int)RessourceType.Coin].ToString();
		WorkerText.text = player.Ressources[(int)RessourceType.Worker].ToString();
		PriesterText.text = player.Ressources[(int)RessourceType.Priest].ToString();
		PriestRemaining.text = player.Ressources[(int)RessourceType.PriestsOwned].ToString();
		// The mana labels are mapped in reverse: ManaText1 shows black, ManaText2 blue and
		// ManaText3 red; GetRessourceTransform and AddData use the same mapping.
		ManaText3.text = player.Ressources[(int)RessourceType.ManaRed].ToString();
		ManaText2.text = player.Ressources[(int)RessourceType.ManaBlue].ToString();
		ManaText1.text = player.Ressources[(int)RessourceType.ManaBlack].ToString();
		// SetData requires the game holder to have current game data, and it reads that data again
		// further down for player roles.
		Game game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
		List<EarnRessourceAction> incomeActions = new List<EarnRessourceAction>();

		// Each building counter is used directly as an index into its income table, so a table
		// needs counter + 1 entries; for example HouseCounter 3 picks HouseIncomeActions[3].
		incomeActions.Add(player.HouseIncomeActions[player.Ressources[(int)RessourceType.HouseCounter]]);
		incomeActions.Add(player.TradeHouseIncomeActions[player.Ressources[(int)RessourceType.TradeHouseCounter]]);
		incomeActions.Add(player.TempleIncomeActions[player.Ressources[(int)RessourceType.TempleCounter]]);
		incomeActions.Add(player.CastleIncomeActions[player.Ressources[(int)RessourceType.CastleCounter]]);
		incomeActions.Add(player.SanctuaryIncomeActions[player.Ressources[(int)RessourceType.SanctuaryCounter]]);
		incomeActions.AddRange(player.AdditionalIncomeActions);
		// Round-scroll income counts only when the player holds a scroll and has either passed or
		// the game is at RoundIndex -1.
		if (player.CurrentRoundScrollIndex > -1 && ((player.HasPassed || game.RoundIndex == -1)))
		{
			incomeActions.AddRange(game.RoundScrolls[player.CurrentRoundScrollIndex].IncomeActions);
		}
		// All collected actions are merged into one EarnRessourceAction tagged as round income,
		// and the labels below read its RessourceDict.
		EarnRessourceAction earnAction = ActionController.MergeIncomeActions(game, player, incomeActions, IncomeSource.Round);
		// Round income is added only for round indices 0 to 4; at -1 or from 5 on the merged
		// action is used unchanged.
		if (game.RoundIndex >= 0 && game.RoundIndex < 5) {
			ActionController.AddRoundIncomeToIncome (game, player, earnAction);
		}

		// An income label shows "0" when the resource is missing from the merged income or
		// RoundIndex is 5 or more, even if the dictionary holds a value.
		if (earnAction.RessourceDict.ContainsKey(RessourceType.ManaBlack) && game.RoundIndex < 5)
			ManaIncomeText3.text = earnAction.RessourceDict[RessourceType.ManaBlack].ToString();
		else
			ManaIncomeText3.text = "0";

		if (earnAction.RessourceDict.ContainsKey(RessourceType.Priest) && game.RoundIndex < 5)
			PriestIncomeText.text = earnAction.RessourceDict[RessourceType.Priest].ToString();
		else
			PriestIncomeText.text = "0";

		if (earnAction.RessourceDict.ContainsKey(RessourceType.Worker) && game.RoundIndex < 5)
			WorkerIncomeText.text = earnAction.RessourceDict[RessourceType.Worker].ToString();
		else
			WorkerIncomeText.text = "0";

		if (earnAction.RessourceDict.ContainsKey(RessourceType.Coin) && game.RoundIndex < 5)
			CoinIncomeText.text = earnAction.RessourceDict[RessourceType.Coin].ToString();
		else
			CoinIncomeText.text = "0";

		// Any scroll with BoatBonus above zero appends a fixed "+1" whatever the bonus size; for
		// example CurrentBoat 2 shows "2+1".
		string shipsText = player.CurrentBoat.ToString();
		if(player.CurrentRoundScrollIndex != -1 && game.RoundScrolls[player.CurrentRoundScrollIndex].BoatBonus > 0)
		{
			shipsText += "+1";
		}
		ShipsStatText.text = shipsText;
		FireText.text = player.Ressources[(int)RessourceType.Fire].ToString();
		EarthText.text = player.Ressources[(int)RessourceType.Earth].ToString();
		WaterText.text = player.Ressources[(int)RessourceType.Water].ToString();
		AirText.text = player.Ressources[(int)RessourceType.Air].ToString();

		// Exactly three bridge icons are used, so Bridges needs at least three entries;
		// BuiltBridges 2 colours icons 0 and 1 green and icon 2 gray.
		for (int i = 0; i < 3; i++)
		{
			if (player.Ressources[(int)RessourceType.BuiltBridges] > i)
				Bridges[i].color = new Color(43f/255f, 216f/255f, 36f/255f);
			else
				Bridges[i].color = Color.gray;
		}

		// Fakirs get only the priest icon, while Acolytes, Dragonlords and Riverwalkers get only
		// their own icon. Every other faction shows the first ShovelWorkerCost of the three shovel
		// icons, so cost 2 shows icons 0 and 1.
		if (player.Faction == FactionType.Fakirs)
		{
			for (int i = 0; i < 3; i++)
			{
				Terraform[i].gameObject.SetActive(false);
			}
			Terraform_Priest.gameObject.SetActive(true);
			Terraform_Acoltes.gameObject.SetActive(false);
			Terraform_Dragonlords.gameObject.SetActive(false);
			Terraform_Riverwalkers.gameObject.SetActive(false);
		}
		else if ((player.Faction == FactionType.Acolytes) || (player.Faction == FactionType.Dragonlords) || (player.Faction == FactionType.Riverwalkers))
		{
			for (int i = 0; i < 3; i++)
			{
				Terraform[i].gameObject.SetActive(false);
			}
			Terraform_Priest.gameObject.SetActive(false);
			Terraform_Acoltes.gameObject.SetActive(player.Faction == FactionType.Acolytes);
			Terraform_Dragonlords.gameObject.SetActive(player.Faction == FactionType.Dragonlords);
			Terraform_Riverwalkers.gameObject.SetActive(player.Faction == FactionType.Riverwalkers);
		}
		else
		{
			Terraform_Priest.gameObject.SetActive(false);
			Terraform_Acoltes.gameObject.SetActive(false);
			Terraform_Dragonlords.gameObject.SetActive(false);
			Terraform_Riverwalkers.gameObject.SetActive(false);
			for (int i = 0; i < 3; i++)
			{
				Terraform[i].gameObject.SetActive(player.ShovelWorkerCost > i);
			}
		}

		// With skipscore the score label keeps its current text; otherwise it is written with
		// invariant-culture formatting.
		if (!skipscore)
			ScoreText.text = player.Score.ToString(CultureInfo.InvariantCulture);

		ActivePlayer.SetActive(current);

		// The faction animation is rebuilt only when the faction changes, so repeated SetData
		// calls don't respawn it. Old children go back through TrashMan, and the Animator runs
		// only when the quality setting is on.
		if (player.Faction != currentFactionType)
		{
			currentFactionType = player.Faction;
			foreach (Transform transform in FactionImage.transform)
			{
				TrashMan.despawn(transform.gameObject);
			}
			GameObject faction = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.GetFactionAnimationPrefab(player.Faction));
			faction.GetComponent<Animator>().enabled = zfMonoBehaviourSingleton<QualityManager>.Instance.QualitySetting;
			// Parenting happens before the local position, scale, anchored position and size are
			// zeroed, so those values are relative to FactionImage and the spawned prefab fills
			// its anchors.
			faction.transform.SetParent(FactionImage.transform);
			faction.transform.localPosition = new Vector3();
			faction.transform.localScale = Vector3.one;
			faction.GetComponent<RectTransform>().anchoredPosition = new Vector2();
			faction.GetComponent<RectTransform>().sizeDelta = new Vector2();
		}
		// Stored here for Clicked, OpenByKeyboard and the blue/red branch of AddData; those paths
		// need SetData to have run at least once.
		this.player = player;

		// PassOrder lists players in the order they passed, so the badge shows a 1-based position;
		// a player at index 0 shows "1".
		if (game.PassOrder.Contains(player.Id))
		{
			Passed.SetActive(true);
			Passed_Text.text = (game.PassOrder.IndexOf(player.Id) + 1).ToString();
		}
		else
		{
			Passed.SetActive(false);
		}

		// The picture arrives asynchronously, so the texture may be set after SetData has already
		// returned.
		zfMonoBehaviourSingleton<ProfilePicsRepo>._.GetProfilePic(player.ImageUrl).Done(
			(tuple) => {
				ProfileImage.texture = tuple.Item2;
			});

		// Role order matters: a player id found in AiPlayers is treated as AI even if it also
		// appears in LocalPlayers. AI players reuse the remote background sprite.
		GameData<Game, Player, Statistics> currentgameData = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData();
		AI_thinkging.SetActive (false);
		if (currentgameData.AiPlayers.Contains(player.Id))
		{
			AIPlayer.SetActive(true);
			LocalPlayer.SetActive(false);
			RemotePlayer.SetActive(false);
			if(currentgameData.Data.CurrentPlayer == player.Id)
			{
				AI_thinkging.SetActive(true);
			}
			this.Background.sprite = zfMonoBehaviourSingleton<PrefabHolder>._.Background_Remote;
		}
		else if (currentgameData.LocalPlayers.Contains(player.Id))
		{
			AIPlayer.SetActive(false);
			LocalPlayer.SetActive(true);
			RemotePlayer.SetActive(false);
			this.Background.sprite = zfMonoBehaviourSingleton<PrefabHolder>._.Background_Local;
		}
		else
		{
			AIPlayer.SetActive(false);
			LocalPlayer.SetActive(false);
			RemotePlayer.SetActive(true);
			this.Background.sprite = zfMonoBehaviourSingleton<PrefabHolder>._.Background_Remote;
		}

	}

	/// <summary>
	/// Opens the by keyboard.
	/// </summary>
	public void OpenByKeyboard()
	{
		// Does nothing while messages are queued. In the tutorial it acts only at the
		// OtherPlayerClick step, which it advances before opening the race view for the stored
		// player.
		if (!zfMonoBehaviourSingleton<MessageManager>._.AreQueuesEmpty())
			return;
		if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial && zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != (int)TutorialStep.OtherPlayerClick)
			return;
		if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial)
		{
			zfMonoBehaviourSingleton<MainGameScreenManager>._.AdvanceTutorial();
		}
		zfMonoBehaviourSingleton<RaceViewManager>._.Init(this.player, false, true);
		zfMonoBehaviourSingleton<zfTransitionQueueManager>._.Play("EnterPlayerScreenRaceView1");
	}

	/// <summary>
	/// Clicked.
	/// </summary>
	public void Clicked()
	{
		// The action screen opens only when this player is both current and local, the end-turn
		// button isn't interactable and no action is pending. Every other click, including one on
		// your own panel while end turn is available, opens the race view.
		if (!zfMonoBehaviourSingleton<MessageManager>._.AreQueuesEmpty()) 
			return;
		GameData<Game, Player, Statistics> currentGame = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData();
		if (currentGame.Data.CurrentPlayer == player.Id && currentGame.LocalPlayers.Contains(player.Id) && !zfMonoBehaviourSingleton<LeftSideConsoleManager>._.EndTurnButton.interactable && currentGame.Data.RoundDescription.ActionToComplete == null)
		{
			// In the tutorial, a click on your own panel is accepted only at the five listed
			// own-player steps; at any other step it is ignored.
			if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial && 
				zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != (int)TutorialStep.OwnPlayerClick &&
				zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != (int)TutorialStep.OwnPlayerClickUpgradeShip &&
                zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != (int)TutorialStep.OwnPlayerClickEndTurn && 
				zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != (int)TutorialStep.OwnPlayerClickPlacePriest &&
                zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != (int)TutorialStep.OwnPlayerClickForUpgradeSanctuary) 
				return;
			
			// The TutorialStep checks below each read the step again, so they see the new step if
			// it was advanced just before. The overlay is hidden at every accepted step, but only
			// two of the steps advance directly; the others start a guiding animation.
			if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial)
			{
				zfMonoBehaviourSingleton<TutorialScreenManager>._.Hide();
				if (zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep == (int)TutorialStep.OwnPlayerClick ||
                    zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep == (int)TutorialStep.OwnPlayerClickForUpgradeSanctuary)
				{
					zfMonoBehaviourSingleton<MainGameScreenManager>._.AdvanceTutorial();
				}
				if (zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep == (int)TutorialStep.OwnPlayerClickUpgradeShip)
				{
					zfMonoBehaviourSingleton<TutorialScreenManager>._.StartUpgradeBoatActionAnimation();
				}
				if (zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep == (int)TutorialStep.OwnPlayerClickEndTurn)
				{
					zfMonoBehaviourSingleton<TutorialScreenManager>._.StartEndTurnActionAnimation();
				}
				if (zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep == (int)TutorialStep.OwnPlayerClickPlacePriest)
				{
					zfMonoBehaviourSingleton<TutorialScreenManager>._.StartPlacePriestAnimation();
				}
			}

			zfMonoBehaviourSingleton<ActionViewManager>._.Init(this.player);
			zfMonoBehaviourSingleton<zfTransitionQueueManager>._.Play("EnterPlayerScreenAction");
		}
		else
		{
			// The race view path follows the same tutorial rule as OpenByKeyboard: only the
			// OtherPlayerClick step passes, and it is advanced.
			if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial && zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != (int)TutorialStep.OtherPlayerClick) 
				return;
			if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial)
			{
				zfMonoBehaviourSingleton<MainGameScreenManager>._.AdvanceTutorial();
			}
			zfMonoBehaviourSingleton<RaceViewManager>._.Init(this.player, false, true);
			zfMonoBehaviourSingleton<zfTransitionQueueManager>._.Play("EnterPlayerScreenRaceView1");
		}			
	}

	/// <summary>
	/// Gets the ressource transform.
	/// </summary>
	/// <returns>The ressource transform.</returns>
	/// <param name="ressourceKey">Ressource key.</param>
	public Transform GetRessourceTransform(RessourceType ressourceKey)
	{
		// Gives other code a label position for a resource, with the same reversed mana mapping as
		// SetData. Any other type, such as elements or counters, falls back to the faction image.
		switch (ressourceKey)
		{
			case RessourceType.Coin:
				return CoinText.transform;
			case RessourceType.Worker:
				return WorkerText.transform;
			case RessourceType.Priest:
				return PriesterText.transform;
			case RessourceType.ManaBlack:
				return ManaText1.transform;
			case RessourceType.ManaBlue:
				return ManaText2.transform;
			case RessourceType.ManaRed:
				return ManaText3.transform;
			default:
				return FactionImage.transform;
		}
	}

	/// <summary>
	/// Gets the screore transform.
	/// </summary>
	/// <returns>The screore transform.</returns>
	public Transform GetScroreTransform()
	{
		return ScoreText.transform;
	}

	/// <summary>
	/// Adds the data.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="earnedRessources">Earned ressources.</param>
	/// <param name="inverted">If set to <c>true</c> inverted.</param>
	public Promise AddData(Dictionary<RessourceType, int> earnedRessources, bool inverted)
	{
		// Each entry plays a scale-up tween for a sixth of GUIMovementDuration, changes the label
		// when it finishes, then scales back for another sixth. The promise resolves on a timer
		// after a third of the duration and doesn't wait for the tweens to finish.
		var def = new Deferred();
		foreach (KeyValuePair<RessourceType, int> keyValue in earnedRessources)
		{
			// Declared inside the loop, so each tween callback keeps its own value. inverted flips
			// the sign of every entry, so a gain of 3 shows as a loss of 3.
			int value = keyValue.Value;
			if (inverted)
			{
				value *= -1;
			}

			switch (keyValue.Key)
			{
				case RessourceType.Coin:
				{
					// The label is parsed and added to when the first tween completes, not when
					// AddData is called, so overlapping calls build on whatever text is shown; "5"
					// plus 3 becomes "8". The text must hold a plain integer or Convert.ToInt32
					// throws.
					Go.to(CoinText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(new Vector3(1.5f,1.5f,1.5f)).onComplete(t => { CoinText.text = (Convert.ToInt32(CoinText.text) + value).ToString(); 
						
					Go.to(CoinText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(Vector3.one)); }));
					break;
				}
				case RessourceType.Worker:
				{
					Go.to(WorkerText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(new Vector3(1.5f,1.5f,1.5f)).onComplete(t => { WorkerText.text = (Convert.ToInt32(WorkerText.text) + value).ToString(); 
						Go.to(WorkerText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(Vector3.one)); }));
					break;
				}
				case RessourceType.Priest:
				{
					Go.to(PriesterText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(new Vector3(1.5f,1.5f,1.5f)).onComplete(t => { PriesterText.text = (Convert.ToInt32(PriesterText.text) + value).ToString(); 

						Go.to(PriesterText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(Vector3.one)); }));
					break;
				}
				case RessourceType.ManaBlack:
				{
					// Mana moves between the three pools as shown, not as stored in the model:
					// value shifts from pool 1 to pool 2, and any amount beyond pool 1 then shifts
					// from pool 2 to pool 3, capped by pool 2.
					int manapool1 = Convert.ToInt32(ManaText1.text);
					int manapool2 = Convert.ToInt32(ManaText2.text);
					int manapool3 = Convert.ToInt32(ManaText3.text);

					// With pools 2,3,1 and value 1 the result is 1,4,1. A negative value also
					// takes this branch and moves mana back, so -2 gives 4,1,1.
					if (value <= manapool1)
					{
						manapool1 -= value;
						manapool2 += value;
					}
					else
					{
						// With pools 2,3,1 and value 4, pool 1 is emptied into pool 2 (5), leaving
						// 2 to move; that is capped at 5, so the result is 0,3,3. Anything over
						// pool 1 plus pool 2 is dropped.
						manapool2 += manapool1;
						value -= manapool1;
						manapool1 = 0;
						value = Math.Min(value, manapool2);
						if (value > 0)
						{
							manapool2 -= value;
							manapool3 += value;
						}
					}

					// The new pool values are computed right away, but each label is only written
					// when its tween completes.
					Go.to(ManaText1.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(new Vector3(1.5f,1.5f,1.5f)).onComplete(t => { 
						ManaText1.text = manapool1.ToString(); 
						Go.to(ManaText1.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(Vector3.one)); }));

					Go.to(ManaText2.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(new Vector3(1.5f,1.5f,1.5f)).onComplete(t => { 
						ManaText2.text = manapool2.ToString(); 
						Go.to(ManaText2.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(Vector3.one)); }));

					Go.to(ManaText3.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(new Vector3(1.5f,1.5f,1.5f)).onComplete(t => { 
						ManaText3.text = manapool3.ToString(); 
						Go.to(ManaText3.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(Vector3.one)); }));
					break;
				}
				// For blue or red the amount is ignored; after the tweens all three labels are
				// reloaded from the stored player's Ressources, so the model must already hold the
				// new values.
				case RessourceType.ManaBlue:
				case RessourceType.ManaRed:
				{
					Go.to(ManaText1.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(new Vector3(1.5f,1.5f,1.5f)).onComplete(t => 
						{ 
							ManaText1.text = player.Ressources[(int)RessourceType.ManaBlack].ToString(); 
							Go.to(ManaText1.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(Vector3.one));
						}));

					Go.to(ManaText2.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(new Vector3(1.5f,1.5f,1.5f)).onComplete(t => { 
						ManaText2.text = player.Ressources[(int)RessourceType.ManaBlue].ToString(); 
						Go.to(ManaText2.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(Vector3.one));
							}));

					Go.to(ManaText3.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(new Vector3(1.5f,1.5f,1.5f)).onComplete(t => { 
						ManaText3.text = player.Ressources[(int)RessourceType.ManaRed].ToString(); 
						Go.to(ManaText3.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(Vector3.one));
							}));
					break;
				}
			}
		}

		// Keys with no matching case, and an empty dictionary, still wait the full third of the
		// duration before the promise resolves.
		Run.After(zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 3f, () => def.Resolve());
		return def.Promise();
	}

	/// <summary>
	/// Adds the score.
	/// </summary>
	/// <returns>The score.</returns>
	/// <param name="amount">Amount.</param>
	/// <param name="inverted">If set to <c>true</c> inverted.</param>
	public Promise AddScore(int amount, bool inverted)
	{
		// Works like one AddData entry, but the promise resolves only when the scale-back tween
		// finishes. For example, "12" with amount 5 and inverted true shows "7".
		var def = new Deferred();
		if (inverted)
		{
			amount *= -1;
		}

		Go.to(ScoreText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(new Vector3(1.5f,1.5f,1.5f)).onComplete(t => { ScoreText.text = (Convert.ToInt32(ScoreText.text) + amount).ToString(); 
			
			Go.to(ScoreText.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 6f, new GoTweenConfig().scale(Vector3.one).onComplete((tween2) => { def.Resolve(); })); }));
		return def.Promise();
	}

	/// <summary>
	/// Shows the source.
	/// </summary>
	/// <param name="source">Source.</param>
	public void ShowSource(IncomeSource source, Guid playerid)
	{
		// Nothing happens when the source is already shown. CurrentSource is updated at once,
		// before the Exit transition ends, so a second call with the same source during Exit is
		// ignored.
		if (CurrentSource != source)
		{
			CurrentSource = source;
			Source.StartTransition("Exit", () =>
				{
					// Only the first child is despawned, matching the single object this method
					// places under Source.
					if (Source.transform.childCount > 0)
					{
						TrashMan.despawn(Source.transform.GetChild(0).gameObject);
					}

					GameObject sourceObject = null;
					Game game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
					// The player is looked up again by id in the current game data when Exit
					// completes, not taken from the stored field.
					Player player = game.Players[playerid];

					switch (source)
					{
						case IncomeSource.Exchange_1:
						case IncomeSource.Exchange_2:
						case IncomeSource.Exchange_3:
						case IncomeSource.Exchange_4:
						case IncomeSource.Exchange_5:
						case IncomeSource.Exchange_6:
						case IncomeSource.Exchange_7:
						case IncomeSource.Exchange_8:
							// The index is the enum distance from the first member, so the
							// Exchange values must be consecutive; Exchange_3 gives index 2.
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.GetExchange(source - IncomeSource.Exchange_1));
							break;
						case IncomeSource.Feat_1:
						case IncomeSource.Feat_2:
						case IncomeSource.Feat_3:
						case IncomeSource.Feat_4:
						case IncomeSource.Feat_5:
						case IncomeSource.Feat_6:
						case IncomeSource.Feat_7:
						case IncomeSource.Feat_8:
						case IncomeSource.Feat_9:
						case IncomeSource.Feat_10:
						case IncomeSource.Feat_11:
						case IncomeSource.Feat_12:
							// Feat sources map by the same offset onto GetMiracle, so Feat_1 gives
							// index 0 and Feat_12 gives index 11.
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.GetMiracle(source - IncomeSource.Feat_1));
							break;
						case IncomeSource.Miracle_Coins_1:
						case IncomeSource.Miracle_Coins_2:
						case IncomeSource.Miracle_Coins_3:
						case IncomeSource.Miracle_Coins_4:
						case IncomeSource.Miracle_Coins_5:
						case IncomeSource.Miracle_Coins_6:
							// Miracle coin sources spawn nothing, so Source stays in its exited
							// state with no object.
							break;
						case IncomeSource.Terraform:
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.TerraformAction);
							break;
						case IncomeSource.HouseLevel:
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.HouseAction);
							break;
						case IncomeSource.TradeHouseLevel:
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.TradehouseAction);
							break;
						case IncomeSource.CastleLevel:
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.CastleAction);
							break;
						case IncomeSource.TempleLevel:
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.TempleAction);
							break;
						case IncomeSource.SanctuaryLevel:
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.SanctuaryAction);
							break;
						case IncomeSource.ShovelLevel:
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.UpgradeShovelAction);
							break;
						case IncomeSource.BoatLevel:
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.UpgradeShipAction);
							break;
						case IncomeSource.WorkerPriest:
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.PlacePriest);
							break;
						case IncomeSource.PowerAction1:
						case IncomeSource.RoundPower_Water:
						case IncomeSource.RoundPower_Earth:
						case IncomeSource.RoundPower_Air:
							// The offset is taken from PowerAction1, so the three round-power
							// sources only map correctly if they directly follow PowerAction1 in
							// the enum.
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.GetPowerAction(source - IncomeSource.PowerAction1));
						    break;
					    case IncomeSource.GroundGain:
					        sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.GetFeatPrefab(player.Faction));
					        break;
						case IncomeSource.RoundScroll:
							// Needs a valid CurrentRoundScrollIndex. The scroll is forced to 82 by
							// 240 and its coin image is hidden.
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.GetRoundScroll(game.RoundScrolls[player.CurrentRoundScrollIndex].Type));
							RectTransform trans = sourceObject.GetComponent<RectTransform>();
							trans.sizeDelta = new Vector2(82f, 240f);
							sourceObject.GetComponent<RoundScrollGO>().CoinImage.gameObject.SetActive(false);
							break;
						
						case IncomeSource.Pass:
							sourceObject = TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>._.PassAction);
							break;
						case IncomeSource.None:
							// None only logs a warning. It and any source without a case leave
							// sourceObject null.
							Db.LogWarning("Received Incomesource None");
							break;
					}

					// Enter plays only when an object was spawned; without one the panel stays
					// hidden until a later, different source arrives.
					if (sourceObject != null)
					{
						sourceObject.transform.SetParent(Source.transform);
						sourceObject.transform.localPosition = new Vector3();
						sourceObject.transform.localScale = Vector3.one;
						// The object is parented and reset before Enter starts, so the transition
						// shows it at the panel's origin and natural scale.
						Source.StartTransition("Enter", null);
					}
				}); 
		}
	}
}
