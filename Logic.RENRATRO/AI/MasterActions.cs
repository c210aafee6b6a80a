/*
 * Maps the decisions the AI can face onto one integer in a flat range of action slots, so
 * per-action statistics can be kept in fixed-size arrays indexed by that integer. The enum fixes
 * the first slot of each group, and each Master method adds an offset to that base, such as a
 * color, a board coordinate, a cult or a list position. MasterAppropriateAction picks the encoder
 * from the current game state, and MasterPlayerTurn classifies a full turn action by testing its
 * type, marker and list membership in a fixed order. Bridges are numbered through a dictionary
 * that initializeBridgeIndexDict must fill before MasterPlaceBridge is called.
 */
namespace garvoVo.Logic.RENRATRO.AI
{
    using System;
    using System.Collections.Generic;
    using Model;
    using Model.Actions;
    using Model.Map;
    using Model.Preconditions;

    public static class MasterAction
    {
        /// <summary>
        /// Each member is the first slot of a group, and the group's size is the gap to the next
        /// member; for example, ChooseScroll owns 126..135. Changing one value shifts or overlaps
        /// neighbouring groups.
        /// </summary>
        public enum MasterActionNum
        {
            /// <summary>
            /// Colors occupy slots 0..6 and take the raw FieldColor value with no base added.
            /// </summary>
            ChooseAvailColor = 0,
            /// <summary>
            /// Board positions are encoded as 7 + x + 13 * y, so x + 13 * y must stay below 119 to
            /// keep clear of ChooseScroll.
            /// </summary>
            ChooseLocation = 7,
            ChooseScroll = 126,
            ChooseMiracle = 136,
            ChooseCity = 148,
            /// <summary>
            /// Eighteen slots, 156..173, hold the power-offer answers computed in MasterOptional.
            /// </summary>
            AcceptPower = 156,
            /// <summary>
            /// This group and the optional groups after it take two slots each: the base when b is
            /// false, and base + 1 when b is true.
            /// </summary>
            BuildAfterTerra = 174,
            OptionalAdditionalTerra = 176,
            FoundMermaidTown = 178,
            ShapeshiftSpendOrBurn = 180,
            FreeShovelsOptional = 182,
            SyphonTokenOptional = 184,
            RiverwalkerSpecialPlacement = 186,
            /// <summary>
            /// Four slots are shared by placing and spending a priest in the cult-choice states.
            /// </summary>
            PlaceSpendPriestCult = 188,
            /// <summary>
            /// Bridge numbers from bridgeIndexDict are added to this base, which leaves 35 slots
            /// before TerraColor.
            /// </summary>
            PlaceBridge = 192,
            //End Bridges
            //Begin MiscExchange
            TerraColor = 227,
            AdvanceCult = 235,
            AcolytePayCult = 239,
            /// <summary>
            /// The FactionType value is added directly, which leaves 20 slots before UpgradeBoat.
            /// </summary>
            ChooseFaction = 243,

            //Begin Actions
            UpgradeBoat = 263,
            UpgradeShovel = 264,
            /// <summary>
            /// The index within game.PowerActions is added, which gives six slots, 265..270.
            /// </summary>
            PowerAction = 265,
            DoTerraformOrBuildHouse = 271,
            /// <summary>
            /// Receives ToBuilding - 1, so target building values 1..4 land in slots 272..275.
            /// </summary>
            UpgradeBuildingAction = 272,
            SpadeScrollAction = 276,
            CultScrollAction = 277,
            /// <summary>
            /// Five slots, 278..282, are counted from PowerForPriest for the exchanges
            /// PowerForPriest through WorkerForCoin.
            /// </summary>
            ExchangeAction = 278,
            CultMiracleAction = 283,
            /// <summary>
            /// Two slots, 284 and 285, are counted from CoinForScore. CultMiracleAction sits
            /// between the two exchange groups.
            /// </summary>
            AlchemistAction = 284,
            ChaosMagicianAction = 286,
            EngineerAction = 287,
            GiantAction = 288,
            NomadAction = 289,
            SwarmlingAction = 290,
            MermaidConnectionAction = 291,
            WitchesAction = 292,
            ShapeshiftAction = 293,
            AurenAction = 294,

            /// <summary>
            /// Seven slots, 295..301, are filled both by the Riverwalker faction action index and
            /// by a color in MasterChooseNewPlacementSpecialAbility.
            /// </summary>
            RiverwalkUnlockAction = 295,

            //End Actions
            PassAction = 302,
            PlacePriest = 303,
            SpendPriest = 304,
            /// <summary>
            /// Total slot count. RAVE sizes its per-player arrays with it, so every index produced
            /// here must stay below it.
            /// </summary>
            NUM_MASTER_ACTIONS = 305
        }

        /// <summary>
        /// Gives each bridge one shared number for both of its directions. Keys are 1000 * from +
        /// to, which stays unique only while field indices are below 1000. A bridge gets a new
        /// number when it is seen from its lower-indexed field. Seen from the higher field, it
        /// reuses the number stored under the reversed key, which exists because the lower field
        /// was visited earlier. Example: a bridge between fields 3 and 10 is stored as 3010 -&gt; 0
        /// and later as 10003 -&gt; 0. A bridge listed in only one direction makes the reverse
        /// lookup throw, and a repeated key makes Add throw.
        /// </summary>
        public static void initializeBridgeIndexDict(Game game, Dictionary<int, int> bridgeIndexDict)
        {
            // The dictionary is rebuilt from scratch, so the numbers depend only on the current
            // map's field order.
            bridgeIndexDict.Clear();
            int i = 0;
            for(int a=0; a < game.Map.FieldsAsList.Count; a++)
            {
                MapField mf = game.Map.FieldsAsList[a];
                // Null entries are skipped but still use up their index a, so keys keep matching
                // FieldsAsList positions.
                if (mf != null)
                {
                    foreach(int b in mf.BridgesIds)
                    {
                        if(b>a)
                        {
                            bridgeIndexDict.Add(1000 * a + b, i++);
                        }
                        else
                        {
                            bridgeIndexDict.Add(1000 * a + b, bridgeIndexDict[1000*b+a]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the encoder for the given state and passes on only the arguments that encoder
        /// reads; the other arguments keep their defaults and are ignored. Location encoders read i
        /// as an index into game.Map.FieldsAsList. PlaceBridge reads i, i2 and dict, PlayerTurn
        /// needs act, and Optional needs locaString, locaValue and b. A state without a case
        /// throws.
        /// </summary>
        public static int MasterAppropriateAction(RENRATROAlphaAI.GameState state, Game game, Player player, int i, int i2 = -1, RessourceType res = RessourceType.NUM_RESOURCE_TYPES, FieldColor color = FieldColor.None, FactionType fact = FactionType.None, bool b = false, string locaString = "", int locaValue = -1, Dictionary<int, int> dict = null, RENRATROActionBase act = null)
        {
            switch (state)
            {
                case RENRATROAlphaAI.GameState.ChooseVulcanColor:
                    return MasterChooseVulcanColor(color);
                case RENRATROAlphaAI.GameState.PlaceHouseFreely:
                    return MasterPlaceHouseFreely(game, i);
                case RENRATROAlphaAI.GameState.ExchangeScroll:
                    return MasterExchangeScroll(game, i);
                case RENRATROAlphaAI.GameState.ChoseMiracle:
                    return MasterChoseMiracle(i);
                case RENRATROAlphaAI.GameState.PlayerTurn:
                    return MasterPlayerTurn(game, player, act);
                case RENRATROAlphaAI.GameState.ChoseBuildingToUpgrade:
                    return MasterChoseBuildingToUpgrade(game, i);
                case RENRATROAlphaAI.GameState.Optional:
                    return MasterOptional(locaString, locaValue, game, player, b);
                case RENRATROAlphaAI.GameState.PlacePriestForCult:
                    return MasterPlacePriestForCult(res);
                case RENRATROAlphaAI.GameState.SpendPriestForCult:
                    return MasterSpendPriestForCult(res);
                case RENRATROAlphaAI.GameState.PlaceBridge:
                    return MasterPlaceBridge(i, i2, dict);
                case RENRATROAlphaAI.GameState.ChooseTerraformField:
                    return MasterChooseTerraformField(game, i);
                case RENRATROAlphaAI.GameState.ChooseTerraformColor:
                    return MasterChooseTerraformColor(color);
                case RENRATROAlphaAI.GameState.EarnChosenCult:
                    return MasterEarnChosenCult(res);
                case RENRATROAlphaAI.GameState.ChooseNewPlacementSpecialAbility:
                    return MasterChooseNewPlacementSpecialAbility(color);
                case RENRATROAlphaAI.GameState.ChooseNewHomeColor:
                    return MasterChooseNewHomeColor(color);
                case RENRATROAlphaAI.GameState.ChoseCityBonus:
                    return MasterChoseCityBonus(i);
                case RENRATROAlphaAI.GameState.ChooseFaction:
                    return MasterChooseFaction(fact);
                case RENRATROAlphaAI.GameState.Teleport:
                    return MasterTeleport(game, i);
                case RENRATROAlphaAI.GameState.MermaidCityConnection:
                    return MasterMermaidCityConnection(game, i);
                case RENRATROAlphaAI.GameState.PayChosenCult:
                    return MasterPayChosenCult(res);
                case RENRATROAlphaAI.GameState.RiverwalkerPlaceHouse:
                    return MasterRiverwalkerPlaceHouse(game, i);
                default:
                    throw new Exception("Unrecognized state");
            }
        }

        /// <summary>
        /// Returns the raw enum value, which falls in the 0..6 color group.
        /// </summary>
        public static int MasterChooseVulcanColor(FieldColor color)
        {
            //ChooseAvailColor
            return (int)color;
        }

        /// <summary>
        /// Encodes the field at list position location by its board coordinates; x = 2 and y = 3
        /// give 7 + 2 + 39 = 48. The other location encoders use the same formula, so all of them
        /// share one slot per field.
        /// </summary>
        public static int MasterPlaceHouseFreely(Game game, int location)
        {
            //ChooseLocation
            return (int)MasterActionNum.ChooseLocation + game.Map.FieldsAsList[location].XCoordinate + 13 * game.Map.FieldsAsList[location].YCoordinate;
        }

        public static int MasterExchangeScroll(Game game, int scroll)
        {
            // The slot comes from the scroll's Type, not from its position in RoundScrolls, so a
            // given scroll type maps to the same slot in every round.
            int scrollNum = game.RoundScrolls[scroll].Type;
            //ChooseScroll
            return (int)MasterActionNum.ChooseScroll + scrollNum;
        }

        public static int MasterChoseMiracle(int mir)
        {
            //ChooseMiracle
            return (int)MasterActionNum.ChooseMiracle + mir;
        }

        /// <summary>
        /// The order of the checks matters. Pass and the two upgrade actions come first, then
        /// actions found in player.AdditionalActions, then game.PowerActions, then placing and
        /// terraforming by type, building upgrades, game.ExchangeActions and finally the priest
        /// actions. An action that matches none of these throws.
        /// </summary>
        public static int MasterPlayerTurn(Game game, Player player, RENRATROActionBase action)
        {
            if (ActionType.Pass == action.Type)
            {
                return (int)MasterActionNum.PassAction;
            }
            //Special actions
            if (ActionType.UpgradeBoat == action.Type)
            {
                return (int)MasterActionNum.UpgradeBoat;
            }
            if (ActionType.UpgradeShovel == action.Type)
            {
                return (int)MasterActionNum.UpgradeShovel;
            }

            //Handle faction actions
            int actionNumber = -1;
            // SameData finds the action's position among the player's own extra actions. Only the
            // Riverwalker branch uses that position for anything beyond the found test.
            for (int i = 0; i < player.AdditionalActions.Count; i++)
            {
                if (player.AdditionalActions[i].SameData(action))
                {
                    actionNumber = i;
                    break;
                }
            }
            // Once an action is found here, every path returns or throws, so actionNumber is still
            // -1 when the power-action search begins.
            if (actionNumber >= 0)
            {
                if (action.Marker == MarkerType.ScrollAction)
                {
                    if(action.Type == ActionType.Terraform)
                    {
                        //SpadeScrollAction
                        return (int)MasterActionNum.SpadeScrollAction;
                    }
                    if(action.Type == ActionType.EarnChosenCult)
                    {
                        //CultScrollAction
                        return (int)MasterActionNum.CultScrollAction;
                    }
                    throw new Exception("unknown scroll action");
                }

                else if (action.Marker == MarkerType.MiracleAction)
                {
                    if(action.Type == ActionType.EarnChosenCult)
                    {
                        //CultMiracleAction
                        return (int)MasterActionNum.CultMiracleAction;
                    }
                    throw new Exception("unknown miracle action");
                }

                if (action.Marker == MarkerType.FactionAction)
                {
                    switch (player.Faction)
                    {
                        case FactionType.ChaosMagicians:
                            //ChaosMagicianAction
                            return (int)MasterActionNum.ChaosMagicianAction;
                        case FactionType.Engineers:
                            //EngineerAction
                            return (int)MasterActionNum.EngineerAction;
                        case FactionType.Giants:
                            //GiantAction
                            return (int)MasterActionNum.GiantAction;
                        case FactionType.Nomads:
                            //NomadAction
                            return (int)MasterActionNum.NomadAction;
                        case FactionType.Swarmlings:
                            //SwarmlingAction
                            return (int)MasterActionNum.SwarmlingAction;
                        case FactionType.Mermaids:
                            //MermaidConnectionAction
                            return (int)MasterActionNum.MermaidConnectionAction;
                        case FactionType.Witches:
                            //WitchesAction
                            return (int)MasterActionNum.WitchesAction;
                        case FactionType.Shapeshifters:
                            //ShapeshiftAction
                            return (int)MasterActionNum.ShapeshiftAction;
                        case FactionType.Auren:
                            //AurenAction
                            return (int)MasterActionNum.AurenAction;
                        // The position in AdditionalActions is added, so different unlock actions
                        // get different slots in the RiverwalkUnlockAction group.
                        case FactionType.Riverwalkers:
                            //RiverwalkUnlockAction
                            return (int)MasterActionNum.RiverwalkUnlockAction + actionNumber;
                    }
                    throw new Exception("Unknown faction action");
                }

                throw new Exception("Unmatched action. Marker: " + action.Marker + " Type: " + action.Type + " Faction: " + player.Faction);
            }
            //End faction actions

            for (int i = 0; i < game.PowerActions.Count; i++)
            {
                if (game.PowerActions[i].SameData(action))
                {
                    actionNumber = i;
                    break;
                }
            }
            // Example: index 2 in game.PowerActions gives 265 + 2 = 267.
            if (actionNumber >= 0)
            {
                //PowerAction
                return (int)MasterActionNum.PowerAction + actionNumber;
            }

            // All placing and terraforming variants collapse into one slot; later states encode
            // the chosen field and color.
            if (action.Type == ActionType.PlaceHouse
                || action.Type == ActionType.Terraform
                || action.Type == ActionType.TerraformToColor
                || action.Type == ActionType.RiverwalkerPlaceHouse)
            {
                //DoTerraformOrBuildHouse
                return (int)MasterActionNum.DoTerraformOrBuildHouse;
            }

            if (action.Type == ActionType.UpgradeBuilding)
            {
                // The cast requires every UpgradeBuilding action to be an UpgradeBuildingAction;
                // any other type throws InvalidCastException.
                var upAction = (UpgradeBuildingAction)action;

                //UpgradeBuildingAction
                return (int)MasterActionNum.UpgradeBuildingAction + (int)upAction.ToBuilding - 1;
            }

            for (int i = 0; i < game.ExchangeActions.Count; i++)
            {
                if (game.ExchangeActions[i].SameData(action))
                {
                    actionNumber = i;
                    break;
                }
            }
            // Here actionNumber only signals membership; the slot is taken from
            // action.enumerableNumber, not from the list index.
            if (actionNumber >= 0)
            {
                //ExchangeAction

                switch (action.enumerableNumber)
                {
                    case EnumerableActions.CoinForScore:
                    case EnumerableActions.ScoreForCoin:
                        // The offset is counted from CoinForScore, so CoinForScore itself gives
                        // 284.
                        return (int)MasterActionNum.AlchemistAction + (int)action.enumerableNumber - (int)EnumerableActions.CoinForScore;
                    case EnumerableActions.PowerForPriest:
                    case EnumerableActions.PowerForWorker:
                    case EnumerableActions.PowerForCoin:
                    case EnumerableActions.PriestForWorker:
                    case EnumerableActions.WorkerForCoin:
                        // The offset is counted from PowerForPriest, so PowerForPriest itself
                        // gives 278.
                        return (int)MasterActionNum.ExchangeAction + (int)action.enumerableNumber - (int)EnumerableActions.PowerForPriest;
                    default:
                        throw new Exception("Unknown exchange action");
                }
            }

            // This single slot covers the whole turn action; the four-slot cult group is used only
            // once the cult itself is chosen.
            if (ActionType.SpendPriestForCult == action.Type)
            {
                return (int)MasterActionNum.SpendPriest;
            }

            if (ActionType.PlacePriestForCult == action.Type)
            {
                return (int)MasterActionNum.PlacePriest;
            }

            throw new Exception("Unable to match action type " + action.Type);
        }

        /// <summary>
        /// The field at list position location is encoded with the shared location formula.
        /// </summary>
        public static int MasterChoseBuildingToUpgrade(Game game, int location)
        {
            return
                //ChooseLocation
                (int)MasterActionNum.ChooseLocation +
                game.Map.FieldsAsList[location].XCoordinate +
                13 * game.Map.FieldsAsList[location].YCoordinate;
        }

        /// <summary>
        /// Matches the text of the pending optional prompt to its slot group. b selects the second
        /// slot of a pair, and for the power offer it shifts the result into the upper nine slots.
        /// </summary>
        public static int MasterOptional(string locaString, int locaValue, Game game, Player player, bool b)
        {
            if (locaString == "Optional_EarnNeighboringMana")
            {
                // The first precondition of the round's pending action must be a
                // MinScorePrecondition, or the cast throws; its Amount plus one drives the offset.
                int modifier = ((MinScorePrecondition)game.RoundDescription.ActionToComplete.Preconditions[0]).Amount + 1;

                // locaValue is a field index, and that field's owner indexes game.Players to find
                // the faction involved.
                var typ = game.Players[game.Map.FieldsAsList[locaValue].Owner].Faction;

                // Capped at 5, so any Amount of 4 or more gives the same slot. Example: Amount 2
                // gives modifier 3 and off 1, which is slot 157.
                int off = Math.Min(5, modifier) - 2;
                // For a Shapeshifters or Cultists owner while no power is already being received,
                // the offset becomes min(5, modifier) + 3, which is 5..8 for Amount 1..4. Amount 2
                // gives off 6, slot 162.
                if (!game.RoundDescription.AlreadyGettingMana && (typ == FactionType.Shapeshifters || typ == FactionType.Cultists))
                {
                    off = Math.Min(5, modifier) - 1 + 4;
                }
                // Adds 9, so the largest offset, 8 + 9 = 17, gives 173, the last slot before
                // BuildAfterTerra.
                if (b)
                    off += 9;

                //AcceptPower
                return (int)MasterActionNum.AcceptPower + off;
            }
            else if (locaString == "OptionalPlaceHouse")
            {
                //BuildAfterTerra
                return (int)MasterActionNum.BuildAfterTerra + (b ? 1 : 0);
            }
            else if (locaString == "Optional_DarklingCastle")
            {
                // This prompt has no slot; reaching this branch throws.
                throw new Exception("Not optional anymore");
            }
            else if (locaString == "Optional_AddPlacementSpecialAbility")
            {
                //RiverwalkerSpecialPlacement
                return (int)MasterActionNum.RiverwalkerSpecialPlacement + (b ? 1 : 0);
            }
            else if (locaString == "OptionalAdditionalTerraform")
            {
                //OptionalAdditionalTerra
                return (int)MasterActionNum.OptionalAdditionalTerra + (b ? 1 : 0);
            }
            else if (locaString == "Optional_SpendOrBurnPower")
            {
                //ShapeshiftSpendOrBurn
                return (int)MasterActionNum.ShapeshiftSpendOrBurn + (b ? 1 : 0);
            }
            else if (locaString == "Optional_FreeShovels")
            {
                //FreeShovelsOptional
                return (int)MasterActionNum.FreeShovelsOptional + (b ? 1 : 0);
            }
            else if (locaString == "Optional_EarnSyphonToken")
            {
                //SyphonTokenOptional
                return (int)MasterActionNum.SyphonTokenOptional + (b ? 1 : 0);
            }
            else
            {
                // Any unlisted string throws, so a new optional prompt needs both a branch here
                // and a slot group in the enum.
                throw new Exception("Unknown string");
            }
        }

        public static int MasterPlacePriestForCult(RessourceType cult)
        {
            // Cults are counted from Fire, so Fire gives 188. The other three cult types must
            // follow Fire in the enum for the four slots to fit.
            int cultNumber = (int)cult - (int)RessourceType.Fire;
            //PlaceSpendPriestCult
            return (int)MasterActionNum.PlaceSpendPriestCult + cultNumber;
        }

        public static int MasterSpendPriestForCult(RessourceType cult)
        {
            // Spending uses the same four slots as placing, so the index alone does not tell the
            // two states apart.
            int cultNumber = (int)cult - (int)RessourceType.Fire;
            //PlaceSpendPriestCult
            return (int)MasterActionNum.PlaceSpendPriestCult + cultNumber;
        }

        /// <summary>
        /// Works with either field order, because initializeBridgeIndexDict stores both keys for
        /// each bridge.
        /// </summary>
        public static int MasterPlaceBridge(int loc1, int loc2, Dictionary<int, int> bridgeIndexDict)
        {
            int bridgeNumber = -1;

            int value = -1;
            try
            {
                value = 1000 * loc1 + loc2;
                // A missing key or a null dictionary fails here. The wrapper reports both fields
                // and the computed key, and it keeps the original exception as the inner one.
                bridgeNumber = bridgeIndexDict[value];
            }
            catch (Exception e)
            {
                throw new Exception("MasterPlaceBridge Exception with loc1: " + loc1 + " and loc2: " + loc2 + " arrayindex: " + value + "\n" + e, e);
            }

            //PlaceBridge
            return (int)MasterActionNum.PlaceBridge + bridgeNumber;
        }

        public static int MasterChooseTerraformField(Game game, int location)
        {
            return
                //ChooseLocation
                (int)MasterActionNum.ChooseLocation +
                game.Map.FieldsAsList[location].XCoordinate +
                13 * game.Map.FieldsAsList[location].YCoordinate;
        }

        public static int MasterChooseTerraformColor(FieldColor color)
        {
            // Ice takes offset 7 instead of its own enum value; every other color uses its raw
            // value.
            if (color == FieldColor.Ice)
            {
                //Terracolor + Ice
                return (int)MasterActionNum.TerraColor + 7;
            }

            //TerraColor
            return (int)MasterActionNum.TerraColor + (int)color;
        }

        public static int MasterEarnChosenCult(RessourceType cult)
        {
            // Fire gives 235, and the four cult slots run up to 238.
            int cultNumber = (int)cult - (int)RessourceType.Fire;
            //AdvanceCult
            return (int)MasterActionNum.AdvanceCult + cultNumber;
        }

        /// <summary>
        /// Adds the color's enum value inside the RiverwalkUnlockAction group, the same slots the
        /// Riverwalker faction action fills by list index.
        /// </summary>
        public static int MasterChooseNewPlacementSpecialAbility(FieldColor color)
        {
            //RiverwalkUnlockAction
            return (int)MasterActionNum.RiverwalkUnlockAction + (int)color;
        }

        /// <summary>
        /// Uses the same 0..6 color slots as MasterChooseVulcanColor.
        /// </summary>
        public static int MasterChooseNewHomeColor(FieldColor color)
        {
            //ChooseAvailColor
            return (int)color;
        }

        /// <summary>
        /// city is added directly, which gives eight slots, 148..155.
        /// </summary>
        public static int MasterChoseCityBonus(int city)
        {
            //ChooseCity
            return (int)MasterActionNum.ChooseCity + city;
        }

        /// <summary>
        /// The FactionType value is added directly to 243.
        /// </summary>
        public static int MasterChooseFaction(FactionType faction)
        {
            //ChooseFaction
            return (int)MasterActionNum.ChooseFaction + (int)faction;
        }

        /// <summary>
        /// Uses the same location formula as MasterPlaceHouseFreely.
        /// </summary>
        public static int MasterTeleport(Game game, int location)
        {
            return
                //ChooseLocation
                (int)MasterActionNum.ChooseLocation +
                game.Map.FieldsAsList[location].XCoordinate +
                13 * game.Map.FieldsAsList[location].YCoordinate;
        }

        public static int MasterMermaidCityConnection(Game game, int location)
        {
            return
                //ChooseLocation
                (int)MasterActionNum.ChooseLocation +
                game.Map.FieldsAsList[location].XCoordinate +
                13 * game.Map.FieldsAsList[location].YCoordinate;
        }

        public static int MasterPayChosenCult(RessourceType cult)
        {
            // Fire gives 239, and the group spans four slots up to 242.
            int cultNumber = (int)cult - (int)RessourceType.Fire;
            //AcolytePayCult
            return (int)MasterActionNum.AcolytePayCult + cultNumber;
        }

        public static int MasterRiverwalkerPlaceHouse(Game game, int location)
        {
            return
                //ChooseLocation
                (int)MasterActionNum.ChooseLocation +
                game.Map.FieldsAsList[location].XCoordinate +
                13 * game.Map.FieldsAsList[location].YCoordinate;
        }
    }
}
