/*
 * Keeps references to prefab GameObjects, Sprites and one Sprite array, and hands them out through
 * lookup methods keyed by FactionType, BuildingType, Map.FieldColor, RessourceType, six river
 * flags or small integer ids. Nothing in this class assigns the public fields, so their values
 * come from Unity's serialization of the component. Each lookup is a switch that returns one field
 * and ends in a System.Exception naming the key when no case matches, so an unknown key fails
 * loudly while an empty slot comes back as null. GetBuilding, GetPriestColor and GetMeepleColor
 * are the only methods that read game state, through GetCurrentGameData().Data on
 * zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>, and only for the colorless
 * factions or colours. No method writes a field, so the getters can be called in any order.
 */
using garvoVo;
using garvoVo.Logic.RENRATRO.Model;
using Map = garvoVo.Logic.RENRATRO.Model.Map;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Derives from zfMonoBehaviourSingleton&lt;PrefabHolder&gt;, the same generic base that the game
/// data is read through below. The fields are grouped under the banner comments. Several groups are
/// parallel sets of twenty faction slots or nine or ten colour slots, and each of those sets has a
/// matching getter further down. Adding a faction or colour therefore means a new field plus a new
/// case in every getter that covers that set; otherwise the new key reaches that getter's
/// exception.
/// </summary>
public class PrefabHolder : zfMonoBehaviourSingleton<PrefabHolder>
{
	//############################################################
	//Maps
	public UnityEngine.GameObject Map_FancyBit;
	/// <summary>
	/// One tile prefab for each of the nine terrain colours, returned by GetTile. There is no slot
	/// for Colorless or None, and GetTile throws for those values.
	/// </summary>
	public UnityEngine.GameObject MapTileDesert;
	public UnityEngine.GameObject MapTileField;
	public UnityEngine.GameObject MapTileForest;
	public UnityEngine.GameObject MapTileIce;
	public UnityEngine.GameObject MapTileLake;
	public UnityEngine.GameObject MapTileMountains;
	public UnityEngine.GameObject MapTileSwamp;
	public UnityEngine.GameObject MapTileVolcano;
	public UnityEngine.GameObject MapTileWasteland;
	/// <summary>
	/// River tile variants. The digits after River_ list which of GetRiverTile's flags river0 to
	/// river5 are true, in ascending order, so River_1_3_5 is returned exactly when river1, river3
	/// and river5 are set and the other three flags are clear. There are 38 variants, so many of
	/// the 63 non-empty flag patterns have no prefab of their own.
	/// </summary>
	public UnityEngine.GameObject River_0;  
    public UnityEngine.GameObject River_0_1;  
    public UnityEngine.GameObject River_0_1_2;  
    public UnityEngine.GameObject River_0_1_3;  
    public UnityEngine.GameObject River_0_1_3_5;  
    public UnityEngine.GameObject River_0_1_4;  
    public UnityEngine.GameObject River_0_1_4_5;  
    public UnityEngine.GameObject River_0_2;  
    public UnityEngine.GameObject River_0_2_3;  
    public UnityEngine.GameObject River_0_2_4;  
    public UnityEngine.GameObject River_0_2_3_4;  
    public UnityEngine.GameObject River_0_2_5;  
    public UnityEngine.GameObject River_0_3;  
    public UnityEngine.GameObject River_0_3_4;  
    public UnityEngine.GameObject River_0_4;  
    public UnityEngine.GameObject River_1;  
    public UnityEngine.GameObject River_1_2;  
    public UnityEngine.GameObject River_1_2_3_5;  
    public UnityEngine.GameObject River_1_2_4;  
    public UnityEngine.GameObject River_1_3_4;  
    public UnityEngine.GameObject River_1_3_5;  
    public UnityEngine.GameObject River_1_3;  
    public UnityEngine.GameObject River_1_3_4_5;  
    public UnityEngine.GameObject River_1_4;  
    public UnityEngine.GameObject River_1_4_5;  
    public UnityEngine.GameObject River_1_5;  
    public UnityEngine.GameObject River_2;  
    public UnityEngine.GameObject River_2_3;  
    public UnityEngine.GameObject River_2_3_4;  
    public UnityEngine.GameObject River_2_3_4_5;  
    public UnityEngine.GameObject River_2_3_5;  
    public UnityEngine.GameObject River_2_4;  
    public UnityEngine.GameObject River_2_4_5;  
    public UnityEngine.GameObject River_2_5;  
    public UnityEngine.GameObject River_3;  
    public UnityEngine.GameObject River_3_5;  
    public UnityEngine.GameObject River_4;  
    public UnityEngine.GameObject River_5;  
    /// <summary>
    /// The three bridge prefabs have no getter in this class and are reachable only as public
    /// fields.
    /// </summary>
    public UnityEngine.GameObject BridgeRight;  
    public UnityEngine.GameObject BridgeLeft;  
    public UnityEngine.GameObject BridgeUp;  

	//############################################################
	//Colored Buildings
	public UnityEngine.GameObject Castle_Colorless;
	public UnityEngine.GameObject House_Colorless;
	public UnityEngine.GameObject Sanctuary_Colorless;
	public UnityEngine.GameObject Temple_Colorless;
	public UnityEngine.GameObject Tradehouse_Colorless;
	public UnityEngine.GameObject Castle_Desert;
	public UnityEngine.GameObject House_Desert;
	public UnityEngine.GameObject Sanctuary_Desert;
	public UnityEngine.GameObject Temple_Desert;
	public UnityEngine.GameObject Tradehouse_Desert;
	public UnityEngine.GameObject Castle_Field;
	public UnityEngine.GameObject House_Field;
	public UnityEngine.GameObject Sanctuary_Field;
	public UnityEngine.GameObject Temple_Field;
	public UnityEngine.GameObject Tradehouse_Field;
	public UnityEngine.GameObject Castle_Forest;
	public UnityEngine.GameObject House_Forest;
	public UnityEngine.GameObject Sanctuary_Forest;
	public UnityEngine.GameObject Temple_Forest;
	public UnityEngine.GameObject Tradehouse_Forest;
	public UnityEngine.GameObject Castle_Ice;
	public UnityEngine.GameObject House_Ice;
	public UnityEngine.GameObject Sanctuary_Ice;
	public UnityEngine.GameObject Temple_Ice;
	public UnityEngine.GameObject Tradehouse_Ice;
	public UnityEngine.GameObject Castle_Lake;
	public UnityEngine.GameObject House_Lake;
	public UnityEngine.GameObject Sanctuary_Lake;
	public UnityEngine.GameObject Temple_Lake;
	public UnityEngine.GameObject Tradehouse_Lake;
	public UnityEngine.GameObject Castle_Mountain;
	public UnityEngine.GameObject House_Mountain;
	public UnityEngine.GameObject Sanctuary_Mountain;
	public UnityEngine.GameObject Temple_Mountain;
	public UnityEngine.GameObject Tradehouse_Mountain;
	public UnityEngine.GameObject Castle_Swamp;
	public UnityEngine.GameObject House_Swamp;
	public UnityEngine.GameObject Sanctuary_Swamp;
	public UnityEngine.GameObject Temple_Swamp;
	public UnityEngine.GameObject Tradehouse_Swamp;
	public UnityEngine.GameObject Castle_Volcano;
	public UnityEngine.GameObject House_Volcano;
	public UnityEngine.GameObject Sanctuary_Volcano;
	public UnityEngine.GameObject Temple_Volcano;
	public UnityEngine.GameObject Tradehouse_Volcano;
	public UnityEngine.GameObject Castle_Wasteland;
	public UnityEngine.GameObject House_Wasteland;
	public UnityEngine.GameObject Sanctuary_Wasteland;
	public UnityEngine.GameObject Temple_Wasteland;
	public UnityEngine.GameObject Tradehouse_Wasteland;

	//#############################################
	//Faction Images
	public UnityEngine.Sprite FactionImage_Acolytes;
	public UnityEngine.Sprite FactionImage_Alchemists;
	public UnityEngine.Sprite FactionImage_Auren;
	public UnityEngine.Sprite FactionImage_ChaosMagicians;
	public UnityEngine.Sprite FactionImage_Cultists;
	public UnityEngine.Sprite FactionImage_Darklings;
	public UnityEngine.Sprite FactionImage_Dragonlords;
	public UnityEngine.Sprite FactionImage_Dwarves;
	public UnityEngine.Sprite FactionImage_Engineers;
	public UnityEngine.Sprite FactionImage_Fakirs;
	public UnityEngine.Sprite FactionImage_Giants;
	public UnityEngine.Sprite FactionImage_Halflings;
	public UnityEngine.Sprite FactionImage_IceMaidens;
	public UnityEngine.Sprite FactionImage_Mermaids;
	public UnityEngine.Sprite FactionImage_Nomads;
	public UnityEngine.Sprite FactionImage_Riverwalkers;
	public UnityEngine.Sprite FactionImage_Shapeshifters;
	public UnityEngine.Sprite FactionImage_Swarmlings;
	public UnityEngine.Sprite FactionImage_Witches;
	public UnityEngine.Sprite FactionImage_Yetis;
	public UnityEngine.Sprite FactionImage_None;

    //#############################################
    //Animations
    public UnityEngine.GameObject AnimationObject_Acolytes;
    public UnityEngine.GameObject AnimationObject_Alchemists;
    public UnityEngine.GameObject AnimationObject_Auren;
    public UnityEngine.GameObject AnimationObject_ChaosMagicians;
    public UnityEngine.GameObject AnimationObject_Cultists;
    public UnityEngine.GameObject AnimationObject_Darklings;
    public UnityEngine.GameObject AnimationObject_Dragonlords;
    public UnityEngine.GameObject AnimationObject_Dwarves;
    public UnityEngine.GameObject AnimationObject_Engineers;
    public UnityEngine.GameObject AnimationObject_Fakirs;
    public UnityEngine.GameObject AnimationObject_Giants;
    public UnityEngine.GameObject AnimationObject_Halflings;
    public UnityEngine.GameObject AnimationObject_IceMaidens;
    public UnityEngine.GameObject AnimationObject_Mermaids;
    public UnityEngine.GameObject AnimationObject_Nomads;
    public UnityEngine.GameObject AnimationObject_Riverwalkers;
    public UnityEngine.GameObject AnimationObject_Shapeshifters;
    public UnityEngine.GameObject AnimationObject_Swarmlings;
    public UnityEngine.GameObject AnimationObject_Witches;
    public UnityEngine.GameObject AnimationObject_Yetis;

	//#############################################
	//RoundScroll
	public UnityEngine.GameObject RoundScroll_0;
	public UnityEngine.GameObject RoundScroll_1;
	public UnityEngine.GameObject RoundScroll_2;
	public UnityEngine.GameObject RoundScroll_3;
	public UnityEngine.GameObject RoundScroll_4;
	public UnityEngine.GameObject RoundScroll_5;
	public UnityEngine.GameObject RoundScroll_6;
	public UnityEngine.GameObject RoundScroll_7;
	public UnityEngine.GameObject RoundScroll_8;
	public UnityEngine.GameObject RoundScroll_9;

	//#############################################
	//Color
	public UnityEngine.Sprite FieldColor_Desert;
	public UnityEngine.Sprite FieldColor_Fields;
	public UnityEngine.Sprite FieldColor_Forest;
	public UnityEngine.Sprite FieldColor_Ice;
	public UnityEngine.Sprite FieldColor_Lake;
	public UnityEngine.Sprite FieldColor_Mountain;
	public UnityEngine.Sprite FieldColor_Swamp;
	public UnityEngine.Sprite FieldColor_Volcano;
	public UnityEngine.Sprite FieldColor_Wasteland;
	public UnityEngine.Sprite FieldColorButton_Desert;
	public UnityEngine.Sprite FieldColorButton_Fields;
	public UnityEngine.Sprite FieldColorButton_Forest;
	public UnityEngine.Sprite FieldColorButton_Ice;
	public UnityEngine.Sprite FieldColorButton_Lake;
	public UnityEngine.Sprite FieldColorButton_Mountain;
	public UnityEngine.Sprite FieldColorButton_Swamp;
	public UnityEngine.Sprite FieldColorButton_Volcano;
	public UnityEngine.Sprite FieldColorButton_Wasteland;

	//#############################################
	//Feats
	public UnityEngine.GameObject FeatAuren;
	public UnityEngine.GameObject FeatChaosMagicians;
	public UnityEngine.GameObject FeatEngineers;
	public UnityEngine.GameObject FeatGiants;
	public UnityEngine.GameObject FeatMermaids;
	public UnityEngine.GameObject FeatNomads;
	public UnityEngine.GameObject FeatShapeshifters;
	public UnityEngine.GameObject FeatSwarmlings;
	public UnityEngine.GameObject FeatWitches;

	//#############################################
	//Ressourcen
	public UnityEngine.GameObject RessourceVignette_Coin;
	public UnityEngine.GameObject RessourceVignette_Worker;
	public UnityEngine.GameObject RessourceVignette_Priest;
	/// <summary>
	/// A single slot shared by the three resource types ManaBlack, ManaBlue and ManaRed in
	/// GetRessourceVignette.
	/// </summary>
	public UnityEngine.GameObject RessourceVignette_Mana;
	public UnityEngine.GameObject RessourceVignette_ManaBurn;
	public UnityEngine.GameObject RessourceVignette_CultAir;
	public UnityEngine.GameObject RessourceVignette_CultEarth;
	public UnityEngine.GameObject RessourceVignette_CultWater;
	public UnityEngine.GameObject RessourceVignette_CultFire;
	public UnityEngine.GameObject RessourceVignette_Score;
	public UnityEngine.GameObject RessourceVignette_Bridge;
	public UnityEngine.GameObject RessourceVignette_Key;
	public UnityEngine.GameObject RessourceVignette_Shovel;


	//#############################################
	//Racenames
	public UnityEngine.GameObject RaceName_Acolytes;
	public UnityEngine.GameObject RaceName_Alchemists;
	public UnityEngine.GameObject RaceName_Auren;
	public UnityEngine.GameObject RaceName_ChaosMagicians;
	public UnityEngine.GameObject RaceName_Cultists;
	public UnityEngine.GameObject RaceName_Darklings;
	public UnityEngine.GameObject RaceName_Dragonlords;
	public UnityEngine.GameObject RaceName_Dwarves;
	public UnityEngine.GameObject RaceName_Engineers;
	public UnityEngine.GameObject RaceName_Fakirs;
	public UnityEngine.GameObject RaceName_Giants;
	public UnityEngine.GameObject RaceName_Halflings;
	public UnityEngine.GameObject RaceName_IceMaidens;
	public UnityEngine.GameObject RaceName_Mermaids;
	public UnityEngine.GameObject RaceName_Nomads;
	public UnityEngine.GameObject RaceName_Riverwalkers;
	public UnityEngine.GameObject RaceName_Shapeshifters;
	public UnityEngine.GameObject RaceName_Swarmlings;
	public UnityEngine.GameObject RaceName_Witches;
	public UnityEngine.GameObject RaceName_Yetis;

	//#############################################
	//Terraform Upgrades
	public UnityEngine.GameObject TerraformUpgrade_Acolytes;
	public UnityEngine.GameObject TerraformUpgrade_Alchemists;
	public UnityEngine.GameObject TerraformUpgrade_Auren;
	public UnityEngine.GameObject TerraformUpgrade_ChaosMagicians;
	public UnityEngine.GameObject TerraformUpgrade_Cultists;
	public UnityEngine.GameObject TerraformUpgrade_Darklings;
	public UnityEngine.GameObject TerraformUpgrade_Dragonlords;
	public UnityEngine.GameObject TerraformUpgrade_Dwarves;
	public UnityEngine.GameObject TerraformUpgrade_Engineers;
	public UnityEngine.GameObject TerraformUpgrade_Fakirs;
	public UnityEngine.GameObject TerraformUpgrade_Giants;
	public UnityEngine.GameObject TerraformUpgrade_Halflings;
	public UnityEngine.GameObject TerraformUpgrade_IceMaidens;
	public UnityEngine.GameObject TerraformUpgrade_Mermaids;
	public UnityEngine.GameObject TerraformUpgrade_Nomads;
	public UnityEngine.GameObject TerraformUpgrade_Riverwalkers;
	public UnityEngine.GameObject TerraformUpgrade_Shapeshifters;
	public UnityEngine.GameObject TerraformUpgrade_Swarmlings;
	public UnityEngine.GameObject TerraformUpgrade_Witches;
	public UnityEngine.GameObject TerraformUpgrade_Yetis;

	//#############################################
	//Ship Upgrades
	public UnityEngine.GameObject ShipUpgrade_Acolytes;
	public UnityEngine.GameObject ShipUpgrade_Alchemists;
	public UnityEngine.GameObject ShipUpgrade_Auren;
	public UnityEngine.GameObject ShipUpgrade_ChaosMagicians;
	public UnityEngine.GameObject ShipUpgrade_Cultists;
	public UnityEngine.GameObject ShipUpgrade_Darklings;
	public UnityEngine.GameObject ShipUpgrade_Dragonlords;
	public UnityEngine.GameObject ShipUpgrade_Dwarves;
	public UnityEngine.GameObject ShipUpgrade_Engineers;
	public UnityEngine.GameObject ShipUpgrade_Fakirs;
	public UnityEngine.GameObject ShipUpgrade_Giants;
	public UnityEngine.GameObject ShipUpgrade_Halflings;
	public UnityEngine.GameObject ShipUpgrade_IceMaidens;
	public UnityEngine.GameObject ShipUpgrade_Mermaids;
	public UnityEngine.GameObject ShipUpgrade_Nomads;
	public UnityEngine.GameObject ShipUpgrade_Riverwalkers;
	public UnityEngine.GameObject ShipUpgrade_Shapeshifters;
	public UnityEngine.GameObject ShipUpgrade_Swarmlings;
	public UnityEngine.GameObject ShipUpgrade_Witches;
	public UnityEngine.GameObject ShipUpgrade_Yetis;

	//#############################################
	//Feats
	public UnityEngine.GameObject Feat_Acolytes;
	public UnityEngine.GameObject Feat_Alchemists;
	public UnityEngine.GameObject Feat_Auren;
	public UnityEngine.GameObject Feat_ChaosMagicians;
	public UnityEngine.GameObject Feat_Cultists;
	public UnityEngine.GameObject Feat_Darklings;
	public UnityEngine.GameObject Feat_Dragonlords;
	public UnityEngine.GameObject Feat_Dwarves;
	public UnityEngine.GameObject Feat_Engineers;
	public UnityEngine.GameObject Feat_Fakirs;
	public UnityEngine.GameObject Feat_Giants;
	public UnityEngine.GameObject Feat_Halflings;
	public UnityEngine.GameObject Feat_IceMaidens;
	public UnityEngine.GameObject Feat_Mermaids;
	public UnityEngine.GameObject Feat_Nomads;
	public UnityEngine.GameObject Feat_Riverwalkers;
	public UnityEngine.GameObject Feat_Shapeshifters;
	public UnityEngine.GameObject Feat_Swarmlings;
	public UnityEngine.GameObject Feat_Witches;
	public UnityEngine.GameObject Feat_Yetis;

	//#############################################
	//Priest
	public UnityEngine.Sprite Priest_Colorless;
	public UnityEngine.Sprite Priest_Desert;
	public UnityEngine.Sprite Priest_Fields;
	public UnityEngine.Sprite Priest_Forest;
	public UnityEngine.Sprite Priest_Ice;
	public UnityEngine.Sprite Priest_Lake;
	public UnityEngine.Sprite Priest_Mountain;
	public UnityEngine.Sprite Priest_Swamp;
	public UnityEngine.Sprite Priest_Volcano;
	public UnityEngine.Sprite Priest_Wasteland;

	//#############################################
	//Meeple
	public UnityEngine.Sprite Meeple_Colorless;
	public UnityEngine.Sprite Meeple_Desert;
	public UnityEngine.Sprite Meeple_Fields;
	public UnityEngine.Sprite Meeple_Forest;
	public UnityEngine.Sprite Meeple_Ice;
	public UnityEngine.Sprite Meeple_Lake;
	public UnityEngine.Sprite Meeple_Mountain;
	public UnityEngine.Sprite Meeple_Swamp;
	public UnityEngine.Sprite Meeple_Volcano;
	public UnityEngine.Sprite Meeple_Wasteland;

	//#############################################
	//Buildings
	public UnityEngine.GameObject Sanctuary_Acolytes;
	public UnityEngine.GameObject Sanctuary_Alchemists;
	public UnityEngine.GameObject Sanctuary_Auren;
	public UnityEngine.GameObject Sanctuary_ChaosMagicians;
	public UnityEngine.GameObject Sanctuary_Cultists;
	public UnityEngine.GameObject Sanctuary_Darklings;
	public UnityEngine.GameObject Sanctuary_Dragonlords;
	public UnityEngine.GameObject Sanctuary_Dwarves;
	public UnityEngine.GameObject Sanctuary_Engineers;
	public UnityEngine.GameObject Sanctuary_Fakirs;
	public UnityEngine.GameObject Sanctuary_Giants;
	public UnityEngine.GameObject Sanctuary_Halflings;
	public UnityEngine.GameObject Sanctuary_IceMaidens;
	public UnityEngine.GameObject Sanctuary_Mermaids;
	public UnityEngine.GameObject Sanctuary_Nomads;
	public UnityEngine.GameObject Sanctuary_Riverwalkers;
	public UnityEngine.GameObject Sanctuary_Shapeshifters;
	public UnityEngine.GameObject Sanctuary_Swarmlings;
	public UnityEngine.GameObject Sanctuary_Witches;
	public UnityEngine.GameObject Sanctuary_Yetis;
	public UnityEngine.GameObject Temple_Acolytes;
	public UnityEngine.GameObject Temple_Alchemists;
	public UnityEngine.GameObject Temple_Auren;
	public UnityEngine.GameObject Temple_ChaosMagicians;
	public UnityEngine.GameObject Temple_Cultists;
	public UnityEngine.GameObject Temple_Darklings;
	public UnityEngine.GameObject Temple_Dragonlords;
	public UnityEngine.GameObject Temple_Dwarves;
	public UnityEngine.GameObject Temple_Engineers;
	public UnityEngine.GameObject Temple_Fakirs;
	public UnityEngine.GameObject Temple_Giants;
	public UnityEngine.GameObject Temple_Halflings;
	public UnityEngine.GameObject Temple_IceMaidens;
	public UnityEngine.GameObject Temple_Mermaids;
	public UnityEngine.GameObject Temple_Nomads;
	public UnityEngine.GameObject Temple_Riverwalkers;
	public UnityEngine.GameObject Temple_Shapeshifters;
	public UnityEngine.GameObject Temple_Swarmlings;
	public UnityEngine.GameObject Temple_Witches;
	public UnityEngine.GameObject Temple_Yetis;
	public UnityEngine.GameObject Castle_Acolytes;
	public UnityEngine.GameObject Castle_Alchemists;
	public UnityEngine.GameObject Castle_Auren;
	public UnityEngine.GameObject Castle_ChaosMagicians;
	public UnityEngine.GameObject Castle_Cultists;
	public UnityEngine.GameObject Castle_Darklings;
	public UnityEngine.GameObject Castle_Dragonlords;
	public UnityEngine.GameObject Castle_Dwarves;
	public UnityEngine.GameObject Castle_Engineers;
	public UnityEngine.GameObject Castle_Fakirs;
	public UnityEngine.GameObject Castle_Giants;
	public UnityEngine.GameObject Castle_Halflings;
	public UnityEngine.GameObject Castle_IceMaidens;
	public UnityEngine.GameObject Castle_Mermaids;
	public UnityEngine.GameObject Castle_Nomads;
	public UnityEngine.GameObject Castle_Riverwalkers;
	public UnityEngine.GameObject Castle_Shapeshifters;
	public UnityEngine.GameObject Castle_Swarmlings;
	public UnityEngine.GameObject Castle_Witches;
	public UnityEngine.GameObject Castle_Yetis;
	public UnityEngine.GameObject Tradehouse_Acolytes;
	public UnityEngine.GameObject Tradehouse_Alchemists;
	public UnityEngine.GameObject Tradehouse_Auren;
	public UnityEngine.GameObject Tradehouse_ChaosMagicians;
	public UnityEngine.GameObject Tradehouse_Cultists;
	public UnityEngine.GameObject Tradehouse_Darklings;
	public UnityEngine.GameObject Tradehouse_Dragonlords;
	public UnityEngine.GameObject Tradehouse_Dwarves;
	public UnityEngine.GameObject Tradehouse_Engineers;
	public UnityEngine.GameObject Tradehouse_Fakirs;
	public UnityEngine.GameObject Tradehouse_Giants;
	public UnityEngine.GameObject Tradehouse_Halflings;
	public UnityEngine.GameObject Tradehouse_IceMaidens;
	public UnityEngine.GameObject Tradehouse_Mermaids;
	public UnityEngine.GameObject Tradehouse_Nomads;
	public UnityEngine.GameObject Tradehouse_Riverwalkers;
	public UnityEngine.GameObject Tradehouse_Shapeshifters;
	public UnityEngine.GameObject Tradehouse_Swarmlings;
	public UnityEngine.GameObject Tradehouse_Witches;
	public UnityEngine.GameObject Tradehouse_Yetis;
	/// <summary>
	/// The house slots in this table are named HouseA_ and are read through GetHouseAPrefab. The
	/// House_* fields belong to the colour-keyed set.
	/// </summary>
	public UnityEngine.GameObject HouseA_Acolytes;
	public UnityEngine.GameObject HouseA_Alchemists;
	public UnityEngine.GameObject HouseA_Auren;
	public UnityEngine.GameObject HouseA_ChaosMagicians;
	public UnityEngine.GameObject HouseA_Cultists;
	public UnityEngine.GameObject HouseA_Darklings;
	public UnityEngine.GameObject HouseA_Dragonlords;
	public UnityEngine.GameObject HouseA_Dwarves;
	public UnityEngine.GameObject HouseA_Engineers;
	public UnityEngine.GameObject HouseA_Fakirs;
	public UnityEngine.GameObject HouseA_Giants;
	public UnityEngine.GameObject HouseA_Halflings;
	public UnityEngine.GameObject HouseA_IceMaidens;
	public UnityEngine.GameObject HouseA_Mermaids;
	public UnityEngine.GameObject HouseA_Nomads;
	public UnityEngine.GameObject HouseA_Riverwalkers;
	public UnityEngine.GameObject HouseA_Shapeshifters;
	public UnityEngine.GameObject HouseA_Swarmlings;
	public UnityEngine.GameObject HouseA_Witches;
	public UnityEngine.GameObject HouseA_Yetis;

	//#############################################
	//Rundenboni
	public UnityEngine.GameObject Roundbonus_0;
	public UnityEngine.GameObject Roundbonus_1;
	public UnityEngine.GameObject Roundbonus_2;
	public UnityEngine.GameObject Roundbonus_3;
	public UnityEngine.GameObject Roundbonus_4;
	public UnityEngine.GameObject Roundbonus_5;
	public UnityEngine.GameObject Roundbonus_6;
	public UnityEngine.GameObject Roundbonus_7;
	public UnityEngine.GameObject Roundbonus_8;

	//#############################################
	//Mini-Rundenboni
	public UnityEngine.GameObject MiniRoundbonus_0;
	public UnityEngine.GameObject MiniRoundbonus_1;
	public UnityEngine.GameObject MiniRoundbonus_2;
	public UnityEngine.GameObject MiniRoundbonus_3;
	public UnityEngine.GameObject MiniRoundbonus_4;
	public UnityEngine.GameObject MiniRoundbonus_5;
	public UnityEngine.GameObject MiniRoundbonus_6;
	public UnityEngine.GameObject MiniRoundbonus_7;
	public UnityEngine.GameObject MiniRoundbonus_8;


	//#############################################
	//Miracle
	public UnityEngine.GameObject Miracle_0;
	public UnityEngine.GameObject Miracle_1;
	public UnityEngine.GameObject Miracle_2;
	public UnityEngine.GameObject Miracle_3;
	public UnityEngine.GameObject Miracle_4;
	public UnityEngine.GameObject Miracle_5;
	public UnityEngine.GameObject Miracle_6;
	public UnityEngine.GameObject Miracle_7;
	public UnityEngine.GameObject Miracle_8;
	public UnityEngine.GameObject Miracle_9;
	public UnityEngine.GameObject Miracle_10;
	public UnityEngine.GameObject Miracle_11;

	//#############################################
	//Radar
	public UnityEngine.GameObject Exchange_0;
	public UnityEngine.GameObject Exchange_1;
	public UnityEngine.GameObject Exchange_2;
	public UnityEngine.GameObject Exchange_3;
	public UnityEngine.GameObject Exchange_4;
	public UnityEngine.GameObject Exchange_5;
	public UnityEngine.GameObject Exchange_6;
	public UnityEngine.GameObject Exchange_7;
	/// <summary>
	/// City prefabs for ids 0 to 7, served by GetCity.
	/// </summary>
	public UnityEngine.GameObject City_0;
	public UnityEngine.GameObject City_1;
	public UnityEngine.GameObject City_2;
	public UnityEngine.GameObject City_3;
	public UnityEngine.GameObject City_4;
	public UnityEngine.GameObject City_5;
	public UnityEngine.GameObject City_6;
	public UnityEngine.GameObject City_7;
	/// <summary>
	/// The prefabs from GeneralIncome through PassAction have no getter in this class and are
	/// reachable only as public fields.
	/// </summary>
	public UnityEngine.GameObject GeneralIncome;
	public UnityEngine.GameObject Syphon;
	public UnityEngine.GameObject BonusCoin;
	public UnityEngine.GameObject Cult;
	public UnityEngine.GameObject TerraformAction;
	public UnityEngine.GameObject HouseAction;
	public UnityEngine.GameObject TradehouseAction;
	public UnityEngine.GameObject CastleAction;
	public UnityEngine.GameObject TempleAction;
	public UnityEngine.GameObject SanctuaryAction;
	public UnityEngine.GameObject UpgradeShovelAction;
	public UnityEngine.GameObject UpgradeShipAction;
	public UnityEngine.GameObject PlacePriest;
	public UnityEngine.GameObject PassAction;
	/// <summary>
	/// Power action prefabs for ids 0 to 5, served by GetPowerAction.
	/// </summary>
	public UnityEngine.GameObject PowerAction_0;
	public UnityEngine.GameObject PowerAction_1;
	public UnityEngine.GameObject PowerAction_2;
	public UnityEngine.GameObject PowerAction_3;
	public UnityEngine.GameObject PowerAction_4;
	public UnityEngine.GameObject PowerAction_5;

	//#############################################
	//Spell
	public UnityEngine.GameObject Effect_Desert;
	public UnityEngine.GameObject Effect_Field;
	public UnityEngine.GameObject Effect_Forest;
	public UnityEngine.GameObject Effect_Ice;
	public UnityEngine.GameObject Effect_Lake;
	public UnityEngine.GameObject Effect_Mountain;
	public UnityEngine.GameObject Effect_Swamp;
	public UnityEngine.GameObject Effect_Volcano;
	public UnityEngine.GameObject Effect_Wasteland;

	//#############################################
	//Mehr Klimbim
	public UnityEngine.Sprite Background_Local;
	public UnityEngine.Sprite Background_Remote;
	
	//#############################################
	//Mehr Klimbim
	public UnityEngine.Sprite[] FireIceScoring;
	
	/// <summary>
	/// Returns the colour-keyed building prefab for a faction and building kind. Factions are
	/// grouped in colour pairs, and both factions of a pair get the same prefab. Riverwalkers and
	/// Shapeshifters are first redirected to a faction whose colour matches the one stored in the
	/// game data. If that colour has no mapping, they fall back to the Colorless set. A faction
	/// outside the ten pairs, or a BuildingType other than the five handled, ends at the exception.
	/// </summary>
	public UnityEngine.GameObject GetBuilding(FactionType faction, BuildingType type)
	{
		// Only these two factions read game data here. Every other faction goes straight to the
		// lookup without touching GetCurrentGameData.
		if((faction == FactionType.Riverwalkers || faction == FactionType.Shapeshifters))
		{
			// FirstColorToColorless from the current game data decides the redirect. This is a
			// different field from the ColorToColorless that GetPriestColor and GetMeepleColor
			// read.
			Map.FieldColor realColor = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.FirstColorToColorless;
			// Seven colours map to a faction from the group that uses that colour. For example,
			// Lake becomes Mermaids, the switch below sends Mermaids to the Lake set, and a
			// Shapeshifters castle comes back as Castle_Lake. Ice, Volcano, Colorless and None
			// have no case here. For those values the faction stays Riverwalkers or Shapeshifters,
			// and the lookup returns the Colorless prefab.
			switch(realColor)
			{
				case Map.FieldColor.Desert:
					// Fakirs shares the Desert group with Nomads, so mapping to either would give
					// the same prefab.
					faction  = FactionType.Fakirs;
					break;
				case Map.FieldColor.Forest:
					faction = FactionType.Witches;
					break;
				case Map.FieldColor.Lake:
					faction = FactionType.Mermaids;
					break;
				case Map.FieldColor.Mountain:
					faction = FactionType.Dwarves;
					break;
				case Map.FieldColor.Swamp:
					faction= FactionType.Darklings;
					break;
				case Map.FieldColor.Wasteland:
					faction = FactionType.Giants;
					break;
				case Map.FieldColor.Fields:
					faction = FactionType.Halflings;
					break;
			}
		}
	
		// The outer switch picks the colour set from the faction pair, and the inner switch picks
		// the building kind within that set.
		switch(faction)
		{
			// Riverwalkers and Shapeshifters reach this case only when the redirect above left the
			// faction unchanged.
			case FactionType.Riverwalkers:
			case FactionType.Shapeshifters:
				switch(type)
				{
					case BuildingType.Castle:
						return Castle_Colorless;
					case BuildingType.House:
						return House_Colorless;
					case BuildingType.Sanctuary:
						return Sanctuary_Colorless;
					case BuildingType.Temple:
						return Temple_Colorless;
					case BuildingType.TradeHouse:
						return Tradehouse_Colorless;
				}
				// C# requires this break. It exits the outer switch, so a building kind with no
				// inner case goes to the exception at the end rather than on to another colour
				// group.
				break;
			// Each pair of case labels shares one block. Giving the two factions of a pair
			// different prefabs would mean splitting their labels, and GetFactionColor pairs the
			// factions the same way.
			case FactionType.Fakirs:
			case FactionType.Nomads:
				switch(type)
				{
					case BuildingType.Castle:
						return Castle_Desert;
					case BuildingType.House:
						return House_Desert;
					case BuildingType.Sanctuary:
						return Sanctuary_Desert;
					case BuildingType.Temple:
						return Temple_Desert;
					case BuildingType.TradeHouse:
						return Tradehouse_Desert;
				}
				break;
			case FactionType.Halflings:
			case FactionType.Cultists:
				switch(type)
				{
					case BuildingType.Castle:
						return Castle_Field;
					case BuildingType.House:
						return House_Field;
					case BuildingType.Sanctuary:
						return Sanctuary_Field;
					case BuildingType.Temple:
						return Temple_Field;
					case BuildingType.TradeHouse:
						return Tradehouse_Field;
				}
				break;
			case FactionType.Auren:
			case FactionType.Witches:
				switch(type)
				{
					case BuildingType.Castle:
						return Castle_Forest;
					case BuildingType.House:
						return House_Forest;
					case BuildingType.Sanctuary:
						return Sanctuary_Forest;
					case BuildingType.Temple:
						return Temple_Forest;
					case BuildingType.TradeHouse:
						return Tradehouse_Forest;
				}
				break;
			case FactionType.IceMaidens:
			case FactionType.Yetis:
				switch(type)
				{
					case BuildingType.Castle:
						return Castle_Ice;
					case BuildingType.House:
						return House_Ice;
					case BuildingType.Sanctuary:
						return Sanctuary_Ice;
					case BuildingType.Temple:
						return Temple_Ice;
					case BuildingType.TradeHouse:
						return Tradehouse_Ice;
				}
				break;
			case FactionType.Swarmlings:
			case FactionType.Mermaids:
				switch(type)
				{
					case BuildingType.Castle:
						return Castle_Lake;
					case BuildingType.House:
						return House_Lake;
					case BuildingType.Sanctuary:
						return Sanctuary_Lake;
					case BuildingType.Temple:
						return Temple_Lake;
					case BuildingType.TradeHouse:
						return Tradehouse_Lake;
				}
				break;
			case FactionType.Engineers:
			case FactionType.Dwarves:
				switch(type)
				{
					case BuildingType.Castle:
						return Castle_Mountain;
					case BuildingType.House:
						return House_Mountain;
					case BuildingType.Sanctuary:
						return Sanctuary_Mountain;
					case BuildingType.Temple:
						return Temple_Mountain;
					case BuildingType.TradeHouse:
						return Tradehouse_Mountain;
				}
				break;
			case FactionType.Alchemists:
			case FactionType.Darklings:
				switch(type)
				{
					case BuildingType.Castle:
						return Castle_Swamp;
					case BuildingType.House:
						return House_Swamp;
					case BuildingType.Sanctuary:
						return Sanctuary_Swamp;
					case BuildingType.Temple:
						return Temple_Swamp;
					case BuildingType.TradeHouse:
						return Tradehouse_Swamp;
				}
				break;
			case FactionType.Dragonlords:
			case FactionType.Acolytes:
				switch(type)
				{
					case BuildingType.Castle:
						return Castle_Volcano;
					case BuildingType.House:
						return House_Volcano;
					case BuildingType.Sanctuary:
						return Sanctuary_Volcano;
					case BuildingType.Temple:
						return Temple_Volcano;
					case BuildingType.TradeHouse:
						return Tradehouse_Volcano;
				}
				break;
			case FactionType.ChaosMagicians:
			case FactionType.Giants:
				switch(type)
				{
					case BuildingType.Castle:
						return Castle_Wasteland;
					case BuildingType.House:
						return House_Wasteland;
					case BuildingType.Sanctuary:
						return Sanctuary_Wasteland;
					case BuildingType.Temple:
						return Temple_Wasteland;
					case BuildingType.TradeHouse:
						return Tradehouse_Wasteland;
				}
				break;
		}
		
		// The message shows the faction after any redirect, so a failed Riverwalkers or
		// Shapeshifters call can be reported under the faction it was mapped to.
		throw new Exception("Couldn't find building for combination "+faction+" "+type);
	}
	
	
	/// <summary>
	/// Picks the river tile prefab for six flags. Every branch tests all six flags as either true
	/// or false, so at most one branch can match, and the order of the branches does not change the
	/// result. For example, river1, river3 and river5 true with the other three false matches only
	/// the River_1_3_5 branch. A pattern with no branch reaches the final return.
	/// </summary>
	public UnityEngine.GameObject GetRiverTile(bool river0, bool river1, bool river2, bool river3, bool river4, bool river5)
    {
        
        // The first fifteen branches cover patterns with river0 set. A new variant needs a branch
        // that spells out all six flags, so that it cannot also match a pattern already handled
        // here.
        if(river0 && !river1 && !river2 && !river3 && !river4 && !river5 )
        {
            return River_0;
        }
        if(river0 && river1 && !river2 && !river3 && !river4 && !river5 )
        {
            return River_0_1;
        }
        if(river0 && river1 && river2 && !river3 && !river4 && !river5 )
        {
            return River_0_1_2;
        }
        if(river0 && river1 && !river2 && river3 && !river4 && !river5 )
        {
            return River_0_1_3;
        }
        if(river0 && river1 && !river2 && river3 && !river4 && river5 )
        {
            return River_0_1_3_5;
        }
        if(river0 && river1 && !river2 && !river3 && river4 && !river5 )
        {
            return River_0_1_4;
        }        
        if(river0 && river1 && !river2 && !river3 && river4 && river5 )
        {
            return River_0_1_4_5;
        }        
        if(river0 && !river1 && river2 && !river3 && !river4 && !river5 )
        {
            return River_0_2;
        }
        if(river0 && !river1 && river2 && river3 && !river4 && !river5 )
        {
            return River_0_2_3;
        }
        if(river0 && !river1 && river2 && !river3 && river4 && !river5 )
        {
            return River_0_2_4;
        }
        if(river0 && !river1 && river2 && river3 && river4 && !river5 )
        {
            return River_0_2_3_4;
        }
        if(river0 && !river1 && river2 && !river3 && !river4 && river5 )
        {
            return River_0_2_5;
        }
        if(river0 && !river1 && !river2 && river3 && !river4 && !river5 )
        {
            return River_0_3;
        }
        if(river0 && !river1 && !river2 && river3 && river4 && !river5 )
        {
            return River_0_3_4;
        }
        if(river0 && !river1 && !river2 && !river3 && river4 && !river5 )
        {
            return River_0_4;
        }
        // From here on river0 is false. The next eleven branches cover patterns whose lowest set
        // flag is river1.
        if(!river0 && river1 && !river2 && !river3 && !river4 && !river5 )
        {
            return River_1;
        }
        if(!river0 && river1 && river2 && !river3 && !river4 && !river5 )
        {
            return River_1_2;
        }
        if(!river0 && river1 && river2 && river3 && !river4 && river5 )
        {
            return River_1_2_3_5;
        }
        if(!river0 && river1 && river2 && !river3 && river4 && !river5 )
        {
            return River_1_2_4;
        }
        if(!river0 && river1 && !river2 && river3 && river4 && !river5 )
        {
            return River_1_3_4;
        }
        if(!river0 && river1 && !river2 && river3 && !river4 && river5 )
        {
            return River_1_3_5;
        }
        if(!river0 && river1 && !river2 && river3 && !river4 && !river5 )
        {
            return River_1_3;
        }
        if(!river0 && river1 && !river2 && river3 && river4 && river5 )
        {
            return River_1_3_4_5;
        }
        if(!river0 && river1 && !river2 && !river3 && river4 && !river5 )
        {
            return River_1_4;
        }
        if(!river0 && river1 && !river2 && !river3 && river4 && river5 )
        {
            return River_1_4_5;
        }
        if(!river0 && river1 && !river2 && !river3 && !river4 && river5 )
        {
            return River_1_5;
        }
        // Eight patterns whose lowest set flag is river2.
        if(!river0 && !river1 && river2 && !river3 && !river4 && !river5 )
        {
            return River_2;
        }
        if(!river0 && !river1 && river2 && river3 && !river4 && !river5 )
        {
            return River_2_3;
        }
        if(!river0 && !river1 && river2 && river3 && river4 && !river5 )
        {
            return River_2_3_4;
        }
        if(!river0 && !river1 && river2 && river3 && river4 && river5 )
        {
            return River_2_3_4_5;
        }
        if(!river0 && !river1 && river2 && river3 && !river4 && river5 )
        {
            return River_2_3_5;
        }
        if(!river0 && !river1 && river2 && !river3 && river4 && !river5 )
        {
            return River_2_4;
        }
        if(!river0 && !river1 && river2 && !river3 && river4 && river5 )
        {
            return River_2_4_5;
        }
        if(!river0 && !river1 && river2 && !river3 && !river4 && river5 )
        {
            return River_2_5;
        }
        // Patterns whose lowest set flag is river3, followed by the single-flag cases for river4
        // and river5.
        if(!river0 && !river1 && !river2 && river3 && !river4 && !river5 )
        {
            return River_3;
        }
        if(!river0 && !river1 && !river2 && river3 && !river4 && river5 )
        {
            return River_3_5;
        }
        if(!river0 && !river1 && !river2 && !river3 && river4 && !river5 )
        {
            return River_4;
        }
        if(!river0 && !river1 && !river2 && !river3 && !river4 && river5 )
        {
            return River_5;
        }
        return MapTileVolcano;
    }
	
	/// <summary>
	/// Maps one of the nine terrain colours to its map tile prefab. Colorless, None and any other
	/// value without a case throw; no lookup through game data is made.
	/// </summary>
	public UnityEngine.GameObject GetTile(Map.FieldColor color)
	{
		// The enum member Fields matches the field MapTileField; the match depends on the enum
		// value, not on the field name.
		switch(color)
		{
            case Map.FieldColor.Desert:
                return MapTileDesert;
                
            case Map.FieldColor.Fields:
                return MapTileField;
                
            case Map.FieldColor.Forest:
                return MapTileForest;
                
            case Map.FieldColor.Ice:
                return MapTileIce;
                
            case Map.FieldColor.Lake:
                return MapTileLake;
                
            case Map.FieldColor.Mountain:
                return MapTileMountains;
              
            case Map.FieldColor.Swamp:
                return MapTileSwamp;
              
            case Map.FieldColor.Volcano:
                return MapTileVolcano;
              
            case Map.FieldColor.Wasteland:
                return MapTileWasteland;
		}
		
		throw new Exception("Prefabholder does not know the color "+color);
	}
	
    /// <summary>
    /// Returns the faction portrait. This is the only faction getter here with a case for
    /// FactionType.None.
    /// </summary>
    public UnityEngine.Sprite GetFactionImage(FactionType faction)
	{
		switch(faction)
		{
            case FactionType.Acolytes:
                return FactionImage_Acolytes;
            case FactionType.Alchemists:
                return FactionImage_Alchemists;
            case FactionType.Auren:
                return FactionImage_Auren;
            case FactionType.ChaosMagicians:
                return FactionImage_ChaosMagicians;
            case FactionType.Cultists:
                return FactionImage_Cultists;
            case FactionType.Darklings:
                return FactionImage_Darklings;
            case FactionType.Dragonlords:
                return FactionImage_Dragonlords;
            case FactionType.Dwarves:
                return FactionImage_Dwarves;
            case FactionType.Engineers:
                return FactionImage_Engineers;
            case FactionType.Fakirs:
                return FactionImage_Fakirs;
            case FactionType.Giants:
                return FactionImage_Giants;
            case FactionType.Halflings:
                return FactionImage_Halflings;
            case FactionType.IceMaidens:
                return FactionImage_IceMaidens;
            case FactionType.Mermaids:
                return FactionImage_Mermaids;
            case FactionType.Nomads:
                return FactionImage_Nomads;
            case FactionType.Riverwalkers:
                return FactionImage_Riverwalkers;
            case FactionType.Shapeshifters:
                return FactionImage_Shapeshifters;
            case FactionType.Swarmlings:
                return FactionImage_Swarmlings;
            case FactionType.Witches:
                return FactionImage_Witches;
            case FactionType.Yetis:
                return FactionImage_Yetis;
            case FactionType.None:
                return FactionImage_None;
		}
		
		// Because None has a case, this is reached only for a FactionType value outside the
		// twenty-one cases listed.
		throw new Exception("Prefabholder does not know the faction image "+faction);
	}
    
    /// <summary>
    /// Returns the per-faction animation prefab. FactionType.None and any value not listed throw.
    /// </summary>
    public UnityEngine.GameObject GetFactionAnimationPrefab(FactionType faction)
    {
		switch(faction)
		{
            case FactionType.Acolytes:
                return AnimationObject_Acolytes;
            case FactionType.Alchemists:
                return AnimationObject_Alchemists;
            case FactionType.Auren:
                return AnimationObject_Auren;
            case FactionType.ChaosMagicians:
                return AnimationObject_ChaosMagicians;
            case FactionType.Cultists:
                return AnimationObject_Cultists;
            case FactionType.Darklings:
                return AnimationObject_Darklings;
            case FactionType.Dragonlords:
                return AnimationObject_Dragonlords;
            case FactionType.Dwarves:
                return AnimationObject_Dwarves;
            case FactionType.Engineers:
                return AnimationObject_Engineers;
            case FactionType.Fakirs:
                return AnimationObject_Fakirs;
            case FactionType.Giants:
                return AnimationObject_Giants;
            case FactionType.Halflings:
                return AnimationObject_Halflings;
            case FactionType.IceMaidens:
                return AnimationObject_IceMaidens;
            case FactionType.Mermaids:
                return AnimationObject_Mermaids;
            case FactionType.Nomads:
                return AnimationObject_Nomads;
            case FactionType.Riverwalkers:
                return AnimationObject_Riverwalkers;
            case FactionType.Shapeshifters:
                return AnimationObject_Shapeshifters;
            case FactionType.Swarmlings:
                return AnimationObject_Swarmlings;
            case FactionType.Witches:
                return AnimationObject_Witches;
            case FactionType.Yetis:
                return AnimationObject_Yetis;
		}
		
		throw new Exception("Prefabholder does not know the animation object for "+faction);
    }
    
    /// <summary>
    /// Maps ids 0 to 9 directly to RoundScroll_0 through RoundScroll_9. Any other id, negative
    /// values included, throws.
    /// </summary>
    public UnityEngine.GameObject GetRoundScroll(int roundScrollId)
	{
		switch(roundScrollId)
		{
		    case 0:
                return RoundScroll_0;
		    case 1:
                return RoundScroll_1;
		    case 2:
                return RoundScroll_2;
		    case 3:
                return RoundScroll_3;
		    case 4:
                return RoundScroll_4;
		    case 5:
                return RoundScroll_5;
		    case 6:
                return RoundScroll_6;
		    case 7:
                return RoundScroll_7;
			case 8:
		        return RoundScroll_8;
			case 9:
		        return RoundScroll_9;
		}
		
		// The message carries the id, so an id of 10 produces "Prefabholder does not know the
		// round scroll 10".
		throw new Exception("Prefabholder does not know the round scroll "+roundScrollId);
	}
	
	/// <summary>
	/// Returns the colour sprite for the nine terrain colours. Colorless and None throw here,
	/// because there is no redirect through game data as there is in the priest and meeple getters.
	/// </summary>
	public UnityEngine.Sprite GetFieldColorImage(Map.FieldColor color)
	{
		switch(color)
		{
            case Map.FieldColor.Desert:
                return FieldColor_Desert;
                
            case Map.FieldColor.Fields:
                return FieldColor_Fields;
                
            case Map.FieldColor.Forest:
                return FieldColor_Forest;
                
            case Map.FieldColor.Ice:
                return FieldColor_Ice;
                
            case Map.FieldColor.Lake:
                return FieldColor_Lake;
                
            case Map.FieldColor.Mountain:
                return FieldColor_Mountain;
              
            case Map.FieldColor.Swamp:
                return FieldColor_Swamp;
              
            case Map.FieldColor.Volcano:
                return FieldColor_Volcano;
              
            case Map.FieldColor.Wasteland:
                return FieldColor_Wasteland;
		}
		
		throw new Exception("Prefabholder does not know the color "+color);
	}
	
	/// <summary>
	/// Button variant of the colour sprite, with the same nine cases and the same exception for any
	/// other value.
	/// </summary>
	public UnityEngine.Sprite GetFieldColorButtonImage(Map.FieldColor color)
	{
		switch(color)
		{
            case Map.FieldColor.Desert:
                return FieldColorButton_Desert;
                
            case Map.FieldColor.Fields:
                return FieldColorButton_Fields;
                
            case Map.FieldColor.Forest:
                return FieldColorButton_Forest;
                
            case Map.FieldColor.Ice:
                return FieldColorButton_Ice;
                
            case Map.FieldColor.Lake:
                return FieldColorButton_Lake;
                
            case Map.FieldColor.Mountain:
                return FieldColorButton_Mountain;
              
            case Map.FieldColor.Swamp:
                return FieldColorButton_Swamp;
              
            case Map.FieldColor.Volcano:
                return FieldColorButton_Volcano;
              
            case Map.FieldColor.Wasteland:
                return FieldColorButton_Wasteland;
		}
		
		throw new Exception("Prefabholder does not know the color "+color);
	}
	
	/// <summary>
	/// Returns the faction name prefab. All twenty factions have a case, and None throws.
	/// </summary>
	public UnityEngine.GameObject GetRaceNamePrefab(FactionType faction)
	{
		switch(faction)
		{
            case FactionType.Acolytes:
                return RaceName_Acolytes;
            case FactionType.Alchemists:
                return RaceName_Alchemists;
            case FactionType.Auren:
                return RaceName_Auren;
            case FactionType.ChaosMagicians:
                return RaceName_ChaosMagicians;
            case FactionType.Cultists:
                return RaceName_Cultists;
            case FactionType.Darklings:
                return RaceName_Darklings;
            case FactionType.Dragonlords:
                return RaceName_Dragonlords;
            case FactionType.Dwarves:
                return RaceName_Dwarves;
            case FactionType.Engineers:
                return RaceName_Engineers;
            case FactionType.Fakirs:
                return RaceName_Fakirs;
            case FactionType.Giants:
                return RaceName_Giants;
            case FactionType.Halflings:
                return RaceName_Halflings;
            case FactionType.IceMaidens:
                return RaceName_IceMaidens;
            case FactionType.Mermaids:
                return RaceName_Mermaids;
            case FactionType.Nomads:
                return RaceName_Nomads;
            case FactionType.Riverwalkers:
                return RaceName_Riverwalkers;
            case FactionType.Shapeshifters:
                return RaceName_Shapeshifters;
            case FactionType.Swarmlings:
                return RaceName_Swarmlings;
            case FactionType.Witches:
                return RaceName_Witches;
            case FactionType.Yetis:
                return RaceName_Yetis;
		}
		
		throw new Exception("Prefabholder does not know the race name "+faction);
	}
    
    /// <summary>
    /// Terraform upgrade prefab per faction. It has the same twenty cases as the other faction
    /// getters, and None throws.
    /// </summary>
    public UnityEngine.GameObject GetUpgradeTerraformPrefab(FactionType faction)
	{
		switch(faction)
		{
            case FactionType.Acolytes:
                return TerraformUpgrade_Acolytes;
            case FactionType.Alchemists:
                return TerraformUpgrade_Alchemists;
            case FactionType.Auren:
                return TerraformUpgrade_Auren;
            case FactionType.ChaosMagicians:
                return TerraformUpgrade_ChaosMagicians;
            case FactionType.Cultists:
                return TerraformUpgrade_Cultists;
            case FactionType.Darklings:
                return TerraformUpgrade_Darklings;
            case FactionType.Dragonlords:
                return TerraformUpgrade_Dragonlords;
            case FactionType.Dwarves:
                return TerraformUpgrade_Dwarves;
            case FactionType.Engineers:
                return TerraformUpgrade_Engineers;
            case FactionType.Fakirs:
                return TerraformUpgrade_Fakirs;
            case FactionType.Giants:
                return TerraformUpgrade_Giants;
            case FactionType.Halflings:
                return TerraformUpgrade_Halflings;
            case FactionType.IceMaidens:
                return TerraformUpgrade_IceMaidens;
            case FactionType.Mermaids:
                return TerraformUpgrade_Mermaids;
            case FactionType.Nomads:
                return TerraformUpgrade_Nomads;
            case FactionType.Riverwalkers:
                return TerraformUpgrade_Riverwalkers;
            case FactionType.Shapeshifters:
                return TerraformUpgrade_Shapeshifters;
            case FactionType.Swarmlings:
                return TerraformUpgrade_Swarmlings;
            case FactionType.Witches:
                return TerraformUpgrade_Witches;
            case FactionType.Yetis:
                return TerraformUpgrade_Yetis;
		}
		
		throw new Exception("Prefabholder does not know the upgrade terraform prefab "+faction);
	}
	
    /// <summary>
    /// Ship upgrade prefab per faction. None and values not listed throw.
    /// </summary>
    public UnityEngine.GameObject GetUpgradeShipPrefab(FactionType faction)
	{
		switch(faction)
		{
            case FactionType.Acolytes:
                return ShipUpgrade_Acolytes;
            case FactionType.Alchemists:
                return ShipUpgrade_Alchemists;
            case FactionType.Auren:
                return ShipUpgrade_Auren;
            case FactionType.ChaosMagicians:
                return ShipUpgrade_ChaosMagicians;
            case FactionType.Cultists:
                return ShipUpgrade_Cultists;
            case FactionType.Darklings:
                return ShipUpgrade_Darklings;
            case FactionType.Dragonlords:
                return ShipUpgrade_Dragonlords;
            case FactionType.Dwarves:
                return ShipUpgrade_Dwarves;
            case FactionType.Engineers:
                return ShipUpgrade_Engineers;
            case FactionType.Fakirs:
                return ShipUpgrade_Fakirs;
            case FactionType.Giants:
                return ShipUpgrade_Giants;
            case FactionType.Halflings:
                return ShipUpgrade_Halflings;
            case FactionType.IceMaidens:
                return ShipUpgrade_IceMaidens;
            case FactionType.Mermaids:
                return ShipUpgrade_Mermaids;
            case FactionType.Nomads:
                return ShipUpgrade_Nomads;
            case FactionType.Riverwalkers:
                return ShipUpgrade_Riverwalkers;
            case FactionType.Shapeshifters:
                return ShipUpgrade_Shapeshifters;
            case FactionType.Swarmlings:
                return ShipUpgrade_Swarmlings;
            case FactionType.Witches:
                return ShipUpgrade_Witches;
            case FactionType.Yetis:
                return ShipUpgrade_Yetis;
		}
		
		throw new Exception("Prefabholder does not know the ship upgrade "+faction);
	}
	
	
    /// <summary>
    /// Returns one of the twenty Feat_* prefabs. This is separate from GetFeatSprite, which covers
    /// only nine factions.
    /// </summary>
    public UnityEngine.GameObject GetFeatPrefab(FactionType faction)
	{
		switch(faction)
		{
            case FactionType.Acolytes:
                return Feat_Acolytes;
            case FactionType.Alchemists:
                return Feat_Alchemists;
            case FactionType.Auren:
                return Feat_Auren;
            case FactionType.ChaosMagicians:
                return Feat_ChaosMagicians;
            case FactionType.Cultists:
                return Feat_Cultists;
            case FactionType.Darklings:
                return Feat_Darklings;
            case FactionType.Dragonlords:
                return Feat_Dragonlords;
            case FactionType.Dwarves:
                return Feat_Dwarves;
            case FactionType.Engineers:
                return Feat_Engineers;
            case FactionType.Fakirs:
                return Feat_Fakirs;
            case FactionType.Giants:
                return Feat_Giants;
            case FactionType.Halflings:
                return Feat_Halflings;
            case FactionType.IceMaidens:
                return Feat_IceMaidens;
            case FactionType.Mermaids:
                return Feat_Mermaids;
            case FactionType.Nomads:
                return Feat_Nomads;
            case FactionType.Riverwalkers:
                return Feat_Riverwalkers;
            case FactionType.Shapeshifters:
                return Feat_Shapeshifters;
            case FactionType.Swarmlings:
                return Feat_Swarmlings;
            case FactionType.Witches:
                return Feat_Witches;
            case FactionType.Yetis:
                return Feat_Yetis;
		}
		
		throw new Exception("Prefabholder does not know the feat "+faction);
	}
	
	
	/// <summary>
	/// Returns the priest sprite for a colour. A Colorless request is first replaced by
	/// ColorToColorless from the current game data, so a colorless priest takes whatever colour the
	/// game data holds. If that value is itself Colorless or None, the Colorless sprite is used. A
	/// colour without a case throws.
	/// </summary>
	public UnityEngine.Sprite GetPriestColor(Map.FieldColor color)
	{
		// Only this branch reads game data, so calls with any other colour do not depend on
		// GetCurrentGameData.
		if(color == Map.FieldColor.Colorless)
		{
			color = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.ColorToColorless;
		}
	
		// Example: an input of Colorless, with ColorToColorless set to Swamp, becomes Swamp here
		// and returns Priest_Swamp.
		switch(color)
		{
            // None is not redirected above and comes straight to this case.
            case Map.FieldColor.Colorless:
            case Map.FieldColor.None:
                return Priest_Colorless;

            case Map.FieldColor.Desert:
                return Priest_Desert;
                
            case Map.FieldColor.Fields:
                return Priest_Fields;
                
            case Map.FieldColor.Forest:
                return Priest_Forest;
                
            case Map.FieldColor.Ice:
                return Priest_Ice;
                
            case Map.FieldColor.Lake:
                return Priest_Lake;
                
            case Map.FieldColor.Mountain:
                return Priest_Mountain;
              
            case Map.FieldColor.Swamp:
                return Priest_Swamp;
              
            case Map.FieldColor.Volcano:
                return Priest_Volcano;
              
            case Map.FieldColor.Wasteland:
                return Priest_Wasteland;
		}
		
		// Reached only when the given colour, or the colour it was replaced with, matches none of
		// the cases.
		throw new Exception("Prefabholder does not know the priest "+color);
	}
	
	/// <summary>
	/// Follows the same steps as GetPriestColor but returns meeple sprites. Colorless is first
	/// replaced by ColorToColorless, and a value that is still Colorless or None after that gives
	/// Meeple_Colorless.
	/// </summary>
	public UnityEngine.Sprite GetMeepleColor(Map.FieldColor color)
	{
		if(color == Map.FieldColor.Colorless)
		{
			// Reads the same ColorToColorless field as GetPriestColor, so a colorless priest and a
			// colorless meeple resolve to the same colour.
			color = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.ColorToColorless;
		}
		
		
		switch(color)
		{
            case Map.FieldColor.Colorless:
            // As in the priest getter, None skips the redirect and shares the Colorless sprite.
            case Map.FieldColor.None:
                return Meeple_Colorless;

            case Map.FieldColor.Desert:
                return Meeple_Desert;
                
            case Map.FieldColor.Fields:
                return Meeple_Fields;
                
            case Map.FieldColor.Forest:
                return Meeple_Forest;
                
            case Map.FieldColor.Ice:
                return Meeple_Ice;
                
            case Map.FieldColor.Lake:
                return Meeple_Lake;
                
            case Map.FieldColor.Mountain:
                return Meeple_Mountain;
              
            case Map.FieldColor.Swamp:
                return Meeple_Swamp;
              
            case Map.FieldColor.Volcano:
                return Meeple_Volcano;
              
            case Map.FieldColor.Wasteland:
                return Meeple_Wasteland;
		}
		
		throw new Exception("Prefabholder does not know the meeple "+color);
	}
	
	
    /// <summary>
    /// Returns the faction-keyed sanctuary prefab. It is one of five parallel getters (sanctuary,
    /// temple, castle, tradehouse, house) that share the same twenty cases and throw for None.
    /// </summary>
    public UnityEngine.GameObject GetSanctuaryPrefab(FactionType faction)
	{
		switch(faction)
		{
            case FactionType.Acolytes:
                return Sanctuary_Acolytes;
            case FactionType.Alchemists:
                return Sanctuary_Alchemists;
            case FactionType.Auren:
                return Sanctuary_Auren;
            case FactionType.ChaosMagicians:
                return Sanctuary_ChaosMagicians;
            case FactionType.Cultists:
                return Sanctuary_Cultists;
            case FactionType.Darklings:
                return Sanctuary_Darklings;
            case FactionType.Dragonlords:
                return Sanctuary_Dragonlords;
            case FactionType.Dwarves:
                return Sanctuary_Dwarves;
            case FactionType.Engineers:
                return Sanctuary_Engineers;
            case FactionType.Fakirs:
                return Sanctuary_Fakirs;
            case FactionType.Giants:
                return Sanctuary_Giants;
            case FactionType.Halflings:
                return Sanctuary_Halflings;
            case FactionType.IceMaidens:
                return Sanctuary_IceMaidens;
            case FactionType.Mermaids:
                return Sanctuary_Mermaids;
            case FactionType.Nomads:
                return Sanctuary_Nomads;
            case FactionType.Riverwalkers:
                return Sanctuary_Riverwalkers;
            case FactionType.Shapeshifters:
                return Sanctuary_Shapeshifters;
            case FactionType.Swarmlings:
                return Sanctuary_Swarmlings;
            case FactionType.Witches:
                return Sanctuary_Witches;
            case FactionType.Yetis:
                return Sanctuary_Yetis;
		}
		
		throw new Exception("Prefabholder does not know the feat "+faction);
	}
    /// <summary>
    /// Faction-keyed temple prefab, with the same cases and exception as GetSanctuaryPrefab.
    /// </summary>
    public UnityEngine.GameObject GetTemplePrefab(FactionType faction)
	{
		switch(faction)
		{
            case FactionType.Acolytes:
                return Temple_Acolytes;
            case FactionType.Alchemists:
                return Temple_Alchemists;
            case FactionType.Auren:
                return Temple_Auren;
            case FactionType.ChaosMagicians:
                return Temple_ChaosMagicians;
            case FactionType.Cultists:
                return Temple_Cultists;
            case FactionType.Darklings:
                return Temple_Darklings;
            case FactionType.Dragonlords:
                return Temple_Dragonlords;
            case FactionType.Dwarves:
                return Temple_Dwarves;
            case FactionType.Engineers:
                return Temple_Engineers;
            case FactionType.Fakirs:
                return Temple_Fakirs;
            case FactionType.Giants:
                return Temple_Giants;
            case FactionType.Halflings:
                return Temple_Halflings;
            case FactionType.IceMaidens:
                return Temple_IceMaidens;
            case FactionType.Mermaids:
                return Temple_Mermaids;
            case FactionType.Nomads:
                return Temple_Nomads;
            case FactionType.Riverwalkers:
                return Temple_Riverwalkers;
            case FactionType.Shapeshifters:
                return Temple_Shapeshifters;
            case FactionType.Swarmlings:
                return Temple_Swarmlings;
            case FactionType.Witches:
                return Temple_Witches;
            case FactionType.Yetis:
                return Temple_Yetis;
		}
		
		throw new Exception("Prefabholder does not know the feat "+faction);
	}
    /// <summary>
    /// Faction-keyed castle prefab. These slots are separate from the colour-keyed castles returned
    /// by GetBuilding.
    /// </summary>
    public UnityEngine.GameObject GetCastlePrefab(FactionType faction)
	{
		switch(faction)
		{
            case FactionType.Acolytes:
                return Castle_Acolytes;
            case FactionType.Alchemists:
                return Castle_Alchemists;
            case FactionType.Auren:
                return Castle_Auren;
            case FactionType.ChaosMagicians:
                return Castle_ChaosMagicians;
            case FactionType.Cultists:
                return Castle_Cultists;
            case FactionType.Darklings:
                return Castle_Darklings;
            case FactionType.Dragonlords:
                return Castle_Dragonlords;
            case FactionType.Dwarves:
                return Castle_Dwarves;
            case FactionType.Engineers:
                return Castle_Engineers;
            case FactionType.Fakirs:
                return Castle_Fakirs;
            case FactionType.Giants:
                return Castle_Giants;
            case FactionType.Halflings:
                return Castle_Halflings;
            case FactionType.IceMaidens:
                return Castle_IceMaidens;
            case FactionType.Mermaids:
                return Castle_Mermaids;
            case FactionType.Nomads:
                return Castle_Nomads;
            case FactionType.Riverwalkers:
                return Castle_Riverwalkers;
            case FactionType.Shapeshifters:
                return Castle_Shapeshifters;
            case FactionType.Swarmlings:
                return Castle_Swarmlings;
            case FactionType.Witches:
                return Castle_Witches;
            case FactionType.Yetis:
                return Castle_Yetis;
		}
		
		throw new Exception("Prefabholder does not know the feat "+faction);
	}
    /// <summary>
    /// Faction-keyed tradehouse prefab, with the same twenty cases as the other building getters.
    /// </summary>
    public UnityEngine.GameObject GetTradehousePrefab(FactionType faction)
	{
		switch(faction)
		{
            case FactionType.Acolytes:
                return Tradehouse_Acolytes;
            case FactionType.Alchemists:
                return Tradehouse_Alchemists;
            case FactionType.Auren:
                return Tradehouse_Auren;
            case FactionType.ChaosMagicians:
                return Tradehouse_ChaosMagicians;
            case FactionType.Cultists:
                return Tradehouse_Cultists;
            case FactionType.Darklings:
                return Tradehouse_Darklings;
            case FactionType.Dragonlords:
                return Tradehouse_Dragonlords;
            case FactionType.Dwarves:
                return Tradehouse_Dwarves;
            case FactionType.Engineers:
                return Tradehouse_Engineers;
            case FactionType.Fakirs:
                return Tradehouse_Fakirs;
            case FactionType.Giants:
                return Tradehouse_Giants;
            case FactionType.Halflings:
                return Tradehouse_Halflings;
            case FactionType.IceMaidens:
                return Tradehouse_IceMaidens;
            case FactionType.Mermaids:
                return Tradehouse_Mermaids;
            case FactionType.Nomads:
                return Tradehouse_Nomads;
            case FactionType.Riverwalkers:
                return Tradehouse_Riverwalkers;
            case FactionType.Shapeshifters:
                return Tradehouse_Shapeshifters;
            case FactionType.Swarmlings:
                return Tradehouse_Swarmlings;
            case FactionType.Witches:
                return Tradehouse_Witches;
            case FactionType.Yetis:
                return Tradehouse_Yetis;
		}
		
		throw new Exception("Prefabholder does not know the feat "+faction);
	}
    /// <summary>
    /// House getter that reads the HouseA_* slots, not the colour-keyed House_* fields.
    /// </summary>
    public UnityEngine.GameObject GetHouseAPrefab(FactionType faction)
	{
		switch(faction)
		{
            case FactionType.Acolytes:
                return HouseA_Acolytes;
            case FactionType.Alchemists:
                return HouseA_Alchemists;
            case FactionType.Auren:
                return HouseA_Auren;
            case FactionType.ChaosMagicians:
                return HouseA_ChaosMagicians;
            case FactionType.Cultists:
                return HouseA_Cultists;
            case FactionType.Darklings:
                return HouseA_Darklings;
            case FactionType.Dragonlords:
                return HouseA_Dragonlords;
            case FactionType.Dwarves:
                return HouseA_Dwarves;
            case FactionType.Engineers:
                return HouseA_Engineers;
            case FactionType.Fakirs:
                return HouseA_Fakirs;
            case FactionType.Giants:
                return HouseA_Giants;
            case FactionType.Halflings:
                return HouseA_Halflings;
            case FactionType.IceMaidens:
                return HouseA_IceMaidens;
            case FactionType.Mermaids:
                return HouseA_Mermaids;
            case FactionType.Nomads:
                return HouseA_Nomads;
            case FactionType.Riverwalkers:
                return HouseA_Riverwalkers;
            case FactionType.Shapeshifters:
                return HouseA_Shapeshifters;
            case FactionType.Swarmlings:
                return HouseA_Swarmlings;
            case FactionType.Witches:
                return HouseA_Witches;
            case FactionType.Yetis:
                return HouseA_Yetis;
		}
		
		throw new Exception("Prefabholder does not know the feat "+faction);
	}
	
    /// <summary>
    /// Returns one of the nine Feat* prefabs. Only the nine factions listed have a case, so the
    /// other eleven factions and None throw.
    /// </summary>
    public UnityEngine.GameObject GetFeatSprite(FactionType faction)
	{
		switch(faction)
		{
            case FactionType.Auren:
                return FeatAuren;
            case FactionType.ChaosMagicians:
                return FeatChaosMagicians;
            case FactionType.Engineers:
                return FeatEngineers;
            case FactionType.Giants:
                return FeatGiants;
            case FactionType.Mermaids:
                return FeatMermaids;
            case FactionType.Nomads:
                return FeatNomads;
            case FactionType.Shapeshifters:
                return FeatShapeshifters;
            case FactionType.Swarmlings:
                return FeatSwarmlings;
            case FactionType.Witches:
                return FeatWitches;
		}
		
		throw new Exception("Prefabholder does not know the feat sprite "+faction);
	}
	
    /// <summary>
    /// Maps a resource type to its vignette prefab. The score vignette is not handled here because
    /// it has its own getter below. RessourceType values without a case throw.
    /// </summary>
    public UnityEngine.GameObject GetRessourceVignette(RessourceType ressourceKey)
    {
		switch(ressourceKey)
		{
			case RessourceType.Coin:
                return RessourceVignette_Coin;
			case RessourceType.Worker:
                return RessourceVignette_Worker;
			case RessourceType.Priest:
                return RessourceVignette_Priest;
			// All three mana kinds return the same vignette, so the returned prefab alone does not
			// tell them apart.
			case RessourceType.ManaBlack:
			case RessourceType.ManaBlue:
			case RessourceType.ManaRed:
                return RessourceVignette_Mana;
			case RessourceType.ManaBurn:
                return RessourceVignette_ManaBurn;
			case RessourceType.Air:
                return RessourceVignette_CultAir;
			case RessourceType.Earth:
                return RessourceVignette_CultEarth;
			case RessourceType.Water:
                return RessourceVignette_CultWater;
			case RessourceType.Fire:
                return RessourceVignette_CultFire;
			case RessourceType.BuiltBridges:
                return RessourceVignette_Bridge;
			case RessourceType.PriestKey:
                return RessourceVignette_Key;
			case RessourceType.Shovel:
                return RessourceVignette_Shovel;
		}
		
		throw new Exception("Prefabholder does not know the ressource vignette sprite "+ressourceKey);
	}
	
    /// <summary>
    /// Returns the score vignette, which is kept out of GetRessourceVignette. The field is returned
    /// with no check, so an empty slot comes back as null.
    /// </summary>
    public UnityEngine.GameObject GetScoreVignette()
    {
        return RessourceVignette_Score;
	}
	
	/// <summary>
	/// Round bonus ids 0 to 8. Ids outside that range throw.
	/// </summary>
	public UnityEngine.GameObject GetRoundBonus(int type)
	{
		switch(type)
		{
			case 0:
				return Roundbonus_0;
			case 1:
				return Roundbonus_1;
			case 2:
				return Roundbonus_2;
			case 3:
				return Roundbonus_3;
			case 4:
				return Roundbonus_4;
			case 5:
				return Roundbonus_5;
			case 6:
				return Roundbonus_6;
			case 7:
				return Roundbonus_7;
			case 8:
				return Roundbonus_8;
		}
		
		throw new Exception("Prefabholder does not know the round bonus "+type);
	}
	
	/// <summary>
	/// Mini round bonus, using the same ids 0 to 8 as GetRoundBonus. Its exception message is the
	/// same as GetRoundBonus's.
	/// </summary>
	public UnityEngine.GameObject GetMiniRoundBonus(int type)
	{
		switch(type)
		{
			case 0:
				return MiniRoundbonus_0;
			case 1:
				return MiniRoundbonus_1;
			case 2:
				return MiniRoundbonus_2;
			case 3:
				return MiniRoundbonus_3;
			case 4:
				return MiniRoundbonus_4;
			case 5:
				return MiniRoundbonus_5;
			case 6:
				return MiniRoundbonus_6;
			case 7:
				return MiniRoundbonus_7;
			case 8:
				return MiniRoundbonus_8;
		}
		
		throw new Exception("Prefabholder does not know the round bonus "+type);
	}
	
	/// <summary>
	/// Miracle ids 0 to 11. Any other id throws.
	/// </summary>
	public UnityEngine.GameObject GetMiracle(int type)
	{
		switch(type)
		{
			case 0:
				return Miracle_0;
			case 1:
				return Miracle_1;
			case 2:
				return Miracle_2;
			case 3:
				return Miracle_3;
			case 4:
				return Miracle_4;
			case 5:
				return Miracle_5;
			case 6:
				return Miracle_6;
			case 7:
				return Miracle_7;
			case 8:
				return Miracle_8;
			case 9:
				return Miracle_9;
			case 10:
				return Miracle_10;
			case 11:
				return Miracle_11;
		}
		
		throw new Exception("Prefabholder does not know the miracle "+type);
	}
	
    /// <summary>
    /// City ids 0 to 7. Any other id throws.
    /// </summary>
    public UnityEngine.GameObject GetCity(int type)
	{
		switch(type)
		{
			case 0:
				return City_0;
			case 1:
				return City_1;
			case 2:
				return City_2;
			case 3:
				return City_3;
			case 4:
				return City_4;
			case 5:
				return City_5;
			case 6:
				return City_6;
			case 7:
				return City_7;
		}
		
		throw new Exception("Prefabholder does not know the city "+type);
	}
	
    /// <summary>
    /// Exchange ids 0 to 7. Any other id throws.
    /// </summary>
    public UnityEngine.GameObject GetExchange(int type)
	{
		switch(type)
		{
			case 0:
				return Exchange_0;
			case 1:
				return Exchange_1;
			case 2:
				return Exchange_2;
			case 3:
				return Exchange_3;
			case 4:
				return Exchange_4;
			case 5:
				return Exchange_5;
			case 6:
				return Exchange_6;
			case 7:
				return Exchange_7;
		}
		
		throw new Exception("Prefabholder does not know the exchange "+type);
	}
	
    /// <summary>
    /// Power action ids 0 to 5. Any other id throws.
    /// </summary>
    public UnityEngine.GameObject GetPowerAction(int type)
	{
		switch(type)
		{
			case 0:
				return PowerAction_0;
			case 1:
				return PowerAction_1;
			case 2:
				return PowerAction_2;
			case 3:
				return PowerAction_3;
			case 4:
				return PowerAction_4;
			case 5:
				return PowerAction_5;
		}
		
		throw new Exception("Prefabholder does not know the power action "+type);
	}
	
    /// <summary>
    /// Effect prefab for the nine terrain colours. Colorless and None throw, because there is no
    /// game-data redirect as in the priest and meeple getters.
    /// </summary>
    public UnityEngine.GameObject GetEffect(Map.FieldColor color)
	{
		switch(color)
		{
            case Map.FieldColor.Desert:
                return Effect_Desert;
                
            case Map.FieldColor.Fields:
                return Effect_Field;
                
            case Map.FieldColor.Forest:
                return Effect_Forest;
                
            case Map.FieldColor.Ice:
                return Effect_Ice;
                
            case Map.FieldColor.Lake:
                return Effect_Lake;
                
            case Map.FieldColor.Mountain:
                return Effect_Mountain;
              
            case Map.FieldColor.Swamp:
                return Effect_Swamp;
              
            case Map.FieldColor.Volcano:
                return Effect_Volcano;
              
            case Map.FieldColor.Wasteland:
                return Effect_Wasteland;
		}

		throw new Exception("Prefabholder does not know the color "+color);
	}
	
	/// <summary>
	/// Returns a UI colour per faction, using the same ten faction pairs as GetBuilding, so both
	/// factions of a pair share one colour. Each channel is a hex byte divided by 255.0f to give
	/// the 0 to 1 range that Color takes. The float literal prevents integer division, which would
	/// give 0 for every channel below 0xFF. Riverwalkers and Shapeshifters are not redirected here,
	/// unlike in GetBuilding. None and unlisted factions throw.
	/// </summary>
	public UnityEngine.Color GetFactionColor(FactionType faction)
	{
		switch(faction)
		{
			//Braun helles
			case FactionType.Riverwalkers:
			case FactionType.Shapeshifters:
				// Example: 0xE1 is 225, and 225/255.0f is about 0.882. The three-argument Color
				// constructor sets alpha to 1.
				return new UnityEngine.Color(0xE1/255.0f, 0xD6/255.0f, 0xC4/255.0f);
				
			//Gelb
			case FactionType.Fakirs:
			case FactionType.Nomads:
				return new UnityEngine.Color(0xFD/255.0f, 0xDC/255.0f, 0x53/255.0f);
				
			//Braun dunkles
			case FactionType.Halflings:
			case FactionType.Cultists:
				return new UnityEngine.Color(0xB9/255.0f, 0x9A/255.0f, 0x77/255.0f);

			//Grün
			case FactionType.Auren:
			case FactionType.Witches:
				return new UnityEngine.Color(0x66/255.0f, 0xCD/255.0f, 0x48/255.0f);
			
			//Weiß
			case FactionType.IceMaidens:
			case FactionType.Yetis:
				return new UnityEngine.Color(0xE2/255.0f, 0xE1/255.0f, 0xE0/255.0f);
			
			//Blau
			case FactionType.Swarmlings:
			case FactionType.Mermaids:
				return new UnityEngine.Color(0x67/255.0f, 0xAB/255.0f, 0xF3/255.0f);
			
			//Grau
			case FactionType.Engineers:
			case FactionType.Dwarves:
				// All three channels are 0x9E, which is 158, giving 158/255 ≈ 0.620 each.
				return new UnityEngine.Color(0x9E/255.0f, 0x9E/255.0f, 0x9E/255.0f);
			
			//Orange
			case FactionType.Dragonlords:
			case FactionType.Acolytes:
				return new UnityEngine.Color(0xF9/255.0f, 0x89/255.0f, 0x23/255.0f);
			
			//Schwarz
			case FactionType.Alchemists:
			case FactionType.Darklings:
				return new UnityEngine.Color(0x44/255.0f, 0x44/255.0f, 0x44/255.0f);
			
			//Rot
			case FactionType.Giants:
			case FactionType.ChaosMagicians:
				// The green and blue bytes 0x8B and 0x8C differ by one: 139/255 ≈ 0.545 and
				// 140/255 ≈ 0.549.
				return new UnityEngine.Color(0xCD/255.0f, 0x8B/255.0f, 0x8C/255.0f);

		}
		throw new Exception("Couldn't find color for faction "+faction);
	}
	
	/// <summary>
	/// Returns the sprite at an index in FireIceScoring. Unlike the switch getters, the valid range
	/// depends on how many sprites the serialized array holds, not on cases in code.
	/// </summary>
	public UnityEngine.Sprite GetFireIceScoring(int index)
	{
		// No range check is made here, so an index outside the array throws
		// IndexOutOfRangeException.
		return FireIceScoring[index];
	}

}
