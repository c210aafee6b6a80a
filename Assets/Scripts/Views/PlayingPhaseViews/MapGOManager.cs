/*
 * Builds and drives the on-screen hex map for the playing phase. Generate despawns the old tiles,
 * spawns one tile per model field (river tiles picked by which neighbours are land), adds bridges
 * and buildings, and stores each MapFieldGO in MapFields by field id, which all later methods
 * index into. The Focus methods work out from the current game data and the player's resources
 * which fields the player may act on, and give each such field a click callback; SpriteBlocker is
 * switched on in these modes and off by RemoveAllFocus and Generate. SetAllShortcuts attaches
 * direct-click handlers that move the camera, open a confirm or terraform screen, and on confirm
 * send requests through MessageManager before going back to the overview. GoToOverview returns to
 * the camera position that Generate computes, so Generate has to run first.
 */
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model.Map;
using System;
using garvoVo.Logic.RENRATRO.Model.Preconditions;
using Assets.Scripts.Commands;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using I2.Loc;
using System.Linq;
using UnityEngine;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Controller;

public class MapGOManager : zfMonoBehaviourSingleton<MapGOManager> {
	/// <summary>
	/// Switched on by every method that sets up a selection mode and off by Generate and
	/// RemoveAllFocus.
	/// </summary>
	public GameObject SpriteBlocker;

	/// <summary>
	/// Keyed by model field id. Generate fills it, and every other method reads it with the
	/// indexer, so an id Generate never spawned throws KeyNotFoundException.
	/// </summary>
	public Dictionary<int,MapFieldGO> MapFields = new Dictionary<int, MapFieldGO>();

	/// <summary>
	/// World distance between rows. Rows grow downward, so row y sits at y * -YSpacing.
	/// </summary>
	public float YSpacing = 0.77f;
	/// <summary>
	/// World distance between columns. Alternate rows are shifted by half of this to make the hex
	/// stagger.
	/// </summary>
	public float XSpacing = 0.89f;

	/// <summary>
	/// Camera position set at the end of Generate and tweened back to by GoToOverview. It stays
	/// Vector3.zero until Generate has run.
	/// </summary>
	Vector3 startcoordinate;
	/// <summary>
	/// Field chosen in the mermaid shortcut. It holds -1 until a field is clicked and is read later
	/// by the confirm callback.
	/// </summary>
	int mermaidfield = -1;

	/// <summary>
	/// Rebuilds the whole map from the model. Each field is placed by its grid coordinates, and its
	/// bridges are linked to fields already spawned. Lower ids must therefore come earlier in
	/// FieldsAsList, because bridges look their partner up in MapFields.
	/// </summary>
	public void Generate(garvoVo.Logic.RENRATRO.Model.Map.RENRATROMap map){
		var game = GlobalGameManager.Instance.GetCurrentGameData ().Data;

		SpriteBlocker.SetActive (false);

		// Children are gathered into a list first, so the transform's child list does not change
		// while it is being enumerated.
		List<GameObject> todespawn = new List<GameObject>();
		foreach(Transform t in this.transform){
			todespawn.Add(t.gameObject);
		}
		foreach(GameObject go in todespawn){
			TrashMan.despawn(go);
		}
		MapFields.Clear();
		// The largest coordinates are tracked while spawning and later used to centre the camera.
		int max_x = 0;
		int max_y = 0;

		//SpawnGrid
		foreach (MapField field in map.FieldsAsList) {
			if (field.XCoordinate > max_x) {
				max_x = field.XCoordinate;
			}
			if (field.YCoordinate > max_y) {
				max_y= field.YCoordinate;
			}
			GameObject go;
			// Non-river fields map straight to a tile by colour. River fields need a tile whose
			// banks match the surrounding land.
			if (field.Color != FieldColor.River) {
				go = TrashMan.spawn (PrefabHolder.Instance.GetTile (field.Color));
			} else {
				// All six sides start as open river. Each non-river neighbour clears one flag, and
				// the resulting combination picks the river prefab.
				bool upright = true;
				bool up = true;
				bool upleft = true;
				bool downleft = true;
				bool down = true;
				bool downright = true;
				foreach (int neighborId in field.NeighborIds) {
					// Neighbour ids are used as indexes into FieldsAsList, so a field's id has to
					// equal its list position.
					MapField neighborField = map.FieldsAsList [neighborId];
					if (neighborField.Color != FieldColor.River) {
						//find the correct combination of surrounding fields and get the tile
						if (field.YCoordinate % 2 == 0) {
							if (map.MapType == garvoVo.Logic.RENRATRO.EmbeddedMaps.MapType.SmallM) {
								if (neighborField.XCoordinate < field.XCoordinate) {
									if (neighborField.YCoordinate < field.YCoordinate) {
										upleft = false;
									} else if (neighborField.YCoordinate == field.YCoordinate) {
										upright = false;
									} else {
										up = false;
									}
								} else {
									if (neighborField.YCoordinate < field.YCoordinate) {
										down = false;
									} else if (neighborField.YCoordinate == field.YCoordinate) {
										downleft = false;
									} else {
										downright = false;
									}
								}
							} else {
								if (neighborField.XCoordinate > field.XCoordinate) {
									if (neighborField.YCoordinate < field.YCoordinate) {
										down = false;
									} else if (neighborField.YCoordinate == field.YCoordinate) {
										downleft = false;
									} else {
										downright = false;
									}
								} else {
									if (neighborField.YCoordinate < field.YCoordinate) {
										upleft = false;
									} else if (neighborField.YCoordinate == field.YCoordinate) {
										upright = false;
									} else {
										up = false;
									}
								}

							}
						} else {
							if (map.MapType == garvoVo.Logic.RENRATRO.EmbeddedMaps.MapType.SmallM) {
								if (neighborField.XCoordinate > field.XCoordinate) {
									if (neighborField.YCoordinate < field.YCoordinate) {
										down = false;
									} else if (neighborField.YCoordinate == field.YCoordinate) {
										downleft = false;
									} else {
										downright = false;
									}
								} else {
									if (neighborField.YCoordinate < field.YCoordinate) {
										upleft = false;
									} else if (neighborField.YCoordinate == field.YCoordinate) {
										upright = false;
									} else {
										up = false;
									}
								}
							} else {
								if (neighborField.XCoordinate < field.XCoordinate) {
									if (neighborField.YCoordinate < field.YCoordinate) {
										upleft = false;
									} else if (neighborField.YCoordinate == field.YCoordinate) {
										upright = false;
									} else {
										up = false;
									}
								} else {
									if (neighborField.YCoordinate < field.YCoordinate) {
										down = false;
									} else if (neighborField.YCoordinate == field.YCoordinate) {
										downleft = false;
									} else {
										downright = false;
									}
								}

							}
						}
					}
				}
				GameObject p = PrefabHolder.Instance.GetRiverTile (upleft, down, downleft, downright, up, upright);
				// The prefab's own rotation is kept, so the river artwork keeps its orientation.
				go = TrashMan.spawn (p, Vector3.zero, p.transform.rotation);
			}
			go.transform.SetParent (transform);
			// Example with default spacing: field (3,2) gets y = 2 * -0.77 = -1.54. On a RenraTro
			// map the even row adds half a column, so x = 0.89*3 + 0.445 = 3.115. On SmallM the
			// even row is not shifted, so x = 2.67.
			float y = field.YCoordinate * -YSpacing;
			float x;
			x = XSpacing * field.XCoordinate;

			// The stagger is opposite for the two map types: RenraTro shifts even rows and SmallM
			// shifts odd rows.
			if (field.YCoordinate % 2 == 0) {
				if (map.MapType == garvoVo.Logic.RENRATRO.EmbeddedMaps.MapType.RenraTro) {
					x +=  XSpacing / 2;
				}
			} else {
				if (map.MapType == garvoVo.Logic.RENRATRO.EmbeddedMaps.MapType.SmallM) {
					x +=  XSpacing / 2;
				}
			}
			go.transform.position = new Vector3 (x, y, 0);
			// The same MapFieldGO component is written with the model data and then registered, so
			// later lookups by id reach this tile.
			go.GetComponent<MapFieldGO>().Data = field;
			MapFields [field.Id] = go.GetComponent<MapFieldGO>();

			//Spawn Bridges between left and right
			foreach (int neighborId in field.BridgesIds) {
				// Each bridge is listed on both fields. It is built only from the higher-id side,
				// whose lower-id partner is already in MapFields, so each bridge is spawned
				// exactly once.
				if (neighborId > field.Id)
					continue;
				var neighborGo = MapFields [neighborId];
				GameObject bridgeGo = null;
				// The prefab is chosen by the relative horizontal position of the two tiles. Tiles
				// with the same x use the vertical bridge.
				if (neighborGo.transform.position.x > go.transform.position.x) {
					bridgeGo  = TrashMan.spawn(PrefabHolder.Instance.BridgeRight, Vector3.zero, PrefabHolder.Instance.BridgeRight.transform.rotation);
				} else if (neighborGo.transform.position.x < go.transform.position.x) {
					bridgeGo = TrashMan.spawn(PrefabHolder.Instance.BridgeLeft, Vector3.zero, PrefabHolder.Instance.BridgeLeft.transform.rotation);
				} else {
					bridgeGo = TrashMan.spawn(PrefabHolder.Instance.BridgeUp, Vector3.zero, PrefabHolder.Instance.BridgeUp.transform.rotation);
				}
				// The bridge sits at the midpoint of the two tile centres.
				bridgeGo.transform.position = (go.transform.position + neighborGo.transform.position) / 2;
				var bridge = bridgeGo.GetComponent<BridgeGO>();
				// The bridge is registered on both tiles under each other's id, so AddBridge can
				// find it from either end.
				go.GetComponent<MapFieldGO>().Bridges[neighborId] = bridge;
				neighborGo.Bridges[field.Id] = bridge;
				// Locked must hold an entry for every bridge id, or this indexer throws. An
				// unlocked bridge shows its centre piece in the owning faction.
				if (!field.Locked[neighborId]) {
					//takes the owner of the field with the higher id
					var selectedOwner = field.Owner;
					// If the current field has no owner, the neighbour's owner is used. Players is
					// indexed by this id, so at least one of the two must be owned.
					if (selectedOwner == Guid.Empty) {
						selectedOwner = neighborGo.Data.Owner;
					}
					bridge.ShowCenterPiece (true, game.Players [selectedOwner].Faction);
				} else {
					bridge.ShowCenterPiece (false, FactionType.None);
				}
				bridgeGo.transform.SetParent (transform);
			}

			if (field.Building != BuildingType.NotAsigned) {
				// The deferred is null here because no caller waits for buildings placed during
				// generation.
				go.GetComponent<MapFieldGO>().AddBuilding(field.Building,game.Players[field.Owner].Faction, null);
			}
		}
		// The camera is centred horizontally and placed a little past the upper part of the map
		// vertically. Example: max_x 12 and max_y 8 give x = 6 * 0.89 = 5.34 and y = -(8/1.4) *
		// 0.77 ≈ -4.40. The camera keeps its current z.
		startcoordinate = new Vector3 (((float)max_x / 2) * XSpacing, (-max_y/1.4f) * YSpacing,Camera.main.transform.position.z);
		Camera.main.transform.position = startcoordinate;
		// Run last, so the city tint covers every field spawned above.
		SetCityColors ();
	}

	public void SetCityColors(){
		//sets the back color of fields in a city to grey
		foreach (MapFieldGO go in MapFields.Values) {
			// A CityIndex of -1 marks a field that belongs to no city. Such fields are reset to
			// white, so fields that leave a city lose the grey tint.
			if (go.Data.CityIndex != -1) {
				go.image.color = new Color (0.75f, 0.75f, 0.75f);
			} else {
				go.image.color = Color.white;
			}
		}
	}

	/// <summary>
	/// Passes the change to the tile, which resolves def when its terraform is done.
	/// </summary>
	public void ChangeFieldColor(int fieldId, FieldColor  newColor, Promises.Deferred<Exception> def){
		MapFieldGO go = MapFields [fieldId];
		go.StartTerraform (newColor, def);
	}

	/// <summary>
	/// Places a building with a given faction and hands def on for completion, unlike Generate,
	/// which passes null.
	/// </summary>
	public void AddBuilding(int fieldId, BuildingType buildingType, FactionType faction,Promises.Deferred<Exception> def){
		MapFieldGO go = MapFields [fieldId];
		go.AddBuilding (buildingType, faction,def);
	}

	/// <summary>
	/// Lights up an existing bridge once it is unlocked. The ownership fallback is the same as in
	/// Generate, so the from-field's owner wins when it has one.
	/// </summary>
	public void AddBridge(int fromFieldId, int toFieldId){
		MapFieldGO fromfield = MapFields [fromFieldId];
		var selectedOwner = fromfield.Data.Owner;
		if (selectedOwner == Guid.Empty) {
			selectedOwner = MapFields[toFieldId].Data.Owner;
		}
		fromfield.Bridges[toFieldId].ShowCenterPiece (true, GlobalGameManager.Instance.GetCurrentGameData ().Data.Players [selectedOwner].Faction);
	}

	/// <summary>
	/// Focuses fields whose colour is in colors and that have no building. With riveronly, a field
	/// also needs at least one neighbour of river colour. All other fields are explicitly
	/// unfocused.
	/// </summary>
	public void FocusAllEmptyOfColor(List<FieldColor> colors, Action<int> onclickAction,bool riveronly){
		SpriteBlocker.SetActive (true);
		var game = GlobalGameManager.Instance.GetCurrentGameData ().Data;
		foreach (MapFieldGO field in MapFields.Values) {
			
			if (colors.Contains(field.Data.Color) && field.Data.Building == BuildingType.NotAsigned) {
				if (riveronly) {
					// The field is looked up again in the current game's map, so the river test
					// uses the live neighbour data.
					var mapfield = game.Map.FieldsAsList[field.Data.Id];
					bool nextToRiver = false;
					foreach(int adjacentField in mapfield.NeighborIds){
						var adjacentfield = game.Map.FieldsAsList[adjacentField];
						if (adjacentfield.Color == FieldColor.River) {
							nextToRiver = true;
							break;
						}
					}
					if (nextToRiver) {
						field.SetFocus (true, onclickAction);
					}else {
						field.SetFocus (false, null);
					}
				} else {
					field.SetFocus (true, onclickAction);
				}
			} else {
				field.SetFocus (false, null);

			}

		}
	}

	/// <summary>
	/// Highlights only the selected field, with no click handler, and unfocuses all others so the
	/// field under review stands out.
	/// </summary>
	public void AnimateField(int selectedFieldId){
		SpriteBlocker.SetActive (true);
		foreach (MapFieldGO field in MapFields.Values) {
			if (field.Data.Id == selectedFieldId) {
				field.SetFocus (true, null);
			} else {
				field.SetFocus (false, null);
			}
		}
	}
		
	/// <summary>
	/// The returned promise resolves when the zoom tween ends. The position tween uses the same
	/// duration, so both finish together.
	/// </summary>
	public Promises.Promise GoToOverview(){
		Promises.Deferred def = new Promises.Deferred ();

		RemoveAllFocus ();
		var camcomponent = Camera.main.GetComponent<BitBenderGames.MobileTouchCamera> ();
		// Flies back to the map centre computed in Generate and zooms out to the camera's maximum.
		Go.to (Camera.main.transform, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig().position(startcoordinate));
		Go.to (camcomponent, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig ().floatProp("CamZoom",camcomponent.CamZoomMax).onComplete((AbstractGoTween tween)=>{
			def.Resolve();
		}));
		return def.Promise();
	}

	/// <summary>
	/// Clears every field's focus and handler and hides SpriteBlocker. The Focus methods call this
	/// first so that earlier highlights do not stay.
	/// </summary>
	public void RemoveAllFocus(){
		SpriteBlocker.SetActive (false);
		foreach (MapFieldGO field in MapFields.Values) {
			field.SetFocus (false, null);
		}
	}

	/// <summary>
	/// Focuses the fields the player can terraform or build on. It starts from OpenFieldsInRange,
	/// removes fields the player cannot pay for, and for Dwarves and Fakirs adds teleport targets.
	/// freeAmount is the number of shovels that are already free.
	/// </summary>
	public void FocusTerraformableFields(Player player, Action<int> onclickAction, int freeAmount,bool endOfRound){
		RemoveAllFocus ();
		SpriteBlocker.SetActive (true);
		var game = GlobalGameManager.Instance.GetCurrentGameData ().Data;

		// A copy is made, so removals below do not change the player's list.
		var fields = new List<int>(player.OpenFieldsInRange);

		var shovelPrecondition = new CanAffordShovelOrHousePrecondition();
		shovelPrecondition.Amount = 1;
		bool normalShovelPay = PreconditionController.EvaluateCanAffordShovelPrecondition (shovelPrecondition, game, player);
		bool normalHousePay = true;
		bool reservedColorInReach = false;

		if (player.Faction == FactionType.Giants) {
			shovelPrecondition = new CanAffordShovelOrHousePrecondition();
			//substract the shovel-action
			shovelPrecondition.Amount = Math.Max(0, 2 - freeAmount);
			normalShovelPay = PreconditionController.EvaluateCanAffordShovelPrecondition(shovelPrecondition, game,player);
		}
		if (player.Faction == FactionType.Dragonlords) {
			int amountNeeded = 1;
			if (!MapController.HasNeighboringFieldOfFreeColor (game, player, ref reservedColorInReach)) {
				amountNeeded = 2;
			} 
			// Any mix of the three mana kinds counts. For example, blue 1, black 0 and red 0
			// covers a shovel next to a free-colour field (1) but not otherwise (2).
			normalShovelPay = player.Ressources [(int)RessourceType.ManaBlue] + player.Ressources [(int)RessourceType.ManaBlack] + player.Ressources [(int)RessourceType.ManaRed] >= amountNeeded;
			//house
			normalHousePay = player.Ressources [(int)RessourceType.ManaBlue] + player.Ressources [(int)RessourceType.ManaBlack] + player.Ressources [(int)RessourceType.ManaRed] >= 2;
			//shovel
			freeAmount = 0;
		}
		if (player.Faction == FactionType.Acolytes) {
			int amountNeeded = 3;
			if (!MapController.HasNeighboringFieldOfFreeColor (game, player, ref reservedColorInReach)) {
				amountNeeded = 4;
			} 
			// Each element is checked on its own: one element has to reach the amount, and a sum
			// across elements does not count.
			normalShovelPay = player.Ressources [(int)RessourceType.Air] >= amountNeeded || player.Ressources [(int)RessourceType.Earth] >= amountNeeded || player.Ressources [(int)RessourceType.Fire] >= amountNeeded || !(player.Ressources [(int)RessourceType.Water] < amountNeeded);
			//house
			normalHousePay = player.Ressources [(int)RessourceType.Air] >= 4 || player.Ressources [(int)RessourceType.Earth] >= 4 || player.Ressources [(int)RessourceType.Fire] >= 4 || !(player.Ressources [(int)RessourceType.Water] < 4);
			//shovel
			freeAmount = 0;
		}
		// The free colour is the home colour. A colourless home uses the colour the game has
		// mapped to colourless.
		var freecolor = player.Homefield;
		if (freecolor == FieldColor.Colorless) {
			freecolor = game.ColorToColorless;
		}


		// With no affordable shovel and no free shovels, only fields already in the free colour
		// remain usable.
		if (!normalShovelPay && freeAmount <= 0) {
			//remove all fields without the free color
			var torem = new List<int> ();
			foreach (var field in fields) {
				var mapfield = game.Map.FieldsAsList [field];
				if (mapfield.Color != freecolor) {
					torem.Add (field);
				}
			}
			foreach (var field in torem) {
				fields.Remove (field);
			}
		}
		// Without house payment, fields of the game's reserved colours are removed.
		if (!normalHousePay) {
			//remove all fields with prohibited colors
			var torem = new List<int> ();
			foreach (var field in fields) {
				var mapfield = game.Map.FieldsAsList [field];
				if (game.ReservedColors.Contains(mapfield.Color)) {
					torem.Add (field);
				}
			}
			foreach (var field in torem) {
				fields.Remove (field);
			}
		}



		if (player.Faction == FactionType.Dwarves || player.Faction == FactionType.Fakirs) {
			//add with coinpayment afforded fields
			if (!endOfRound) {
				bool goldpayment = false;
				bool freeshovelpayment = false;
				// The teleport cost is copied before extra worker and coin are added, so
				// player.TeleportCost is not changed. Missing keys are created as 0 first, because
				// += on a missing key throws.
				Dictionary<RessourceType, int> cost = new Dictionary<RessourceType, int> (player.TeleportCost);
				if (!cost.ContainsKey (RessourceType.Worker)) {
					cost [RessourceType.Worker] = 0;
				}
				cost [RessourceType.Worker]++;
				if (!cost.ContainsKey (RessourceType.Coin)) {
					cost [RessourceType.Coin] = 0;
				}
				// Example: a teleport cost of {Coin:1} becomes {Coin:3, Worker:1}.
				cost [RessourceType.Coin] += 2;
				
				if (PreconditionController.CheckRessourceAndPowerCosts (game, player, cost, true)) {
					goldpayment = true;
				}
				cost = new Dictionary<RessourceType, int> (player.TeleportCost);
				// Worker cost for a shovel is added only when no free shovel remains.
				if (freeAmount == 0) {
					if (!cost.ContainsKey (RessourceType.Worker)) {
						cost [RessourceType.Worker] = 0;
					}
					cost [RessourceType.Worker] += player.ShovelWorkerCost;

				}
				if (PreconditionController.CheckRessourceAndPowerCosts (game, player, cost, true)) {
					freeshovelpayment = true;
				}
				foreach (var fieldId in player.FieldsInTeleportRange) {
					MapField field = game.Map.FieldsAsList [fieldId];
					// Free-colour targets need the coin payment and all other colours need the
					// shovel payment. A teleport field that is also in range can be added twice;
					// it is focused twice with the same handler.
					if (field.Color == freecolor && goldpayment) {
						fields.Add (fieldId);
					} else if (field.Color != freecolor && freeshovelpayment) {
						fields.Add (fieldId);
					}
				}
			}
		}
		foreach (var fieldId in fields) {
			MapField field = game.Map.FieldsAsList [fieldId];
			MapFields [field.Id].SetFocus (true, onclickAction);
		}


	}

	/// <summary>
	/// Focuses owned buildings that can be upgraded right now: houses to trade houses (checked
	/// against the real coin cost), trade houses to temple or castle, and temples to sanctuary.
	/// Castles and other buildings are never focused here.
	/// </summary>
	public void FocusUpgradableBuildings(Player player, Action<int> onclickAction){
		RemoveAllFocus ();
		SpriteBlocker.SetActive (true);
		var game = GlobalGameManager.Instance.GetCurrentGameData ().Data;
		var canBuildTradehouse= PreconditionController.CheckAllPreconditions (player.BuildTradeHouseAction, game,player);
		var canBuildTemple= PreconditionController.CheckAllPreconditions (player.BuildTempleAction, game,player);
		var canBuildSanctuary = PreconditionController.CheckAllPreconditions (player.BuildSanctuaryAction, game,player);
		var canBuildCastle = PreconditionController.CheckAllPreconditions (player.BuildCastleAction, game,player);

		foreach (var fieldId in player.OwnedFields) {
			MapField field = game.Map.FieldsAsList [fieldId];
			switch (field.Building) {
			case BuildingType.House:
				if (canBuildTradehouse) {
					// A copy, so the surcharge does not change the action's PaymentDict. The +=
					// needs PaymentDict to contain Coin, or it throws KeyNotFoundException.
					var goldneeded = new Dictionary<RessourceType, int> (player.BuildTradeHouseAction.PaymentDict);
					// With no foreign neighbours, the trade house costs the extra
					// NoNeighborCoinCost.
					if (MapController.GetForeignNeighbors (game, field.Id, true).Count == 0) {
						goldneeded [RessourceType.Coin] += ((garvoVo.Logic.RENRATRO.Model.Actions.UpgradeBuildingAction)player.BuildTradeHouseAction).NoNeighborCoinCost;
					}
					if (PreconditionController.CheckRessourceAndPowerCosts (game, player, goldneeded, true)) {
						MapFields [fieldId].SetFocus (true, onclickAction);
					}
				}
				 break;
			case BuildingType.TradeHouse:
				if (canBuildCastle || canBuildTemple) {
					MapFields [fieldId].SetFocus (true, onclickAction);
				}

				break;
			case BuildingType.Temple:
				if (canBuildSanctuary) {
					MapFields [fieldId].SetFocus (true, onclickAction);
				}
				
				break;
			}

		}
	}



	/// <summary>
	/// Focuses the player's own fields that hold the given building type. Only House, TradeHouse
	/// and Temple are matched. It does not call RemoveAllFocus, so any focus set before stays on
	/// the other fields.
	/// </summary>
	public void FocusFieldsWithBuildings(Player player, BuildingType building, Action<int> onclickAction){
		SpriteBlocker.SetActive (true);
		var game = GlobalGameManager.Instance.GetCurrentGameData ().Data;
		foreach (var fieldId in player.OwnedFields) {
			MapField field = game.Map.FieldsAsList [fieldId];
			switch (field.Building) {
			case BuildingType.House:
				if (building == BuildingType.House) {
					MapFields [fieldId].SetFocus (true, onclickAction);
				}
				break;
			case BuildingType.TradeHouse:
				if (building == BuildingType.TradeHouse) {
					MapFields [fieldId].SetFocus (true, onclickAction);
				}
				break;
			case BuildingType.Temple:
				if (building == BuildingType.Temple) {
					MapFields [fieldId].SetFocus (true, onclickAction);
				}
				break;
			}

		}
	}
		
	/// <summary>
	/// The promise resolves when the zoom tween ends. Everything runs after a 0.1 s delay, so the
	/// field position and camera state are read only then.
	/// </summary>
	public Promises.Promise GoToField(int selectedFieldId){
		Promises.Deferred def = new Promises.Deferred ();
		Run.After (0.1f, () => {
			var camcomponent = Camera.main.GetComponent<BitBenderGames.MobileTouchCamera> ();
			Vector3 neweCoordinate = new Vector3 (MapFields [selectedFieldId].transform.position.x, MapFields [selectedFieldId].transform.position.y, Camera.main.transform.position.z);
			Go.to (Camera.main.transform, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig ().position (neweCoordinate));
			// Zooms to just above the camera's minimum zoom, the same close-up used by the
			// shortcut flows below.
			Go.to (camcomponent, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig().floatProp("CamZoom", camcomponent.CamZoomMin + 0.5f).onComplete((AbstractGoTween tween)=>{
				def.Resolve();
			}));
		});
		return def.Promise();
	}

	/// <summary>
	/// With fieldfocus -1, the player picks a source field: an owned field with bridges, at least
	/// one of them still locked. With a field id, the locked bridge partners of that field are
	/// focused as targets.
	/// </summary>
	public void FocusBridgeFields(Player player, Action<int> onclickAction, int fieldfocus){
		RemoveAllFocus ();
		SpriteBlocker.SetActive (true);
		var game = GlobalGameManager.Instance.GetCurrentGameData ().Data;
		if (fieldfocus == -1) {
			foreach (var fieldId in player.OwnedFields) {
				MapField field = game.Map.FieldsAsList [fieldId];
				if (field.BridgesIds.Count > 0) {
					int amountOfUnlocks = 0;
					foreach (KeyValuePair<int,bool> lockpair in field.Locked) {
						if (!lockpair.Value) {
							amountOfUnlocks++;
						}
					}
					// Example: 2 bridges with 1 unlocked gives 1 < 2, so the field is focused.
					// With both unlocked it is skipped.
					if (amountOfUnlocks >= field.BridgesIds.Count) {
						continue;
					}
					MapFields [fieldId].SetFocus (true, onclickAction);
				}

			}
		} else {
			var fromfield = game.Map.FieldsAsList [fieldfocus];
			foreach (var tofieldId in fromfield.BridgesIds) {
				// Only locked bridges are offered, since unlocking an open one would have no
				// effect.
				if (fromfield.Locked [tofieldId]) {
					MapFields [tofieldId].SetFocus (true, onclickAction);
				}

			}
		}
	}

	/// <summary>
	/// Focuses every field in teleport range with no cost filtering.
	/// </summary>
	public void FocusTeleportableFields(Player player, Action<int> onclickAction){
		RemoveAllFocus ();
		SpriteBlocker.SetActive (true);
		var game = GlobalGameManager.Instance.GetCurrentGameData ().Data;
		foreach (var fieldId in player.FieldsInTeleportRange) {
			MapFields [fieldId].SetFocus (true, onclickAction);
		}
	}

	/// <summary>
	/// Focuses exactly the given ids, clearing all earlier focus first.
	/// </summary>
	public void FocusFields(List<int> fieldIds, Action<int> onclickAction){
		RemoveAllFocus ();
		SpriteBlocker.SetActive (true);
		foreach (var fieldId in fieldIds) {
			MapFields [fieldId].SetFocus (true, onclickAction);
		}
	}


	/// <summary>
	/// Attaches direct-click shortcuts to map fields without highlighting them (SetFocus with
	/// false). The mermaid faction action is set up first; if the end-turn button is interactable
	/// it stops there. Otherwise the upgrade, castle faction action and terraform or build
	/// shortcuts are added too. Reject paths call this method again to restore the shortcuts.
	/// </summary>
	public void SetAllShortcuts(Player player,Game game){
		RemoveAllFocus ();
		//set all normal shortcuts---------------------------------------------------------------
		//build Dragon Son
		if (player.Faction == FactionType.Mermaids) {
			for (int i = 0; i < player.AdditionalActions.Count; i++) {
				var action = player.AdditionalActions [i];
				// Only the first faction action is checked, because of the break below. The
				// closures capture i, and since the loop ends at once, i keeps that action's index
				// when they run later.
				if (action.Marker == MarkerType.FactionAction) {
					if (PreconditionController.CheckAllPreconditions (action, game, player)) {
						var fields = MapController.GetMermaidRiverConnectionFields (game, player, false);
						// On confirm, the screens are closed and the camera is returned first.
						// Then the special action by index and the chosen field (mermaidfield) are
						// requested in that order, and the shortcuts are rebuilt.
						Action confirmmermaidAction = delegate {
							zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play ("ExitAllPlayerScreens", () => {
								zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToOverview ().Done (() => {
									InteractionMermaidCityConnectionActionCommand.DoInOne = true;    
									zfMonoBehaviourSingleton<MessageManager>.Instance.RequestSpecialAction (player.Id, i, false);
									zfMonoBehaviourSingleton<MessageManager>.Instance.RequestCompleteChooseInteger (mermaidfield, player.Id);
									SetAllShortcuts (player, game);
								});
							});
						};
						Action rejectmermaidAction = delegate {
							zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play ("ExitAllPlayerScreens", () => {
								zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToOverview ().Done (() => {
									SetAllShortcuts (player, game);
								});
							});
						};
						// Stores the clicked field for the confirm callback, highlights it, flies
						// to it, and only then opens the confirm screen.
						Action<int> selectmermaidfield = delegate(int fieldid) {
							mermaidfield = fieldid;
							zfMonoBehaviourSingleton<MapGOManager>.Instance.AnimateField (mermaidfield);

							zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToField (mermaidfield).Done (() => {
								zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play ("EnterPlayerScreenConfirm");
								zfMonoBehaviourSingleton<ConfirmViewManager>.Instance.Init (confirmmermaidAction, rejectmermaidAction, string.Empty, string.Empty);
							});
						};
						foreach (var fieldId in fields) {
							MapFields[fieldId].SetFocus(false, selectmermaidfield);
						}
					}
					break;

				}

			}
		}
		//cancel if endturn is possible
		if (zfMonoBehaviourSingleton<LeftSideConsoleManager>.Instance.EndTurnButton.interactable) {
			return;
		}
		//end set all normal shortcuts
		var tradepossible = PreconditionController.CheckAllPreconditions (player.BuildTradeHouseAction, game, player);
		var templepossible = PreconditionController.CheckAllPreconditions (player.BuildTempleAction, game, player);
		var sanctuarypossible = PreconditionController.CheckAllPreconditions (player.BuildSanctuaryAction, game, player);
		var castlepossible =PreconditionController.CheckAllPreconditions (player.BuildCastleAction, game, player);

		// Handler for clicks on upgradable buildings. It picks the target building from the
		// current building and hands the cost on to CompleteExecuteUpgrade for the confirm screen.
		// Trade houses are checked again at click time, because temple and castle availability can
		// differ from when the shortcut was set.
		Action<int> normalUpgrade = delegate(int fieldId) {
			zfMonoBehaviourSingleton<MapGOManager>.Instance.AnimateField (fieldId);
			MapField field = game.Map.FieldsAsList [fieldId];
			BuildingType selectedBuildingType;
			Dictionary<RessourceType,int> costDictionary;
			if (field.Building == BuildingType.House) {
				selectedBuildingType = BuildingType.TradeHouse;
				costDictionary = new Dictionary<RessourceType,int>(player.BuildTradeHouseAction.PaymentDict);
				if (MapController.GetForeignNeighbors (game, fieldId, true).Count == 0) {
					// Same coin surcharge as in FocusUpgradableBuildings when the house has no
					// foreign neighbours.
					costDictionary[RessourceType.Coin] += ((garvoVo.Logic.RENRATRO.Model.Actions.UpgradeBuildingAction)player.BuildTradeHouseAction).NoNeighborCoinCost;
				}
				//substract ressoruces
				var pre = new MinRessourcesPrecondition {
					MinRessources = costDictionary
				};

				PreconditionController.EvaluatePrecondition(pre,game,player, true);
				CompleteExecuteUpgrade (player, selectedBuildingType, fieldId, costDictionary);
			} else if (field.Building == BuildingType.Temple) {
				selectedBuildingType = BuildingType.Sanctuary;
				costDictionary = new Dictionary<RessourceType,int>(player.BuildSanctuaryAction.PaymentDict);
				PreconditionController.CheckAllPreconditions(player.BuildSanctuaryAction, game, player);
				CompleteExecuteUpgrade (player, selectedBuildingType, fieldId, costDictionary);

			} else if (field.Building == BuildingType.TradeHouse) {
				//Castle or Temple

				var templePossibleNow = PreconditionController.CheckAllPreconditions (player.BuildTempleAction, game, player);
				var castlePossibleNow = PreconditionController.CheckAllPreconditions (player.BuildCastleAction, game, player);

				if (castlePossibleNow && (!templePossibleNow)) {
					selectedBuildingType = BuildingType.Castle;
					costDictionary = new Dictionary<RessourceType,int>(player.BuildCastleAction.PaymentDict);
					PreconditionController.CheckAllPreconditions(player.BuildCastleAction, game,player);
					CompleteExecuteUpgrade (player, selectedBuildingType, fieldId, costDictionary);
				} else if (templePossibleNow && (!castlePossibleNow)) {
					selectedBuildingType = BuildingType.Temple;
					costDictionary = new Dictionary<RessourceType,int>(player.BuildTempleAction.PaymentDict);
					PreconditionController.CheckAllPreconditions(player.BuildTempleAction,game, player);
					CompleteExecuteUpgrade (player, selectedBuildingType, fieldId, costDictionary);
				} else if (castlePossibleNow && templePossibleNow) {
					//select how to build
					zfMonoBehaviourSingleton<CastleTemplePanelManager>.Instance.Init (delegate {
						selectedBuildingType = BuildingType.Temple;
						costDictionary = new Dictionary<RessourceType, int> (player.BuildTempleAction.PaymentDict);
						PreconditionController.CheckAllPreconditions(player.BuildTempleAction,game, player);
						CompleteExecuteUpgrade (player, selectedBuildingType, fieldId, costDictionary);
					}, delegate {
						selectedBuildingType = BuildingType.Castle;
						costDictionary = new Dictionary<RessourceType,int>(player.BuildCastleAction.PaymentDict);
						PreconditionController.CheckAllPreconditions(player.BuildCastleAction,game, player);
						CompleteExecuteUpgrade (player, selectedBuildingType, fieldId, costDictionary);
					});
				} else {
					// Reached only if neither is possible at click time, for example when
					// resources changed after the shortcut was set.
					throw new Exception ("Can't buit either castle nor temple");
				}

			} else {
				// Only houses, temples and trade houses get this handler, so any other building
				// here throws.
				throw new Exception ("Cant upgrade " + field.Building);
			}
		};

		foreach (var fieldId in player.OwnedFields) {
			MapField field = game.Map.FieldsAsList [fieldId];
			switch (field.Building) {
			case BuildingType.House:
				if (tradepossible) {
					var goldneeded = new Dictionary<RessourceType, int> (player.BuildTradeHouseAction.PaymentDict);
					if (MapController.GetForeignNeighbors (game, field.Id, true).Count == 0) {
						goldneeded [RessourceType.Coin] += ((garvoVo.Logic.RENRATRO.Model.Actions.UpgradeBuildingAction)player.BuildTradeHouseAction).NoNeighborCoinCost;
					}
					if (PreconditionController.CheckRessourceAndPowerCosts(game,player,goldneeded, true)){
						MapFields[fieldId].SetFocus(false, normalUpgrade);
					}
				}
				break;
			case BuildingType.TradeHouse:
				if (templepossible || castlepossible) {
					MapFields[fieldId].SetFocus(false, normalUpgrade);
				}

				break;
			case BuildingType.Temple:
				if (sanctuarypossible) {
					MapFields[fieldId].SetFocus(false, normalUpgrade);
				}
				break;
			case BuildingType.Castle:
				// For these factions the castle field becomes a shortcut to the first faction
				// action. The break after the first FactionAction stops the search, so an
				// exhausted first action adds no shortcut. The closure's i stays at that index
				// because the loop ends right away.
				if (player.Faction == FactionType.Witches ||player.Faction == FactionType.Swarmlings || player.Faction == FactionType.Nomads || player.Faction == FactionType.ChaosMagicians || player.Faction == FactionType.Giants || player.Faction == FactionType.Auren) {
					//check if any free action usable
					for (int i = 0; i < player.AdditionalActions.Count; i++) {
						if (player.AdditionalActions [i].Marker == MarkerType.FactionAction) {
							if (!player.AdditionalActions [i].Exhausted) {
								//focus field
								MapFields [fieldId].SetFocus (false, delegate(int fieldid) {
									zfMonoBehaviourSingleton<MessageManager>.Instance.RequestSpecialAction (player.Id, i, false);    
								});
							}
							break;
						}
					}
				}
				break;
			}
		}
		// Shared by the terraform closures below. selectfieldAction sets it before the confirm
		// screen can call confirmAction.
		int selectedFieldId = 0;
		var camcomponent = Camera.main.GetComponent<BitBenderGames.MobileTouchCamera> ();
		// Runs after the overview flight. It sets the one-step flag for the faction's command and
		// turns touch camera control back on. It then requests the terraform, then the field, and
		// then the colour, the colour only for a plain Terraform action.
		Action<FieldColor> confirmAction = delegate(FieldColor color) {
			zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play ("ExitAllPlayerScreens", () => {
				zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToOverview ().Done (() => {
					if (player.Faction == FactionType.Riverwalkers) {
						InteractionRiverwalkerPlaceHouseCommand.doInOne = true;
					} else {
						InteractionChooseTerraformFieldCommand.doInOne = true;
					}
					camcomponent.enabled = true;
					zfMonoBehaviourSingleton<MessageManager>.Instance.RequestTerraform (player.Id);
					zfMonoBehaviourSingleton<MessageManager>.Instance.RequestCompleteChooseInteger (selectedFieldId, player.Id);
					if (player.TerraformAction.Type == ActionType.Terraform) {
						zfMonoBehaviourSingleton<MessageManager>.Instance.RequestCompleteChooseColor (color, player.Id);
					}
				});
			});
		};
		Action rejectAction = delegate {
			zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play ("ExitAllPlayerScreens", () => {
				zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToOverview ().Done (() => {
					camcomponent.enabled = true;
					SetAllShortcuts (player, game);
				});
			});
		};
		// Records the field, highlights it and flies the camera to it. Touch control is switched
		// off while the terraform screen is open, and confirm or reject switches it back on.
		Action<int> selectfieldAction = delegate(int fieldId) {
			selectedFieldId = fieldId;
			zfMonoBehaviourSingleton<MapGOManager>.Instance.AnimateField (fieldId);
			Vector3 neweCoordinate = new Vector3 (zfMonoBehaviourSingleton<MapGOManager>.Instance.MapFields [fieldId].transform.position.x, zfMonoBehaviourSingleton<MapGOManager>.Instance.MapFields [fieldId].transform.position.y, Camera.main.transform.position.z);
			Go.to (Camera.main.transform, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig ().position (neweCoordinate));
			Go.to (camcomponent, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig ().floatProp("CamZoom",camcomponent.CamZoomMin + 0.5f).onComplete((AbstractGoTween tween)=>{
				camcomponent.enabled = false;
				//draw please choose screen
				zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play ("EnterPlayerScreenTerraform");
				if (player.TerraformAction.Type == ActionType.Terraform) {

					var termaction = (garvoVo.Logic.RENRATRO.Model.Actions.TerraformAction)player.TerraformAction;
					zfMonoBehaviourSingleton<TerraformViewManager>.Instance.Init (player,game.Map.FieldsAsList [fieldId].Color, confirmAction, rejectAction, termaction);
				} else if (player.TerraformAction.Type == ActionType.TerraformToColor) {
					var termaction = (garvoVo.Logic.RENRATRO.Model.Actions.TerraformToColorAction)player.TerraformAction;
					zfMonoBehaviourSingleton<TerraformViewManager>.Instance.Init (player,game.Map.FieldsAsList [fieldId].Color, confirmAction, rejectAction, termaction);
				} else {
					// For any other action type, a TerraformToColorAction aimed at the field's
					// current colour is built, so the screen offers building without a colour
					// change.
					zfMonoBehaviourSingleton<TerraformViewManager>.Instance.Init (player,game.Map.FieldsAsList [fieldId].Color, confirmAction, rejectAction, new garvoVo.Logic.RENRATRO.Model.Actions.TerraformToColorAction{TargetColor = game.Map.FieldsAsList [fieldId].Color});
				}

			}));
		};
		if (player.Faction == FactionType.Riverwalkers) {
			//inrange+homecolor
			var riverwalkerFields = MapController.GetOpenFieldsInRiverwalkerRange (game, player,false);
			foreach (var fieldId in riverwalkerFields) {
				MapField field = game.Map.FieldsAsList [fieldId];
				MapFields [field.Id].SetFocus (false, selectfieldAction);
			}
		} else {

			var fields = new List<int> (player.OpenFieldsInRange);

			int normalShovelAmount = 1;
			if (player.Faction == FactionType.Giants) {
				// Giants pay two shovels here, as no free shovels are counted in this path.
				normalShovelAmount = 2;
				//free action
			}
			var normalShovelPay = PreconditionController.EvaluateCanAffordShovelPrecondition (new CanAffordShovelOrHousePrecondition{Amount = normalShovelAmount}, game, player);
			bool reservedColorPay = true;
			// The house counter is checked first: with 8 or more houses counted, no house is
			// possible at all.
			bool normalHousePay = player.Ressources [(int)RessourceType.HouseCounter] < 8 ? PreconditionController.CheckRessourceAndPowerCosts (game, player, player.BuildHouseAction.PaymentDict, true) : false;

			bool reservedColorInReach = false;
			if (player.Faction == FactionType.Dragonlords) {
				int amountNeeded = 1;
				if (!MapController.HasNeighboringFieldOfFreeColor (game, player, ref reservedColorInReach)) {
					amountNeeded = 2;
				} 
				normalShovelPay = player.Ressources [(int)RessourceType.ManaBlue] + player.Ressources [(int)RessourceType.ManaBlack] + player.Ressources [(int)RessourceType.ManaRed] >= amountNeeded;
				//house
				reservedColorPay =  player.Ressources [(int)RessourceType.ManaBlue] + player.Ressources [(int)RessourceType.ManaBlack] + player.Ressources [(int)RessourceType.ManaRed] >= 2;
			}
			if (player.Faction == FactionType.Acolytes) {
				int amountNeeded = 3;
				if (!MapController.HasNeighboringFieldOfFreeColor (game, player, ref reservedColorInReach)) {
					amountNeeded = 4;
				} 
				normalShovelPay = player.Ressources [(int)RessourceType.Air] >= amountNeeded || player.Ressources [(int)RessourceType.Earth] >= amountNeeded || player.Ressources [(int)RessourceType.Fire] >= amountNeeded || !(player.Ressources [(int)RessourceType.Water] < amountNeeded);
				//house
				reservedColorPay = player.Ressources [(int)RessourceType.Air] >= 4 || player.Ressources [(int)RessourceType.Earth] >= 4 || player.Ressources [(int)RessourceType.Fire] >= 4 || !(player.Ressources [(int)RessourceType.Water] < 4);
			}
			var freecolor = player.Homefield;
			if (freecolor == FieldColor.Colorless) {
				freecolor = game.ColorToColorless;
			}


			// A free-colour field needs only a house, so it stays only while the house cost can be
			// paid.
			if (!normalHousePay) {
				//remove all colorless fields
				var torem = new List<int> ();
				foreach (var field in fields) {
					var mapfield = game.Map.FieldsAsList [field];
					if (mapfield.Color == freecolor) {
						torem.Add (field);
					}
				}
				foreach (var field in torem) {
					fields.Remove (field);
				}
			}
			// Without an affordable shovel, only free-colour fields remain.
			if (!normalShovelPay) {
				var torem = new List<int> ();
				//remove all non colorless fields
				foreach (var field in fields) {
					var mapfield = game.Map.FieldsAsList [field];
					if (mapfield.Color != freecolor) {
						torem.Add (field);
					}
				}
				foreach (var field in torem) {
					fields.Remove (field);
				}
			}
			if (!reservedColorPay) {
				//remove all fields with reserved colors
				var torem = new List<int> ();
				foreach (var field in fields) {
					var mapfield = game.Map.FieldsAsList [field];
					if (game.ReservedColors.Contains(mapfield.Color)) {
						torem.Add (field);
					}
				}
				foreach (var field in torem) {
					fields.Remove (field);
				}
			}



			// Teleport targets are added in this path whatever the round state. The coin route
			// also needs the house cost to be payable, and the shovel route always adds
			// ShovelWorkerCost, since no free shovels are counted here.
			if (player.Faction == FactionType.Dwarves || player.Faction == FactionType.Fakirs) {

				bool goldpayment = false;
				bool freeshovelpayment = false;
				Dictionary<RessourceType, int> cost = new Dictionary<RessourceType, int> (player.TeleportCost);
				if (!cost.ContainsKey (RessourceType.Worker)) {
					cost [RessourceType.Worker] = 0;
				}
				cost [RessourceType.Worker]++;
				if (!cost.ContainsKey (RessourceType.Coin)) {
					cost [RessourceType.Coin] = 0;
				}
				cost [RessourceType.Coin] += 2;

				if (PreconditionController.CheckRessourceAndPowerCosts (game, player, cost, true) && normalHousePay){
					goldpayment = true;
				}
				cost = new Dictionary<RessourceType, int> (player.TeleportCost);
				if (!cost.ContainsKey (RessourceType.Worker)) {
					cost [RessourceType.Worker] = 0;
				}
				cost [RessourceType.Worker] += player.ShovelWorkerCost;
				if (PreconditionController.CheckRessourceAndPowerCosts (game, player, cost, true)) {
					freeshovelpayment = true;
				}
				foreach (var fieldId in player.FieldsInTeleportRange) {
					MapField field = game.Map.FieldsAsList [fieldId];
					if (field.Color == freecolor && goldpayment) {
						fields.Add (fieldId);
					} else if (field.Color != freecolor && freeshovelpayment) {
						fields.Add (fieldId);
					}
				}

			}
			// Fields get the click handler without a highlight, matching the other shortcuts.
			foreach (var fieldId in fields) {
				MapField field = game.Map.FieldsAsList [fieldId];
				MapFields [field.Id].SetFocus (false, selectfieldAction);
			}
		}
	}

	/// <summary>
	/// Flies to the selected building, disables touch camera control, and shows a confirm screen
	/// with the localized upgrade text and cost. On confirm it sets the one-step flag and requests
	/// the upgrade and then the field. On reject it rebuilds the shortcuts.
	/// </summary>
	void CompleteExecuteUpgrade(garvoVo.Logic.RENRATRO.Model.Player player, BuildingType selectedBuildingType,int selectedFieldId, Dictionary<RessourceType,int> costDictionary)
	{
		var camcomponent = Camera.main.GetComponent<BitBenderGames.MobileTouchCamera> ();
		var game = GlobalGameManager.Instance.GetCurrentGameData ().Data;
		Action confirmAction = delegate {
			zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play ("ExitAllPlayerScreens", () => {
				zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToOverview ().Done (() => {
					InteractionChoseBuildingToUpgradeCommand.executingInOne = true;
					camcomponent.enabled = true;
					zfMonoBehaviourSingleton<MessageManager>.Instance.RequestUpgradeBuilding (player.Id, selectedBuildingType);
					zfMonoBehaviourSingleton<MessageManager>.Instance.RequestCompleteChooseInteger (selectedFieldId, player.Id);
				});
			});
		};
		Action rejectAction = delegate {
			zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play ("ExitAllPlayerScreens", () => {
				zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToOverview ().Done (() => {
					SetAllShortcuts(player, game);
					camcomponent.enabled = true;
				});
			});
		};
		Vector3 neweCoordinate = new Vector3 (zfMonoBehaviourSingleton<MapGOManager>.Instance.MapFields [selectedFieldId].transform.position.x, zfMonoBehaviourSingleton<MapGOManager>.Instance.MapFields [selectedFieldId].transform.position.y, Camera.main.transform.position.z);
		Go.to (Camera.main.transform, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig().position(neweCoordinate));
		Go.to (camcomponent, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig().floatProp("CamZoom", camcomponent.CamZoomMin + 0.5f).onComplete((AbstractGoTween tween)=>{
			camcomponent.enabled = false;
			zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("EnterPlayerScreenConfirm");
			var description = string.Format(ScriptLocalization.Get ("UpgradeDescription"),ScriptLocalization.Get (selectedBuildingType.ToString ()));
			// The cost string also includes the round's extra action cost, taken from the game's
			// round description.
			var paystring = CostStringCreator.Instance.CreateCompleteCostString (costDictionary,game.RoundDescription.AdditionalActionCostAsArray);

			zfMonoBehaviourSingleton<ConfirmViewManager>.Instance.Init(confirmAction, rejectAction, description, paystring);
		}));

	}
}
