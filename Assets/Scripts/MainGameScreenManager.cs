/*
 * Runs the in-game screen for the game currently held by GameHolder. It builds the map and HUD
 * when a game opens, toggles the menu and chat panels, and forwards turn, surrender and navigation
 * requests to MessageManager. It also walks a scripted tutorial one step per call and saves,
 * restores and deletes local games. LastStadium is the shared snapshot: it is written by
 * SaveLocalGame, put back by RevertToLastStadium, set by DisplayEndGame and cleared by
 * ExitGameClicked. InTutorial and Reloading block saving and change how surrender and turn ending
 * behave. TutorialStep is advanced by AdvanceTutorial and checked by EndTurn.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Slc.Ddw.Framework.IO;
using BitBenderGames;
using I2.Loc;
using garvoVo.Logic.RENRATRO.Model.Map;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.RENRATRO;
using System;
using System.IO;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.BaseLogic.Profile;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;

using garvoVo.Logic.RENRATRO.Model;
using Promises;
using garvoVo.Logic.RENRATRO.AI;
using Assets.Scripts.AIBehaveRuntime;
using Assets.Scripts.Shared;
using Assets._GarvoVoLibs.Net;
using _GarvoVoLibs;
using Guid = System.Guid;

/// <summary>
/// Single scene instance, reached through the zfMonoBehaviourSingleton base via Instance or _, as
/// the code itself does in DisplayEndGame and the end button handler.
/// </summary>
public class MainGameScreenManager : zfMonoBehaviourSingleton<MainGameScreenManager>
{

	public GameObject AdditionalCanvas;
	/// <summary>
	/// When true, SaveLocalGame writes nothing and SurrenderClicked goes straight back to the main
	/// menu without asking.
	/// </summary>
	public bool Reloading = false;
	/// <summary>
	/// Set from the Tutorial argument of InitGameScreen. While true, local saves and
	/// RevertToLastStadium are skipped, and EndTurn may advance the tutorial.
	/// </summary>
	public bool InTutorial = false;

	public bool SkipAnimations = false;


	public bool MiniTurn { get; set; }
	public zfUGUITweener MenuTweener;
	public zfUGUITweener ChatTweener;

	/// <summary>
	/// Local record of whether the in-game menu is open. MenuClicked flips it, and UpdateHUDInfos
	/// sets it back to false on every HUD refresh.
	/// </summary>
	private bool menuShown = false;

	[HideInInspector]
	public bool chatShown = false;
	/// <summary>
	/// Snapshot of a game. SaveLocalGame serialises this object, not the live game data, so a save
	/// only holds what was last assigned here.
	/// </summary>
	public garvoVo.Logic.RENRATRO.Model.Game LastStadium;
	/// <summary>
	/// Index of the next tutorial screen. The steps form blocks 0–17, 100–139, 200–223, 300–322 and
	/// 400–410, and each block ends in a case that prompts for the next block or leaves.
	/// </summary>
	public int TutorialStep = 0;

	/// <summary>
	/// Id of the map field a tutorial step points at, found from fixed grid coordinates. Step 114
	/// resets it to -1.
	/// </summary>
	public int TutorialAcceptedId;

	public GameObject ChatButton;
	public GameObject OnlinePowerButton;


	public GameObject EndGameControls;
	public GameObject RateMeButton;

	public Toggle SaveReplayToggle;

	public Button endButton;

	/// <summary>
	/// Hides the screen object as soon as the scene starts, so something else has to activate it
	/// before the game screen is visible.
	/// </summary>
	public void Start()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the current tutorial screen and moves on. Each case passes TutorialStep++ to Show, so
	/// Show receives the current value and the field then points at the next case. For example, at
	/// 4 Show gets 4 and TutorialStep becomes 5. The second argument of Show is the block's final
	/// step and the fifth is the block's first step. A value with no matching case does nothing and
	/// leaves TutorialStep unchanged.
	/// </summary>
	public void AdvanceTutorial()
	{
		TutorialScreenManager.Instance.DisableAnims();

		// Read once per call. This assumes a current game exists whose Data is set.
		Game game = GameHolder.Instance.GetCurrentGameData().Data;

		switch (TutorialStep)
		{

			#region first tut

			case 0:
				// Centres the map on the first field owned by the second player in seat order,
				// then turns off touch camera control so the player cannot pan away. This requires
				// at least two players, and the second player must own a field.
				MapGOManager._.GoToField(game.Players[game.PlayerGuidsSorted[1]].OwnedFields[0]);
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true);
				((MobileTouchCamera)Camera.main.GetComponent(typeof(MobileTouchCamera))).enabled = false;
				break;
			case 1:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true);
				break;
			case 2:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true);
				break;
			case 3:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true);
				break;
			case 4:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true, true, 0, "TopRight");
				break;
			case 5:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true, true, 0, "TopRight");
				break;
			case 6:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true);
				break;
			case 7:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, false, true, 0, "TopRight"); TutorialScreenManager.Instance.StartScoreScreenTabAnimation();
				break;
			case 8:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true, true, 0, "BottomRight");TutorialScreenManager.Instance.StartScoreScreenAreaAnimation();
				break;
			case 9:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true, true, 0, "BottomRight"); TutorialScreenManager.Instance.StartScoreScreenCultAnimation();
				break;
			case 10:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true, true, 0, "BottomRight");TutorialScreenManager.Instance.StartScoreScreenPlayerAnimation();
				break;
			case 11:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, false, true, 0, "BottomRight");
				TutorialScreenManager.Instance.StartScoreScreenTabAnimation();
				break;
			case 12:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true, true, 0, "TopRight");
				break;
			case 13:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true, true, 0, "Hidden");
				((MobileTouchCamera)Camera.main.GetComponent(typeof(MobileTouchCamera))).enabled = false;
				// Stays 0 if no field sits at (10,2). The loop has no break, so if several fields
				// matched, the last one would win.
				int terraformFieldId = 0;
				foreach (MapField f in game.Map.FieldsAsList)
					if (f.XCoordinate == 10 && f.YCoordinate == 2)
						terraformFieldId = f.Id;
				MapGOManager._.GoToField(terraformFieldId);
				MessageManager._.DisplayTerraformField(terraformFieldId, FieldColor.Fields);
				break;
			case 14:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true, true, 0, "TopRight");
				break;
			case 15:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true);
				break;
			case 16:
				TutorialScreenManager.Instance.Show(TutorialStep++, 17, true, true, 0, "TopRight");
				break;
			case 17:
				// Last step of the first block. The overlay is hidden and a yes/no prompt opens:
				// yes leaves the player screens and, once the loading transition ends, starts
				// tutorial 1; no stops the tutorial animations and returns to the main menu.
				TutorialScreenManager.Instance.Hide();

				YesNoActionPanelManager._.Init(ScriptLocalization.Get("ContinueTutorial"),
					() => {
						zfTransitionQueueManager._.Play("ExitAllPlayerScreens");
						zfTransitionQueueManager.Instance.Play("ToLoadingScreen", () => {MessageManager.Instance.DisplayStartTutorial(1); });
					}, () => { TutorialScreenManager._.DisableAnims(); ToMainMenuClicked();}, false, false, false, false);
				break;
			#endregion
			#region cult
			// Opens faction selection for the current player before the first screen of the 100
			// block is shown, so that screen has something to describe.
			case 100:
				MessageManager._.InteractionChooseFaction(game.CurrentPlayer);
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");
				break;
			case 101:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, false, 100, "BottomLeft");TutorialScreenManager._.StartFactionSelectionPlayersAnimation();
				break;
			case 102:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");TutorialScreenManager._.StartFactionSelectionFactionsAnimation();
				break;
			case 103:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, false, 100, "BottomLeft");TutorialScreenManager._.StartFactionSelectionWitchesAnimation();
				break;
			case 104:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, true, 100, "TopRight");TutorialScreenManager._.StartSwitchInfoScreenSideAnimation();
				break;
			case 105:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, true, 100, "TopRight");TutorialScreenManager._.StartInfoScreenInformationAnimation();
				break;
			case 106:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, false, 100, "Bottom");
				break;
			case 107:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, true, 100, "TopRight");TutorialScreenManager._.StartAcceptFactionAnimation();
				break;
			case 108:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");
				break;
			case 109:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, false, 100, "BottomLeft");
				break;
			case 110:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, true, 100, "TopRight");TutorialScreenManager._.StartLeftBarAnimation();
				break;
			case 111:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, false, 100, "Bottom");
				((MobileTouchCamera)Camera.main.GetComponent(typeof(MobileTouchCamera))).enabled = false;
				// The search stops at the first field at (5,5). If none exists, TutorialAcceptedId
				// keeps its previous value and the camera goes to that field instead.
				foreach (MapField f in game.Map.FieldsAsList)
					if (f.XCoordinate == 5 && f.YCoordinate == 5) {
						TutorialAcceptedId = f.Id;
						break;
					}
				MapGOManager._.GoToField(TutorialAcceptedId);
				((MobileTouchCamera)Camera.main.GetComponent(typeof(MobileTouchCamera))).enabled = false;
				break;
			case 112:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, true, 100, "TopRight");TutorialScreenManager._.StartAcceptActionAnimation();
				break;
			case 113:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, false, 100, "BottomLeft");
				break;
			case 114:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, true, 100, "TopRight");TutorialScreenManager._.StartEndTurnAnimation();
				// Clears the highlighted field so no later step relies on the earlier target.
				TutorialAcceptedId = -1;
				break;
			case 115:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, false, 100, "BottomLeft");LeftSideConsoleManager._.HideExit();
				((MobileTouchCamera)Camera.main.GetComponent(typeof(MobileTouchCamera))).enabled = false;
				// Same lookup pattern as step 111, here for the field at (10,4).
				foreach (MapField f in game.Map.FieldsAsList)
					if (f.XCoordinate == 10 && f.YCoordinate == 4){
						TutorialAcceptedId = f.Id;
						break;
					}
				MapGOManager._.GoToField(TutorialAcceptedId);
				((MobileTouchCamera)Camera.main.GetComponent(typeof(MobileTouchCamera))).enabled = false;
				break;
			case 116:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");
				// Acts for the player in second place of PlayerOrder: it completes a pending
				// integer choice with 0 and ends that player's turn, so the tutorial opponent
				// moves without input.
				MessageManager._.RequestCompleteChooseInteger(0, game.PlayerOrder[1]);
				MessageManager._.RequestEndTurn(game.PlayerOrder[1]);
				LeftSideConsoleManager._.HideExit();
				break;
			case 117:
				LeftSideConsoleManager._.HideExit();
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, false, 100, "BottomLeft");
				break;
			case 118:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, true, 100, "TopRight");
				break;
			case 119:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, false, 100, "BottomLeft");
				break;
			case 120:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");
				break;
			case 121:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, false, 100, "BottomLeft");TutorialScreenManager._.StartScoreTilesAnimation();
				break;
			case 122:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, false, 100, "BottomLeft");
				break;
			case 123:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");
				break;
			case 124:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, false, 100, "BottomLeft");
				break;
			case 125:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");
				break;
			case 126:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, false, 100, "BottomLeft");TutorialScreenManager._.StartOtherPlayerAnimation();
				break;
			case 127:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");
				break;
			case 128:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, false, 100, "TopLeft");
				break;
			case 129:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");
				break;
			case 130:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, true, 100, "TopRight");TutorialScreenManager._.StartInfoFactionImageAnimation();
				break;
			case 131:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");TutorialScreenManager._.StartPlayerInfosShortAnimation();
				break;
			case 132:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, true, 100, "TopRight");TutorialScreenManager._.StartOwnPlayerAnimation();
				break;
			case 133:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");
				break;
			case 134:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, true, 100, "BottomRight");TutorialScreenManager._.StartTerraformActionAnimation();
				break;
			case 135:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, false, 100, "BottomLeft");
				break;
			case 136:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, true, 100, "TopRight");

				// Finds the field at (6,4), then locks the camera before moving to it.
				foreach (MapField f in game.Map.FieldsAsList)
					if (f.XCoordinate == 6 && f.YCoordinate == 4){
						TutorialAcceptedId = f.Id;
						break;
					}
				((MobileTouchCamera)Camera.main.GetComponent(typeof(MobileTouchCamera))).enabled = false;
				MapGOManager._.GoToField(TutorialAcceptedId);
				break;
			case 137:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, false, false, 100, "BottomLeft");TutorialScreenManager._.StartTerraformFieldAnimation();
				break;
			case 138:
				TutorialScreenManager.Instance.Show(TutorialStep++, 139, true, true, 100, "TopRight");
				break;
			case 139:
				// End of the 100 block. The same continue prompt as step 17 is shown, but yes
				// starts tutorial 2.
				TutorialScreenManager.Instance.Hide();

				YesNoActionPanelManager._.Init(ScriptLocalization.Get("ContinueTutorial"),
					() => {
						zfTransitionQueueManager._.Play("ExitAllPlayerScreens");
						zfTransitionQueueManager.Instance.Play("ToLoadingScreen", 
							() => { MessageManager.Instance.DisplayStartTutorial(2); }
						); 
					},() => { TutorialScreenManager._.DisableAnims(); ToMainMenuClicked();}, false, false, false, false);
				break;
			#endregion
			// Start of the 200 block. Its structure matches the earlier blocks: Show with final
			// step 223 and first step 200.
			case 200:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, true, 200, "TopRight");
				break;
			case 201:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, false, 200, "BottomLeft");
				break;
			case 202:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, false, true, 200, "TopRight");
				TutorialScreenManager._.StartOwnPlayerAnimation();
				break;
			case 203:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, false, true, 200, "TopRight");
				((MobileTouchCamera)Camera.main.GetComponent(typeof(MobileTouchCamera))).enabled = false;
				// Points the camera at the field at (6,2). Touch control is switched off first so
				// the view stays on it.
				foreach (MapField f in game.Map.FieldsAsList)
					if (f.XCoordinate == 6 && f.YCoordinate == 2){
						TutorialAcceptedId = f.Id;
						break;
					}
				MapGOManager._.GoToField(TutorialAcceptedId);
				break;
			case 204:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, false, true, 200, "TopRight");
				break;
			case 205:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, false, 200, "BottomLeft");
				break;
			case 206:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, true, 200, "TopRight");
				break;
			case 207:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, true, 200, "TopRight");TutorialScreenManager._.StartPlayerInfosShortAnimation();
				break;
			case 208:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, false, true, 200, "BottomRight");TutorialScreenManager._.StartPowerActionTabAnimation();
				break;
			case 209:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, true, 200, "TopRight");
				break;
			case 210:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, false, true, 200, "Bottom");TutorialScreenManager._.StartWorkerPowerActionAnimation();
				break;
			case 211:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, false, false, 200, "BottomLeft");
				((MobileTouchCamera)Camera.main.GetComponent(typeof(MobileTouchCamera))).enabled = false;
				// Looks up the field at (0,3) for the next player action.
				foreach (MapField f in game.Map.FieldsAsList)
					if (f.XCoordinate == 0 && f.YCoordinate == 3){
						TutorialAcceptedId = f.Id;
						break;
					}
				MapGOManager._.GoToField(TutorialAcceptedId);
				break;
			case 212:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, false, false, 200, "BottomLeft");TutorialScreenManager._.StarTempleChoiceAnimation();
				break;
			case 213:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, true, 200, "TopRight");
				break;
			case 214:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, false, true, 200, "TopRight");
				break;
			case 215:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, false, false, 200, "BottomLeft");TutorialScreenManager._.StartCultTabAnimation(true);
				break;
			case 216:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, false, 200, "BottomLeft");
				break;
			case 217:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, false, false, 200, "BottomLeft");
				break;
			case 218:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, true, 200, "TopRight");
				break;
			case 219:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, true, 200, "TopRight");
				break;
			case 220:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, false, false, 200, "TopLeft");TutorialScreenManager._.StartOwnPlayerAnimation();
				break;
			case 221:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, false, 200, "BottomLeft");
				break;
			case 222:
				TutorialScreenManager.Instance.Show(TutorialStep++, 223, true, true, 200, "TopRight");
				break;
			case 223:
				// End of the 200 block. On yes only the loading transition is played before
				// starting tutorial 3.
				TutorialScreenManager._.Hide();
				YesNoActionPanelManager._.Init(ScriptLocalization.Get("ContinueTutorial"),
					() => {
						zfTransitionQueueManager.Instance.Play("ToLoadingScreen", 
							() => { MessageManager.Instance.DisplayStartTutorial(3); }
						); 
					}
					,() => { TutorialScreenManager._.DisableAnims(); ToMainMenuClicked();}, false, false, false, false);
				break;
			// Start of the 300 block, whose final step is 322.
			case 300:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, true, 300, "BottomRight");
				break;
			case 301:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, true, 300, "TopRight");
				break;
			case 302:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, false, false, 300, "TopLeft");TutorialScreenManager._.StartOwnPlayerAnimation();
				break;
			case 303:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, true, 300, "TopRight");
				break;
			case 304:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, true, 300, "TopRight");
				break;
			case 305:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, false, 300, "BottomLeft");
				break;
			case 306:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, false, true, 300, "TopRight");
				break;
			case 307:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, false, 300, "BottomLeft");
				break;
			case 308:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, false, 300, "BottomLeft");
				break;
			case 309:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, false, true, 300, "TopRight");TutorialScreenManager._.StartExchangeAnimation();
				break;
			case 310:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, true, 300, "Bottom");
				break;
			case 311:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, false, 300, "BottomLeft");
				break;
			case 312:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, false, false, 300, "BottomLeft");TutorialScreenManager._.StartWorkerExchangeActionAnimation();
				break;
			case 313:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, false, false, 300, "BottomLeft");
				break;
			case 314:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, true, 300, "TopRight");
				break;
			case 315:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, false, false, 300, "TopLeft");TutorialScreenManager._.StartOwnPlayerAnimation();
				break;
			case 316:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, true, 300, "TopRight");TutorialScreenManager._.StartSpecialActionAnimation();
				break;
			case 317:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, false, true, 300, "TopRight");TutorialScreenManager._.StartSpecialActionAnimation();
				break;
			case 318:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, false, true, 300, "TopRight");TutorialScreenManager._.StartSpecialAbilityAnimation();
				break;
			case 319:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, false, false, 300, "BottomLeft");
				((MobileTouchCamera)Camera.main.GetComponent(typeof(MobileTouchCamera))).enabled = false;
				// Targets the field at (7,4) in the same way as the earlier field steps.
				foreach (MapField f in game.Map.FieldsAsList)
					if (f.XCoordinate == 7 && f.YCoordinate == 4){
						TutorialAcceptedId = f.Id;
						break;
					}
				MapGOManager._.GoToField(TutorialAcceptedId);
				break;
			case 320:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, false, false, 300, "BottomLeft");
				break;
			case 321:
				TutorialScreenManager.Instance.Show(TutorialStep++, 322, true, true, 300, "TopRight");
				break;
			case 322:
				// End of the 300 block. Yes exits the player screens and starts tutorial 4 after
				// loading.
				TutorialScreenManager._.Hide();
				YesNoActionPanelManager._.Init(ScriptLocalization.Get("ContinueTutorial"),
					() => {
						zfTransitionQueueManager._.Play("ExitAllPlayerScreens");
						zfTransitionQueueManager.Instance.Play("ToLoadingScreen"
							, () => { MessageManager.Instance.DisplayStartTutorial(4); }); 
					}
					,
					() => { TutorialScreenManager._.DisableAnims(); ToMainMenuClicked();}, false, false, false, false);
				break;
			// Start of the last block, 400–410.
			case 400:
				TutorialScreenManager.Instance.Show(TutorialStep++, 410, true, true, 400, "TopRight");
				break;
			case 401:
				TutorialScreenManager.Instance.Show(TutorialStep++, 410, true, true, 400, "TopRight"); 
				// Besides the text, step 401 opens the terraform side panel and step 402 opens the
				// round overview, so the next screens have those panels in view.
				LeftSideTerraformManager._.Show();
				break;
			case 402:
				TutorialScreenManager.Instance.Show(TutorialStep++, 410, true, false, 400, "BottomLeft"); 
				RightSideRoundOverviewManager._.Show();
				break;
			case 403:TutorialScreenManager.Instance.Show(TutorialStep++, 410, true, false, 400, "BottomLeft"); 
				break;
			case 404:
				TutorialScreenManager.Instance.Show(TutorialStep++, 410, true, true, 400, "TopRight");
				break;
			case 405:
				TutorialScreenManager.Instance.Show(TutorialStep++, 410, false, true, 400, "TopRight");
				TutorialScreenManager._.StartPowerSettingAnimation();
				break;
			case 406:
				TutorialScreenManager.Instance.Show(TutorialStep++, 410, true, true, 400, "TopRight");
				break;
			case 407:
				TutorialScreenManager.Instance.Show(TutorialStep++, 410, true, true, 400, "TopRight");
				break;
			case 408:
				TutorialScreenManager.Instance.Show(TutorialStep++, 410, true, false, 400, "BottomLeft");
				break;
			case 409:
				TutorialScreenManager.Instance.Show(TutorialStep++, 410, true, false, 400, "BottomLeft"); 
				break;
			case 410:
				// The final block has no continue prompt. The animations are stopped and the
				// player goes straight back to the main menu, and TutorialStep is not advanced.
				TutorialScreenManager._.DisableAnims();
				ToMainMenuClicked();
					break;
		}
	}

	/// <summary>
	/// Writes LastStadium as JSON to games/&lt;Id&gt;.gam through UnifiedIO. Nothing is written if
	/// there is no snapshot, no current game, the current game is not local, or a tutorial or
	/// reload is in progress. Any exception is logged and swallowed, so the quit, focus and
	/// end-game callers never see a failure.
	/// </summary>
	public void SaveLocalGame()
	{
		try {
			if (LastStadium == null) {
				return;
			}
			if (GameHolder.Instance.GetCurrentGameData() == null) {
				return;
			}

			if (!GameHolder.Instance.GetCurrentGameData().IsLocal) {
				return;
			}
			if (InTutorial || Reloading) {
				return;
			}

			// Copy is set to false on the snapshot itself before serialising, so the file and the
			// in-memory object both carry false.
			LastStadium.Copy = false;
			string serializedGame = JsonHelper.Serialize(LastStadium);
			string gamePath = "/games";
			// The directory is created before every write so the first save of a session does not
			// fail on a missing folder.
			UnifiedIO.Directory.Create(gamePath);
			UnifiedIO.File.WriteText(gamePath + "/" + LastStadium.Id + ".gam", serializedGame);
		} catch (Exception e) {
			Db.LogException("Saving failed: ", e);
		}
	}
	/// <summary>
	/// Leaves a finished or abandoned game. torunning chooses where to land: false opens the main
	/// menu, true opens the running-games list. Cleanup that depends on the loading screen runs in
	/// the transition callback. The AI prefab reset at the end runs right away, before that
	/// callback.
	/// </summary>
	public void EndGame(bool torunning)
	{
		// Local games are saved first, while the current game data is still reachable.
		if (GameHolder.Instance.GetCurrentGameData() != null && GameHolder.Instance.GetCurrentGameData().Data != null) {
			Game game = GameHolder.Instance.GetCurrentGameData().Data;
			if (game != null && GameHolder.Instance.Games[game.Id].IsLocal)
				SaveLocalGame();
		}
		YesNoActionPanelManager._.Hide();
		// Children of the movement layer are copied into a list first, so the loop does not walk
		// the transform while its objects are being destroyed.
		var toDestroy = new List<GameObject>();
		foreach (Transform t in MovementLayerManager._.transform) {
			toDestroy.Add(t.gameObject);
		}
		foreach (var go in toDestroy) {
			Destroy(go);
		}
		zfTransitionQueueManager._.Play("ExitAllPlayerScreens");
		// Runs after the loading screen is up: stops sounds, drops AI instances, unlocks queued
		// achievements and empties message queues.
		zfTransitionQueueManager.Instance.Play("ToLoadingScreen", () => {
			MonoBehaviourSingleton<SoundManager>.Instance.StopAllSounds();
			AIHolder._.ClearAIInstances();
			AchievementsManager.Instance.UnlockQueuedAchievements(true, true);
			// Clearing the current game id means a later focus loss no longer triggers
			// SaveLocalGame.
			GameHolder.Instance.CurrentGameGuid = Guid.Empty;
			MessageManager._.EmptyQueues();
			// Both branches stop the game music and show the menu backgrounds. The running branch
			// calls FullyLoaded(false) and then opens the running games view.
			if (!torunning) {
				SoundManager.Instance.StopPlayingGameMusic();
				((MenuManager)MenuScreenManager.Instance).AdditionalBackgrounds.SetActive(true);
				zfTransitionQueueManager.Instance.Play("ExitSideBars", () => {
					MenuScreenManager.Instance.FullyLoaded();
				});
			}
			else {			
				SoundManager.Instance.StopPlayingGameMusic();
				((MenuManager)MenuScreenManager.Instance).AdditionalBackgrounds.SetActive(true);
				zfTransitionQueueManager.Instance.Play("ExitSideBars", () => {
					MenuScreenManager.Instance.FullyLoaded(false);
					MenuScreenManager.Instance.RunningClicked();
				});	
			}
		});
		// Prefabs without a UctAIObject component are skipped. The others have their
		// initialisation reset so the next game sets them up again.
		foreach (var go in AIHolder._.AIPrefabs) {
			var ctrl = go.GetComponent<UctAIObject>();
			if (ctrl != null) {
				ctrl.ResetInitialization();
			}
		}
	}


	/// <summary>
	/// Prepares the screen for the game with the given id. It hides end-game and replay controls,
	/// sets InTutorial, builds the map, refreshes the HUD, sets button states by game type, loads
	/// chat for online games, then unlocks the camera and shows the overview. The promise is
	/// resolved before it is returned, so callers continue at once.
	/// </summary>
	public Promise InitGameScreen(bool Reloading, bool Tutorial, Guid gameId)
	{
		EndGameControls.SetActive(false);
		ReplayManager._.ToggleControls(false);
		TopPanelManager._.ChangeState(GameState.InGame);
		var deferred = new Deferred();
		this.InTutorial = Tutorial;
		OptionsManager._.SetSpeed(-1);
		if (!Tutorial) {
			// Outside the tutorial, any tutorial overlay left from before is closed.
			TutorialScreenManager._.Hide();
		}


		// The Games indexer throws if gameId is not present.
		GameData<Game, Player, Statistics> game = GameHolder._.Games[gameId];
		MapGOManager._.Generate(game.Data.Map);
		UpdateHUDInfos();
		deferred.Resolve(); 
		MonoBehaviourSingleton<SoundManager>.Instance.PlayIfDone("Game");
		LeftSideConsoleManager._.HideExit();
		GoToNextGameManager._.UpdateData();


		// In the tutorial the online power button is always usable. Otherwise it is usable only
		// for games that are not of type Local, and the chat button follows the same rule.
		if (Tutorial) {
			OnlinePowerButton.GetComponent<Button>().interactable = true;
			OnlinePowerButton.transform.GetChild(0).gameObject.SetActive(true);
		} else {
			OnlinePowerButton.GetComponent<Button>().interactable = game.Data.MetaGameInfos.GameType != GameType.Local;
			OnlinePowerButton.transform.GetChild(0).gameObject.SetActive(game.Data.MetaGameInfos.GameType != GameType.Local);

		}

		ChatButton.GetComponent<Button>().interactable = game.Data.MetaGameInfos.GameType != GameType.Local;
		ChatButton.transform.GetChild(0).gameObject.SetActive(game.Data.MetaGameInfos.GameType != GameType.Local);

		// For online games with a local player, chat is set up under that player's name and seat
		// index in PlayerGuidsSorted. The stored thread is then requested and each message is
		// added with its sender's seat index. A sender id missing from Players would throw inside
		// the callback.
		if (!game.IsLocal) {
			if (game.LocalPlayers.Count > 0) {
				int index = game.Data.PlayerGuidsSorted.IndexOf(game.LocalPlayers[0]);
				GameChatManager.Instance.Setup(game.Data.Players[game.LocalPlayers[0]].Name, game.Data.Id, index, true,game.LocalPlayers [0]);
			}
			GameChatManager.Instance.Clear();
			MessageManager.GameHub.RequestChatThreadForGame(new GuidSignal(game.Data.Id)).Done((ChatThreadSignal signal) => {
				foreach (ChatThreadMessage message in signal.ChatThread.ChatMessages) {
					Player sender = game.Data.Players[message.Sender];
					int index = game.Data.PlayerGuidsSorted.IndexOf(sender.Id);
					GameChatManager.Instance.AddChat(message.Message, index, sender.Name, false);
				}
			});
		}
		((MobileTouchCamera)Camera.main.GetComponent(typeof(MobileTouchCamera))).enabled = true;
		// Camera control is turned back on here because several tutorial steps turn it off.
		MapGOManager._.GoToOverview();
		return deferred.Promise();
	}

	/// <summary>
	/// Refreshes player infos and the round overview. The per-player panels are updated only when a
	/// current player is set. The online power button stays visible only when the current player is
	/// controlled on this device. The promise is resolved before it is returned.
	/// </summary>
	public Promise UpdateHUDInfos()
	{
		var deferred = new Deferred();
		GameData<Game, Player, Statistics> game = GameHolder.Instance.GetCurrentGameData();

		PlayerInfosManager.Instance.UpdateData(false);
		RightSideRoundOverviewManager._.Init();

		// Guid.Empty means no player is to act, and indexing Players with it would fail.
		if (game.Data.CurrentPlayer != Guid.Empty) {
			LeftSideTerraformManager._.Init(game.Data.Players[game.Data.CurrentPlayer]);
			LeftSideConsoleManager._.UpdateShortSacrifice(game.Data.Players[game.Data.CurrentPlayer]);
			CultsManager._.UpdateValues();
			CitiesManager._.UpdateValues();
			OnlinePowerButton.SetActive(game.LocalPlayers.Contains(game.Data.CurrentPlayer));
		}
		menuShown = false;

		deferred.Resolve();
		return deferred.Promise();
	}

	/// <summary>
	/// Toggles the in-game menu. Once the game has ended, clicks are ignored unless forceexit is
	/// set. forceexit always starts the exit transition, whatever menuShown holds. Opening the menu
	/// also starts the chat panel's exit transition.
	/// </summary>
	public void MenuClicked(bool forceexit = false)
	{
		if (!forceexit && GameHolder._.GetCurrentGameData().Data.MetaGameInfos.GameEnded) {
			return;
		}
		SoundManager.Instance.Play("Click");
		if (!menuShown && !forceexit) {
			MenuTweener.StartTransition("Enter");
			ChatTweener.StartTransition("Exit");
			menuShown = true;
		} else {
			MenuTweener.StartTransition("Exit");
			menuShown = false;
		}
	}

	/// <summary>
	/// Toggles the chat panel, but only for a game that is not local. Opening it starts the menu's
	/// exit transition and marks GameChatManager as shown; closing marks it as hidden.
	/// </summary>
	public void ChatClicked()
	{
		if (GameHolder.Instance.GetCurrentGameData() == null || GameHolder.Instance.GetCurrentGameData().IsLocal) {
			return;
		}
		SoundManager.Instance.Play("Click");
		if (!chatShown) {
			ChatTweener.StartTransition("Enter");
			MenuTweener.StartTransition("Exit");
			chatShown = true;
			GameChatManager._.HideAnims();
			GameChatManager._.Shown = true;
		} else {
			ChatTweener.StartTransition("Exit");
			chatShown = false;
			GameChatManager._.Shown = false;
		}
	}
	/// <summary>
	/// Pauses any replay and asks to go back with true; ToMainMenuClicked makes the same request
	/// without an argument.
	/// </summary>
	public void ToRunningGamesClicked()
	{
		SoundManager.Instance.Play("Click");
		ReplayManager.Instance.Pause();
		MessageManager.Instance.RequestBackToMenu(true);
	}
	/// <summary>
	/// Also hides the replay controls before leaving. Tutorial prompts and the end-game button call
	/// this method.
	/// </summary>
	public void ToMainMenuClicked()
	{
		SoundManager.Instance.Play("Click");
		ReplayManager.Instance.Pause();
		ReplayManager.Instance.ToggleControls(false);
		MessageManager.Instance.RequestBackToMenu();
	}
	/// <summary>
	/// Also reachable from the inspector context menu. It puts LastStadium back as the live data of
	/// its game and rebuilds the screen. It then restarts whatever interaction the restored state
	/// is waiting for, checked in this order: game ended, special phases, pending action types,
	/// waiting for end of turn, and otherwise a normal turn. Nothing happens during a tutorial or
	/// when there is no snapshot.
	/// </summary>
	[ContextMenu("RevertToLastStadium")]
	public void RevertToLastStadium()
	{
		if (LastStadium == null || InTutorial) {
			return;
		}
		zfTransitionQueueManager._.Play("ExitAllPlayerScreens");
		YesNoActionPanelManager._.Hide();
		ExchangesManager._.Hide();
		zfTransitionQueueManager._.Play("ToLoadingScreen", () => {      
			// Queued server and local messages are cleared before the swap, so older messages are
			// not applied on top of the restored state.
			MessageManager._.QueuedServerMessages.Clear();
			MessageManager._.ClearQueues();
			LastStadium.Copy = false;
			GameHolder._.Games[LastStadium.Id].Data = LastStadium;
			InitGameScreen(false, false, LastStadium.Id);
			zfTransitionQueueManager._.Play("PlayStart");
			Game game = GameHolder._.Games[LastStadium.Id].Data;
			if (game.MetaGameInfos.GameEnded) {
				ScoresManager._.Init(game, true);
				MainGameScreenManager._.DisplayEndGame();
				MainGameScreenManager._.MenuTweener.StartTransition("Exit");
			} else if (game.GamePhase == GamePhases.ChooseFaction) {
				MessageManager._.InteractionChooseFaction(game.CurrentPlayer);
			} else if (game.GamePhase == GamePhases.ChooseVulcanColor) {
				MessageManager._.InteractionChooseVulcanColor(game.CurrentPlayer);
			} else if (game.GamePhase == GamePhases.PlaceHouseFreely) {
				MessageManager._.InteractionPlaceHouseFreely(game.CurrentPlayer);
			} else if (game.GamePhase == GamePhases.ExchangeScroll) {
				MessageManager._.InteractionExchangeScroll(game.CurrentPlayer);
			} else if (game.RoundDescription.ActionToComplete != null && game.RoundDescription.ActionToComplete.Type == ActionType.Optional
			           && (game.RoundDescription.CurrentPlayerID == game.CurrentPlayer)) {
				OptionalAction action = (OptionalAction) game.RoundDescription.ActionToComplete;
				// An optional neighbouring-mana action whose target field already belongs to the
				// current player is not offered again. The turn resumes as an end-turn wait or a
				// normal turn. TargetField is used as an index into FieldsAsList.
				if (action.LocaString == "Optional_EarnNeighboringMana" && game.Map.FieldsAsList[((EarnNeighboringManaAction)action.Action).TargetField].Owner == game.CurrentPlayer) {
					if (game.RoundDescription.WaitingForEndTurn) {
						LeftSideConsoleManager._.EnableEndTurn();
					} else {
						MessageManager._.InteractionPlayerTurn(game.CurrentPlayer);
					}
				} else {
					MessageManager._.InteractionOptional(game.CurrentPlayer, action.LocaString, action.LocaValue);
				}
			} else if (game.RoundDescription.ActionToComplete != null && game.RoundDescription.ActionToComplete.Type == ActionType.EarnChosenCult) {
				EarnChosenCultAction action = (EarnChosenCultAction) game.RoundDescription.ActionToComplete;
				MessageManager._.InteractionEarnChosenCult(game.CurrentPlayer, action.Amount);
			} else if (game.RoundDescription.ActionToComplete != null && game.RoundDescription.ActionToComplete.Type == ActionType.Terraform) {
				TerraformAction action = (TerraformAction) game.RoundDescription.ActionToComplete;
				// For terraform actions that are not end-of-round, the fields in range are
				// recalculated before the field choice is offered again.
				if (!action.EndOfRound) {
					MapController.SetOpenFieldsInRange(game, game.Players[game.CurrentPlayer]);
				}
				MessageManager._.InteractionChooseTerraformField(game.CurrentPlayer, action.EndOfRound);
			} else if (game.RoundDescription.ActionToComplete != null && game.RoundDescription.ActionToComplete.Type == ActionType.TerraformToColor) {
				TerraformToColorAction action = (TerraformToColorAction) game.RoundDescription.ActionToComplete;
				if (!action.EndOfRound) {
					MapController.SetOpenFieldsInRange(game, game.Players[game.CurrentPlayer]);
				}
				MessageManager._.InteractionChooseTerraformField(game.CurrentPlayer, action.EndOfRound);
			} else if (game.RoundDescription.ActionToComplete != null && game.RoundDescription.ActionToComplete.Type == ActionType.RiverwalkerPlaceHouse) {
				MessageManager._.InteractionRiverwalkerPlaceHouse(game.CurrentPlayer);
			} else if (game.RoundDescription.WaitingForEndTurn) {
				LeftSideConsoleManager._.EnableEndTurn();
			} else {
				MessageManager._.InteractionPlayerTurn(game.CurrentPlayer);
			}
		});
	}

	/// <summary>
	/// Ends the current player's turn. For online games the player's power preferences are sent
	/// first, so the request to end the turn follows them. Every side panel is closed afterwards.
	/// </summary>
	public void EndTurn()
	{
		GameData<Game, Player, Statistics> state = GameHolder.Instance.GetCurrentGameData();
		if (!state.IsLocal) {
			Player player = state.Data.Players[state.Data.CurrentPlayer];
			MessageManager._.RequestSetPowerPreferences(player.Id, player.ScoreSacrificeForPower,
				player.RejectPowerFromShapeshifters, player.RejectPowerFromCultist, player.ManualPower,
				player.RejectAir10, player.RejectFire10, player.RejectEarth10, player.RejectWater10);
		}
		MessageManager._.RequestEndTurn(state.Data.CurrentPlayer);
		// Because Show post-increments, TutorialStep already names the next step here. For
		// example, after step 115 is shown it holds 116, so ending the turn runs case 116 and the
		// scripted opponent moves.
		if (InTutorial && (TutorialStep == 116 || TutorialStep == 203 || TutorialStep == 221 || TutorialStep == 205
			|| TutorialStep == 211 || TutorialStep == 215 || TutorialStep == 307)) {
			AdvanceTutorial();
		}
		ExchangesManager._.Hide();
		CitiesManager._.Hide();
		ScoresManager._.Hide();
		RoundScrollsManager._.Hide(true);
		MiraclesManager._.Hide();
		CultsManager._.Hide();
		PowerActionsManager._.Hide();
		RoundBonusManager._.Hide();
	}

	/// <summary>
	/// After an action the HUD is redrawn and ending the turn becomes possible.
	/// </summary>
	public void ActionEnded()
	{
		UpdateHUDInfos();
		LeftSideConsoleManager._.EnableEndTurn();
	}

	/// <summary>
	/// SaveLocalGame checks the snapshot again. This outer check only avoids the call when nothing
	/// was ever stored.
	/// </summary>
	void OnApplicationQuit()
	{
		if (LastStadium != null) {
			SaveLocalGame();
		}
	}

	/// <summary>
	/// Saves when the app loses focus while a game is current. EndGame clears CurrentGameGuid, so
	/// no save happens after leaving a game.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		Db.Log("Focus changed. Focusstatus: " + focusStatus);
		if (!focusStatus) {
			if (GameHolder.Instance != null) {
				if (GameHolder.Instance.CurrentGameGuid != Guid.Empty) {
					SaveLocalGame();
				}
			}
		}
	}

	/// <summary>
	/// Shows the end-of-game controls. For local games the final state becomes LastStadium and is
	/// saved. The replay toggle is offered only for games that are not local. The end button is
	/// rewired on every call.
	/// </summary>
	public void DisplayEndGame() 
	{
		EndGameControls.SetActive(true);
		zfMonoBehaviourSingleton<MapGOManager>.Instance.RemoveAllFocus();
		GameData<Game, Player, Statistics> game = GameHolder._.GetCurrentGameData();
		if (game.IsLocal) {
			LastStadium = game.Data;
			SaveLocalGame();
		}
		SaveReplayToggle.gameObject.SetActive(!game.IsLocal);
		// Old listeners are removed so repeated calls do not stack handlers. ExitGameClicked is
		// added first, so it still finds the game in GameHolder before the second handler removes
		// OnlineGame, Casual and OnlineBet games from Games.
		endButton.onClick.RemoveAllListeners();
		endButton.onClick.AddListener(ExitGameClicked);
		endButton.onClick.AddListener(() => {
			if (game.Data.MetaGameInfos.GameType == GameType.OnlineGame
				|| game.Data.MetaGameInfos.GameType == GameType.Casual
				|| game.Data.MetaGameInfos.GameType == GameType.OnlineBet) {
				MessageManager.GameHub.ArchiveGame(new GuidSignal(game.Data.Id));
				GameHolder.Instance.Games.Remove(game.Data.Id);
			}
			MainGameScreenManager.Instance.ToMainMenuClicked();
		});
		// The rate button is hidden only when ShowRate is 3, which RateUsClicked stores. A missing
		// key reads as 1, so the button shows.
		RateMeButton.gameObject.SetActive(PlayerPrefs.GetInt("ShowRate", 1) != 3);
	}

	/// <summary>
	/// If the replay toggle is visible and switched off, the replay is removed from the account.
	/// For local games, the .gam and .note files under persistentDataPath are deleted if they
	/// exist. LastStadium is cleared so a later quit does not write the save back.
	/// </summary>
	public void ExitGameClicked()
	{
		if (SaveReplayToggle.gameObject.activeSelf && !SaveReplayToggle.isOn) {
			Assets._GarvoVoLibs.Net.Net.Social.RemoveReplayFromAccount(new RemoveReplayFromAccountSignal("renratro", GameHolder._.GetCurrentGameData().Data.Id));
		}

		Game game = GameHolder._.GetCurrentGameData().Data;
		if (game.MetaGameInfos.GameType == GameType.Local) {
			string path = Application.persistentDataPath + "/games/";
			if (File.Exists(path + game.Id + ".gam")) {
				File.Delete(path + game.Id + ".gam");
			}
			LastStadium = null;
			path = Application.persistentDataPath + "/notes/";
			if (File.Exists(path + game.Id + ".note")) {
				File.Delete(path + game.Id + ".note");
			}
		}
	}

	/// <summary>
	/// Stores 3 under ShowRate so DisplayEndGame keeps the button hidden from then on.
	/// </summary>
	public void RateUsClicked()
	{
		UniRate.Instance.RateIfNetworkAvailable();
		PlayerPrefs.SetInt("ShowRate", 3);
		RateMeButton.SetActive(false);
	}

	/// <summary>
	/// Asks for confirmation, then sends a surrender for one player. In a local game with no AI it
	/// is the current player; in a local game with AI, or an online game, it is the first local
	/// player. An online game with no local player only logs and sends nothing.
	/// </summary>
	public void SurrenderClicked()
	{
		if (Reloading) {
			ToMainMenuClicked();
			return;
		}
		YesNoActionPanelManager.Instance.Init(ScriptLocalization.Get("Surrender Popup"),
			() => {
			
			// new Guid() is Guid.Empty. Every path that reaches the request assigns a real value
			// first.
			Guid player = new Guid();
			GameData<Game, Player, Statistics> state = GameHolder.Instance.GetCurrentGameData();
			if (state.IsLocal) {
				if(state.AiPlayers.Count == 0){
					player = state.Data.CurrentPlayer;
				}else{
					player = state.LocalPlayers[0];
				}
			} else {
				if (state.LocalPlayers.Count > 0) {
					player = state.LocalPlayers[0];
				} else {
					Db.Log("Dont know who is surrendering");
					return;
				}
			}
			MessageManager.Instance.RequestSurrenderAction(player, GameHolder.Instance.CurrentGameGuid);
		},
			() => {
			return;
		},  false, false, false, false);
	}

		

	/// <summary>
	/// Opens the small profile for the player at the given seat index in PlayerGuidsSorted. For
	/// games that are not local, the own account's friend list is fetched first. The friend button
	/// is shown for players who are neither friends nor the viewer. Accept/reject is shown for
	/// listed friends without AcceptedSelf set.
	/// </summary>
	public void SmallProfileClicked(int index)
	{
		MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");

		GameData<Game, Player, Statistics> game = GameHolder.Instance.GetCurrentGameData();
		Guid playerid = game.Data.PlayerGuidsSorted[index];
		Player player = game.Data.Players[playerid];
		bool isown = game.LocalPlayers.Contains(playerid);
		if (game.Data.MetaGameInfos.GameType != GameType.Local) {
			Guid id = AccountInformationHolder.Instance.Id;
			ProfileRepo.Instance.Friends(id).Done((Dictionary<Guid, FriendInfo> infos) => {
				FriendInfo info;
				infos.TryGetValue(player.Id, out info);
				bool showfriendbutton = info == null && player.Id != ProfileManager.Instance.myID;
				bool showAcceptRejectFriend = !showfriendbutton && info != null && !info.AcceptedSelf;
				MonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("EnterSmallProfile", () => {
					SmallProfileManager.Instance.Init(false, false, player.Id, player.Name, player.ImageUrl, isown, showfriendbutton, showAcceptRejectFriend);
				});
			});
		} else {
			// Local games skip the friend lookup. Each player is opened as own with no friend
			// buttons, and the flag for AI players is passed through.
			MonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("EnterSmallProfile", () => {
				SmallProfileManager.Instance.Init(game.AiPlayers.Contains(playerid), true, player.Id, player.Name, player.ImageUrl, true, false, false);
			});
		}
	}
}
