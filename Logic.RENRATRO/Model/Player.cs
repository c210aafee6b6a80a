using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.Model
{
    /// <summary>A player's state: faction, resources, buildings' actions and incomes, reach and preferences.</summary>
    [Serializable]
    public class Player : IBasePlayer<Player, Statistics>
    {
        public Player()
        {
            Faction = FactionType.None;
            Homefield = FieldColor.None;
            Ressources = new int[(int)RessourceType.NUM_RESOURCE_TYPES];
            UpgradeBoatActions = new List<RENRATROActionBase>();
            HouseIncomeActions = new List<EarnRessourceAction>();
            TradeHouseIncomeActions = new List<EarnRessourceAction>();
            TempleIncomeActions = new List<EarnRessourceAction>();
            CastleIncomeActions = new List<EarnRessourceAction>();
            SanctuaryIncomeActions = new List<EarnRessourceAction>();
            AdditionalIncomeActions = new List<EarnRessourceAction>();
            AdditionalActions = new List<RENRATROActionBase>();
            FactionActions = new List<RENRATROActionBase>();
            ActionTypeTriggers = new Dictionary<ActionType, List<RENRATROActionBase>>();
            SpecialAbilities = new List<SpecialAbility>();
            ClaimedMiracles = new List<int>();
            ClaimedCityBonuses = new List<int>();
            CurrentRoundScrollIndex = -1;
            TeleportCost = new Dictionary<RessourceType, int>();
            OpenFieldsInRange = new List<int>();
            FieldsInTeleportRange = new List<int>();
            OwnedFields = new List<int>();
        }

        public Player(Player other)
        {
            Id = other.Id;
            Name = other.Name;
            Score = other.Score;
            ImageUrl = other.ImageUrl;
            IsAI = other.IsAI;
            DroppedOut = other.DroppedOut;
            Stats = other.Stats == null ? null : new Statistics(other.Stats);
            Faction = other.Faction;
            Homefield = other.Homefield;
            Ressources = (int[])other.Ressources?.Clone();
            TerraformAction = other.TerraformAction?.CopyAction();
            BuildHouseAction = other.BuildHouseAction?.CopyAction();
            BuildTradeHouseAction = other.BuildTradeHouseAction?.CopyAction();
            BuildTempleAction = other.BuildTempleAction?.CopyAction();
            BuildCastleAction = other.BuildCastleAction?.CopyAction();
            BuildSanctuaryAction = other.BuildSanctuaryAction?.CopyAction();
            UpgradeShovelAction = other.UpgradeShovelAction?.CopyAction();
            UpgradeBoatActions = other.UpgradeBoatActions?.ConvertAll(a => a?.CopyAction());
            HouseIncomeActions = CopyIncome(other.HouseIncomeActions);
            TradeHouseIncomeActions = CopyIncome(other.TradeHouseIncomeActions);
            TempleIncomeActions = CopyIncome(other.TempleIncomeActions);
            CastleIncomeActions = CopyIncome(other.CastleIncomeActions);
            SanctuaryIncomeActions = CopyIncome(other.SanctuaryIncomeActions);
            AdditionalIncomeActions = CopyIncome(other.AdditionalIncomeActions);
            AdditionalActions = other.AdditionalActions?.ConvertAll(a => a?.CopyAction());
            FactionActions = other.FactionActions?.ConvertAll(a => a?.CopyAction());
            if (other.ActionTypeTriggers != null)
            {
                ActionTypeTriggers = new Dictionary<ActionType, List<RENRATROActionBase>>();
                foreach (KeyValuePair<ActionType, List<RENRATROActionBase>> pair in other.ActionTypeTriggers)
                {
                    ActionTypeTriggers[pair.Key] = pair.Value?.ConvertAll(a => a?.CopyAction());
                }
            }
            SpecialAbilities = other.SpecialAbilities?.ConvertAll(a => a);
            ClaimedMiracles = other.ClaimedMiracles?.ConvertAll(m => m);
            ClaimedCityBonuses = other.ClaimedCityBonuses?.ConvertAll(c => c);
            CurrentRoundScrollIndex = other.CurrentRoundScrollIndex;
            HasPassed = other.HasPassed;
            CurrentBoat = other.CurrentBoat;
            MinBoat = other.MinBoat;
            ShovelWorkerCost = other.ShovelWorkerCost;
            MinShovelWorkerCost = other.MinShovelWorkerCost;
            TeleportCost = other.TeleportCost == null ? null : new Dictionary<RessourceType, int>(other.TeleportCost);
            TeleportRange = other.TeleportRange;
            CityCost = other.CityCost;
            OpenFieldsInRange = other.OpenFieldsInRange?.ConvertAll(f => f);
            FieldsInTeleportRange = other.FieldsInTeleportRange?.ConvertAll(f => f);
            OwnedFields = other.OwnedFields?.ConvertAll(f => f);
            ScoreSacrificeForPower = other.ScoreSacrificeForPower;
            RejectPowerFromShapeshifters = other.RejectPowerFromShapeshifters;
            RejectPowerFromCultist = other.RejectPowerFromCultist;
            ManualPower = other.ManualPower;
            RejectAir10 = other.RejectAir10;
            RejectFire10 = other.RejectFire10;
            RejectEarth10 = other.RejectEarth10;
            RejectWater10 = other.RejectWater10;
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public float Score { get; set; }
        public string ImageUrl { get; set; }
        public bool IsAI { get; set; }
        public bool DroppedOut { get; set; }
        public Statistics Stats { get; set; }

        public FactionType Faction { get; set; }

        /// <summary>Home terrain (Ice, Volcano or Colorless for the factions that choose a base terrain).</summary>
        public FieldColor Homefield { get; set; }

        /// <summary>Amounts indexed by (int)RessourceType: coins, workers, priests, cult positions, power bowls, building counters, ...</summary>
        public int[] Ressources { get; set; }

        /// <summary>The transform action of the faction: a TerraformAction or a TerraformToColorAction.</summary>
        public RENRATROActionBase TerraformAction { get; set; }
        public RENRATROActionBase BuildHouseAction { get; set; }
        public RENRATROActionBase BuildTradeHouseAction { get; set; }
        public RENRATROActionBase BuildTempleAction { get; set; }
        public RENRATROActionBase BuildCastleAction { get; set; }
        public RENRATROActionBase BuildSanctuaryAction { get; set; }
        public RENRATROActionBase UpgradeShovelAction { get; set; }

        /// <summary>The shipping upgrades, index CurrentBoat - MinBoat is the next one.</summary>
        public List<RENRATROActionBase> UpgradeBoatActions { get; set; }

        /// <summary>Income per number of dwellings on the map (index = count).</summary>
        public List<EarnRessourceAction> HouseIncomeActions { get; set; }
        public List<EarnRessourceAction> TradeHouseIncomeActions { get; set; }
        public List<EarnRessourceAction> TempleIncomeActions { get; set; }
        public List<EarnRessourceAction> CastleIncomeActions { get; set; }
        public List<EarnRessourceAction> SanctuaryIncomeActions { get; set; }

        /// <summary>Income from favour tiles and abilities.</summary>
        public List<EarnRessourceAction> AdditionalIncomeActions { get; set; }

        /// <summary>Special actions (round scroll, favour tile, faction), once per round each.</summary>
        public List<RENRATROActionBase> AdditionalActions { get; set; }
        public List<RENRATROActionBase> FactionActions { get; set; }

        /// <summary>Actions that follow each action of a type (e.g. VP per dwelling built, VP on passing).</summary>
        public Dictionary<ActionType, List<RENRATROActionBase>> ActionTypeTriggers { get; set; }

        public List<SpecialAbility> SpecialAbilities { get; set; }

        /// <summary>Favour tiles taken (0..11).</summary>
        public List<int> ClaimedMiracles { get; set; }

        /// <summary>Town tiles taken (0..7), one entry per town founded.</summary>
        public List<int> ClaimedCityBonuses { get; set; }

        /// <summary>Index of the held scroll in Game.RoundScrolls; -1 for none.</summary>
        public int CurrentRoundScrollIndex { get; set; }

        public bool HasPassed { get; set; }

        /// <summary>Shipping level and the level it starts at.</summary>
        public int CurrentBoat { get; set; }
        public int MinBoat { get; set; }

        /// <summary>Workers per spade and the lowest it can be upgraded to.</summary>
        public int ShovelWorkerCost { get; set; }
        public int MinShovelWorkerCost { get; set; }

        /// <summary>Cost and range of tunnelling / carpet flight.</summary>
        public Dictionary<RessourceType, int> TeleportCost { get; set; }
        public int TeleportRange { get; set; }

        /// <summary>Power a group of buildings needs to found a town.</summary>
        public int CityCost { get; set; }

        /// <summary>Fields the player can reach for building (set by MapController).</summary>
        public List<int> OpenFieldsInRange { get; set; }
        public List<int> FieldsInTeleportRange { get; set; }

        /// <summary>Fields with the player's buildings.</summary>
        public List<int> OwnedFields { get; set; }

        /// <summary>Power preferences: most VP paid for power without asking, and which offers to refuse.</summary>
        public int ScoreSacrificeForPower { get; set; }
        public bool RejectPowerFromShapeshifters { get; set; }
        public bool RejectPowerFromCultist { get; set; }
        public bool ManualPower { get; set; }
        public bool RejectAir10 { get; set; }
        public bool RejectFire10 { get; set; }
        public bool RejectEarth10 { get; set; }
        public bool RejectWater10 { get; set; }

        private static List<EarnRessourceAction> CopyIncome(List<EarnRessourceAction> actions)
        {
            return actions?.ConvertAll(a => (EarnRessourceAction)a?.CopyAction());
        }
    }
}
