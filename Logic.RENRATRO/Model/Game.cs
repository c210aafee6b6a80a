using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.Mechanics.ELO_Rating;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;
using garvoVo.Logic.RENRATRO.Model.Rounds;

namespace garvoVo.Logic.RENRATRO.Model
{
    /// <summary>The state of a game. new Game(game) is an independent deep copy (undo snapshots, AI simulation).</summary>
    [Serializable]
    public class Game : IBaseGame<Game, Player, Statistics>
    {
        public Game()
        {
            MetaGameInfos = new MetaGameInfos();
            TurnSteps = new List<TurnStep>();
            AwaitingInputFromPlayers = new List<Guid>();
            AwaitingEndTurnFromPlayers = new List<Guid>();
            PlayerOrder = new List<Guid>();
            PlayerGuidsSorted = new List<Guid>();
            Players = new Dictionary<Guid, Player>();
            RoundDescription = new RoundDescription();
            RoundIndex = -1;
            RoundScrolls = new List<RoundScroll>();
            RoundBonuses = new List<int>();
            PassOrder = new List<Guid>();
            PowerActions = new List<RENRATROActionBase>();
            ExchangeActions = new List<RENRATROActionBase>();
            FirePriestSlots = new List<PriestSlot>();
            WaterPriestSlots = new List<PriestSlot>();
            EarthPriestSlots = new List<PriestSlot>();
            AirPriestSlots = new List<PriestSlot>();
            ColorToIce = FieldColor.None;
            ColorToVolcano = FieldColor.None;
            ColorToColorless = FieldColor.None;
            FirstColorToColorless = FieldColor.None;
            ReservedColors = new List<FieldColor>();
            FireIceScoring = -1;
        }

        public Game(Game other)
        {
            MetaGameInfos = other.MetaGameInfos == null ? null : new MetaGameInfos(other.MetaGameInfos);
            NetworkGameInfos = CopyNetworkGameInfos(other.NetworkGameInfos);
            Id = other.Id;
            TurnSteps = other.TurnSteps?.ConvertAll(s => s == null ? null : new TurnStep(s));
            CurrentPlayer = other.CurrentPlayer;
            AwaitingInputFromPlayers = other.AwaitingInputFromPlayers?.ConvertAll(id => id);
            AwaitingEndTurnFromPlayers = other.AwaitingEndTurnFromPlayers?.ConvertAll(id => id);
            PlayerOrder = other.PlayerOrder?.ConvertAll(id => id);
            PlayerOneID = other.PlayerOneID;
            PlayerTwoID = other.PlayerTwoID;
            PlayerGuidsSorted = other.PlayerGuidsSorted?.ConvertAll(id => id);
            PreviousState = other.PreviousState == null ? null : new Game(other.PreviousState);
            Players = other.Players?.ToDictionary(pair => pair.Key, pair => pair.Value == null ? null : new Player(pair.Value));
            TIdPre = other.TIdPre;
            TIdPost = other.TIdPost;
            Map = other.Map == null ? null : new RENRATROMap(other.Map);
            GamePhase = other.GamePhase;
            RoundDescription = other.RoundDescription == null ? null : new RoundDescription(other.RoundDescription);
            RoundIndex = other.RoundIndex;
            RoundScrolls = other.RoundScrolls?.ConvertAll(s => s == null ? null : new RoundScroll(s));
            RoundBonuses = other.RoundBonuses?.ConvertAll(b => b);
            PassOrder = other.PassOrder?.ConvertAll(id => id);
            PowerActions = other.PowerActions?.ConvertAll(a => a?.CopyAction());
            ExchangeActions = other.ExchangeActions?.ConvertAll(a => a?.CopyAction());
            FirePriestSlots = CopySlots(other.FirePriestSlots);
            WaterPriestSlots = CopySlots(other.WaterPriestSlots);
            EarthPriestSlots = CopySlots(other.EarthPriestSlots);
            AirPriestSlots = CopySlots(other.AirPriestSlots);
            ColorToIce = other.ColorToIce;
            ColorToVolcano = other.ColorToVolcano;
            ColorToColorless = other.ColorToColorless;
            FirstColorToColorless = other.FirstColorToColorless;
            ReservedColors = other.ReservedColors?.ConvertAll(c => c);
            FireAndIce = other.FireAndIce;
            KeepPassOrder = other.KeepPassOrder;
            FireIceScoring = other.FireIceScoring;
            FactionScores = other.FactionScores == null ? null : new Dictionary<FactionType, int>(other.FactionScores);
            DictionaryToListRefactoringBugFixed = other.DictionaryToListRefactoringBugFixed;
            Copy = true;
        }

        public MetaGameInfos MetaGameInfos { get; set; }
        public NetworkGameInfos NetworkGameInfos { get; set; }
        public Guid Id { get; set; }
        public List<TurnStep> TurnSteps { get; set; }
        public Guid CurrentPlayer { get; set; }
        public List<Guid> AwaitingInputFromPlayers { get; set; }
        public List<Guid> AwaitingEndTurnFromPlayers { get; set; }

        /// <summary>Turn order of the current round.</summary>
        public List<Guid> PlayerOrder { get; set; }
        public Guid PlayerOneID { get; set; }
        public Guid PlayerTwoID { get; set; }

        /// <summary>The players in seat order (fixed for the game).</summary>
        public List<Guid> PlayerGuidsSorted { get; set; }
        public Game PreviousState { get; set; }
        public Dictionary<Guid, Player> Players { get; set; }
        public Guid TIdPre { get; set; }
        public Guid TIdPost { get; set; }

        public RENRATROMap Map { get; set; }
        public GamePhases GamePhase { get; set; }
        public RoundDescription RoundDescription { get; set; }

        /// <summary>0..5 during the rounds; -1 before round 1.</summary>
        public int RoundIndex { get; set; }

        /// <summary>The bonus tiles in play.</summary>
        public List<RoundScroll> RoundScrolls { get; set; }

        /// <summary>The round scoring tile (0..8: SCORE1..SCORE9) of each round.</summary>
        public List<int> RoundBonuses { get; set; }

        /// <summary>The players who passed this round, in passing order.</summary>
        public List<Guid> PassOrder { get; set; }

        /// <summary>ACT1..ACT6; Exhausted once taken this round.</summary>
        public List<RENRATROActionBase> PowerActions { get; set; }

        /// <summary>The free conversions (enumerableNumber tells which).</summary>
        public List<RENRATROActionBase> ExchangeActions { get; set; }

        /// <summary>The priest spaces of each cult track.</summary>
        public List<PriestSlot> FirePriestSlots { get; set; }
        public List<PriestSlot> WaterPriestSlots { get; set; }
        public List<PriestSlot> EarthPriestSlots { get; set; }
        public List<PriestSlot> AirPriestSlots { get; set; }

        /// <summary>Base terrain chosen by the ice faction, the volcano faction and the colourless faction (Shapeshifters, Riverwalkers).</summary>
        public FieldColor ColorToIce { get; set; }
        public FieldColor ColorToVolcano { get; set; }
        public FieldColor ColorToColorless { get; set; }

        /// <summary>The colourless faction's first chosen terrain (its colour on the board).</summary>
        public FieldColor FirstColorToColorless { get; set; }

        /// <summary>Terrains that are home to a faction in the game (or chosen by one).</summary>
        public List<FieldColor> ReservedColors { get; set; }

        /// <summary>The Fire &amp; Ice expansion is in play.</summary>
        public bool FireAndIce { get; set; }

        /// <summary>The next round's turn order is the passing order.</summary>
        public bool KeepPassOrder { get; set; }

        /// <summary>The extra final scoring (0..3), -1 for none.</summary>
        public int FireIceScoring { get; set; }

        /// <summary>Starting VP per faction (the map's table) when map scores are used; null: every faction starts with 20.</summary>
        public Dictionary<FactionType, int> FactionScores { get; set; }

        /// <summary>Older saves: the map and the extra costs have been moved from dictionaries to lists.</summary>
        public bool DictionaryToListRefactoringBugFixed { get; set; }

        /// <summary>Set by the copy constructor: this game is a snapshot or simulation, not the game shown.</summary>
        public bool Copy { get; set; }

        /// <summary>Drops what the receiver of the game does not need: the undo history.</summary>
        public void StripGameForSending()
        {
            PreviousState = null;
        }

        public List<TurnStep> GetAllTurnSteps()
        {
            return TurnSteps ?? new List<TurnStep>();
        }

        public Dictionary<Guid, IBasePlayerBase> BasePlayersDict()
        {
            return Players.ToDictionary(pair => pair.Key, pair => (IBasePlayerBase)pair.Value);
        }

        private static List<PriestSlot> CopySlots(List<PriestSlot> slots)
        {
            return slots?.ConvertAll(s => s == null ? null : new PriestSlot(s));
        }

        private static NetworkGameInfos CopyNetworkGameInfos(NetworkGameInfos other)
        {
            if (other == null)
            {
                return null;
            }
            return new NetworkGameInfos
            {
                SteamSessionId = other.SteamSessionId,
                Version = other.Version,
                IsDebugGame = other.IsDebugGame,
                EloMatchResults = other.EloMatchResults?.ConvertAll(r => r == null ? null : new ELOMatchResult { AccountId = r.AccountId, RankingPointsOld = r.RankingPointsOld, RankingPoints = r.RankingPoints, RankName = r.RankName }),
                AdditionalGameData = other.AdditionalGameData,
                PlayerIds = other.PlayerIds?.ConvertAll(id => id),
                PureAIPlayers = other.PureAIPlayers?.ConvertAll(id => id),
                Ready = other.Ready?.ConvertAll(id => id),
                Canceled = other.Canceled?.ConvertAll(id => id),
                EndGameProcessed = other.EndGameProcessed,
                EndedByDueTime = other.EndedByDueTime,
                EndedBySurrender = other.EndedBySurrender,
                GameRunning = other.GameRunning,
                GameCreated = other.GameCreated,
                GameCreatorId = other.GameCreatorId,
                ClientReceivedSignalsDict = other.ClientReceivedSignalsDict?.ToDictionary(pair => pair.Key, pair => pair.Value?.ConvertAll(id => id))
            };
        }
    }
}
