using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Map;
using garvoVo.Logic.RENRATRO.Model.Rounds;

namespace garvoVo.Logic.RENRATRO.Controller
{
    /// <summary>
    /// Passing, the end of a round and the final scoring.
    /// <para>
    /// Passing is the turn's action: RequestPass, in rounds 1 to 5 then the new bonus scroll (InteractionExchangeScroll,
    /// answered by RequestCompleteChooseInteger with its index in Game.RoundScrolls; the pending choice is an action of
    /// Type Pass). The pass VP of the scroll held until then (DisplayEarnScore, IncomeSource.Pass), the new scroll
    /// (DisplayScrollTaken, with its coins), the old one back (DisplayScrollReturned), the place in Game.PassOrder (the
    /// first gets DisplayEarnStartPlayerToken); then, as after any action, the player ends the turn (RequestEndTurn) and
    /// the next player who has not passed acts.
    /// </para>
    /// <para>
    /// When all have passed: after rounds 1 to 5 the next round's turn order (the first to pass starts, the seats cyclic
    /// from there; with Game.KeepPassOrder the order of passing) replaces Game.PassOrder, which is emptied; each faction
    /// gets the round tile's cult reward (DisplayEarnRessourcePerRessource, then the resources, a Riverwalker's priests
    /// offered as unlocks); the factions with reward spades use them one after the other in the new order
    /// (BeginTerraform without a dwelling, ending the turn after them); then StartRound. After round 6 the final
    /// scoring, GamePhases.GameFinished and DisplayVictory.
    /// </para>
    /// </summary>
    public partial class GameLogicController
    {
        // Per round scoring tile (Game.RoundBonuses: 0..8 = SCORE1..SCORE9): the reward per full multiple of Per on the
        // Cult track (SCORE9: per priest on a cult slot, Cult Priest); Shovel stands for spades.
        private static readonly (RessourceType Cult, int Per, RessourceType Reward, int Amount)[] CultRewards =
        {
            (RessourceType.Earth, 1, RessourceType.Coin, 1), (RessourceType.Earth, 4, RessourceType.Shovel, 1),
            (RessourceType.Water, 4, RessourceType.Priest, 1), (RessourceType.Fire, 2, RessourceType.Worker, 1),
            (RessourceType.Fire, 4, RessourceType.ManaBlack, 4), (RessourceType.Water, 4, RessourceType.Shovel, 1),
            (RessourceType.Air, 2, RessourceType.Worker, 1), (RessourceType.Air, 4, RessourceType.Shovel, 1),
            (RessourceType.Priest, 1, RessourceType.Coin, 2)
        };

        private static readonly int[] AreaVps = { 18, 12, 6 };
        private static readonly int[] CultVps = { 8, 4, 2 };

        /// <summary>The current player passes: in rounds 1 to 5 the new bonus scroll is asked first, in round 6 it is done at once.</summary>
        public static void RequestPass(Game game, Guid playerId, IRENRATROMessageManager mm)
        {
            if (!MayAct(game, playerId))
            {
                AskCurrentDecision(game, mm);
            }
            else if (game.RoundIndex < 5)
            {
                Await(game, playerId, new RENRATROActionBase { Type = ActionType.Pass });
                mm.InteractionExchangeScroll(playerId);
            }
            else
            {
                Pass(game, game.Players[playerId], -1, mm);
            }
        }

        /// <summary>The new scroll of a pending pass: one in the supply (not the one returned); false when refused (nothing changed).</summary>
        private static bool TryPassScroll(Game game, int scrollIndex, Guid playerId, IRENRATROMessageManager mm)
        {
            bool allowed = Pending<RENRATROActionBase>(game, playerId)?.Type == ActionType.Pass && scrollIndex >= 0
                && scrollIndex < game.RoundScrolls.Count && game.RoundScrolls[scrollIndex].CurrentOwner == Guid.Empty;
            if (allowed)
            {
                Pass(game, game.Players[playerId], scrollIndex, mm);
            }
            return allowed;
        }

        private static void Pass(Game game, Player player, int newScroll, IRENRATROMessageManager mm)
        {
            game.RoundDescription.DoubleAction = false;
            int vp = PassScore(game, player), old = player.CurrentRoundScrollIndex;
            if (newScroll >= 0)
            {
                player.AdditionalActions.RemoveAll(a => a.Marker == MarkerType.ScrollAction);
                TakeScroll(game, player, newScroll, mm);
                if (old >= 0)
                {
                    game.RoundScrolls[old].CurrentOwner = Guid.Empty;
                    mm.DisplayScrollReturned(player.Id, old);
                }
            }
            // Scored after the new scroll is taken: the client's score display closes the scroll window, reverting a pick still open.
            AddScore(player, vp, IncomeSource.Pass, mm);
            player.HasPassed = true;
            game.PassOrder.Add(player.Id);
            if (game.PassOrder.Count == 1 && game.RoundIndex < 5)
            {
                mm.DisplayEarnStartPlayerToken(player.Id);
            }
            FinishAction(game, player, mm);
        }

        /// <summary>
        /// VP on passing: the held scroll's (BON6 4 each for SH and SA, BON7 2 per TP, BON9 1 per D, BON10 3 per shipping
        /// level), FAV12 (TP 0..4: 0/2/3/3/4), with the SH the Engineers' 3 per bridge between two of their buildings and
        /// the Ice Maidens' 3 per TE.
        /// </summary>
        private static int PassScore(Game game, Player player)
        {
            int[] r = player.Ressources;
            int type = player.CurrentRoundScrollIndex >= 0 ? game.RoundScrolls[player.CurrentRoundScrollIndex].Type : -1;
            int tradeHouses = r[(int)RessourceType.TradeHouseCounter];
            int vp = type == 5 ? 4 * Math.Min(1, r[(int)RessourceType.CastleCounter]) + 4 * Math.Min(1, r[(int)RessourceType.SanctuaryCounter])
                : type == 6 ? 2 * tradeHouses : type == 8 ? r[(int)RessourceType.HouseCounter] : type == 9 ? 3 * player.CurrentBoat : 0;
            if (player.ClaimedMiracles.Contains(11))
            {
                vp += new[] { 0, 2, 3, 3, 4 }[tradeHouses];
            }
            List<MapField> fields = game.Map.FieldsAsList;
            bool Own(MapField f) => f.Owner == player.Id && f.Building != BuildingType.NotAsigned;
            if (r[(int)RessourceType.CastleCounter] > 0 && player.Faction == FactionType.Engineers)
            {
                vp += 3 * fields.Where(Own).Sum(f => f.BridgesIds.Count(id => id > f.Id && f.Locked.TryGetValue(id, out bool locked) && !locked && Own(fields[id])));
            }
            if (r[(int)RessourceType.CastleCounter] > 0 && player.Faction == FactionType.IceMaidens)
            {
                vp += 3 * r[(int)RessourceType.TempleCounter];
            }
            return vp;
        }

        /// <summary>Everybody has passed (NextPlayerTurn): see the class summary. Game.PassOrder empty means the cult reward is paid.</summary>
        private static void EndRound(Game game, IRENRATROMessageManager mm)
        {
            if (game.RoundIndex >= 5)
            {
                FinalScoring(game, mm);
                return;
            }
            (RessourceType cult, int per, RessourceType reward, int amount) = CultRewards[game.RoundBonuses[game.RoundIndex]];
            int next = game.PlayerOrder.IndexOf(game.CurrentPlayer) + 1;
            if (game.PassOrder.Count > 0)
            {
                List<Guid> seats = game.PlayerGuidsSorted;
                int first = seats.IndexOf(game.PassOrder[0]);
                game.PlayerOrder = game.KeepPassOrder ? new List<Guid>(game.PassOrder) : seats.Skip(first).Concat(seats.Take(first)).ToList();
                game.PassOrder.Clear();
                next = 0;
                foreach (Player player in game.PlayerOrder.Select(id => game.Players[id]))
                {
                    int times = RewardCount(game, player, cult) / per;
                    if (times == 0)
                    {
                        continue;
                    }
                    mm.DisplayEarnRessourcePerRessource(player.Id, times, cult, new Dictionary<RessourceType, int> { { reward, amount } });
                    if (reward != RessourceType.Shovel)
                    {
                        IncomeSource source = cult == RessourceType.Priest ? IncomeSource.Round : IncomeSource.PowerAction1 + (cult - RessourceType.Fire);
                        EarnWithUnlocks(game, player, new Dictionary<RessourceType, int> { { reward, times * amount } }, source, false, mm);
                    }
                }
            }
            foreach (Player player in game.PlayerOrder.Skip(next).Select(id => game.Players[id]))
            {
                // Riverwalkers can't use spades: theirs are lost.
                int spades = reward == RessourceType.Shovel && player.Faction != FactionType.Riverwalkers ? RewardCount(game, player, cult) / per : 0;
                var toColor = player.TerraformAction as TerraformToColorAction;
                bool volcano = toColor?.TargetColor == FieldColor.Volcano;
                if (spades > 0 && player.TerraformAction != null && !volcano)
                {
                    MapController.SetOpenFieldsInRange(game, player, false);
                }
                // Spades need a field in reach (Giants 2 spades); the volcano factions turn them into tokens or cult steps.
                if (spades > 0 && (volcano || player.TerraformAction != null && player.OpenFieldsInRange.Count > 0 && (toColor == null || toColor.ShovelCost <= spades)))
                {
                    game.CurrentPlayer = player.Id;
                    BeginTerraform(game, player, spades, false, mm);
                    return;
                }
            }
            StartRound(game, mm);
        }

        private static int RewardCount(Game game, Player player, RessourceType cult)
        {
            return cult != RessourceType.Priest ? player.Ressources[(int)cult]
                : new[] { game.FirePriestSlots, game.WaterPriestSlots, game.EarthPriestSlots, game.AirPriestSlots }.Sum(slots => slots.Count(s => s.Owner == player.Id));
        }

        /// <summary>
        /// After round 6: the largest connected area 18/12/6 (DisplayEarnScore), each cult track 8/4/2
        /// (DisplayEarnScorePerRessource), with Fire &amp; Ice the extra category 18/12/6, the resources to VP
        /// (DisplayScoreForRessource); then the game ends: the score order to DisplayVictory (DisplayDraw before it when
        /// the best score is shared; the winner is then Guid.Empty).
        /// </summary>
        internal static void FinalScoring(Game game, IRENRATROMessageManager mm)
        {
            List<Player> players = game.PlayerGuidsSorted.Select(id => game.Players[id]).ToList();
            Dictionary<Guid, List<List<int>>> networks = players.ToDictionary(p => p.Id, p => MapController.GetBuildingNetworks(game, p, false));
            Award(players, p => networks[p.Id].Select(n => n.Count).DefaultIfEmpty(0).Max(), AreaVps, (p, vp) => AddScore(p, vp, IncomeSource.GroundGain, mm));
            foreach (RessourceType cult in new[] { RessourceType.Fire, RessourceType.Water, RessourceType.Earth, RessourceType.Air })
            {
                Award(players, p => p.Ressources[(int)cult], CultVps, (p, vp) =>
                {
                    mm.DisplayEarnScorePerRessource(p.Id, cult, vp);
                    AddScore(p, vp, IncomeSource.None, mm);
                });
            }
            if (game.FireIceScoring >= 0)
            {
                Award(players, p => FireIceValue(game, p, networks[p.Id]), AreaVps, (p, vp) => AddScore(p, vp, IncomeSource.GroundGain, mm));
            }
            players.ForEach(p => ConvertRessources(p, mm));
            // The game is over: so are the actions run on each action of a type (the favour tiles' VP per build).
            players.ForEach(p => RemoveTriggers(p, mm));

            game.GamePhase = GamePhases.GameFinished;
            List<Guid> order = players.OrderByDescending(p => p.Score).Select(p => p.Id).ToList();
            bool draw = order.Count > 1 && game.Players[order[0]].Score == game.Players[order[1]].Score;
            game.MetaGameInfos.GameEnded = true;
            game.MetaGameInfos.WinnerId = draw ? Guid.Empty : order[0];
            players.ForEach(p => game.MetaGameInfos.PlayerIdRankDictionary[p.Id] = 1 + players.Count(o => o.Score > p.Score));
            if (draw)
            {
                mm.DisplayDraw(order);
            }
            mm.DisplayVictory(order);
        }

        /// <summary>
        /// The player gives up: they drop out and the game ends at once, the others ranked by score before them (there is
        /// no surrender move in the rules; online, it is the game's last turn step, so each client ends the game alike).
        /// </summary>
        public static void RequestSurrender(Game game, Guid playerId, IRENRATROMessageManager mm)
        {
            game.Players[playerId].DroppedOut = true;
            if (game.NetworkGameInfos != null)
            {
                game.NetworkGameInfos.EndedBySurrender = true;
            }
            game.GamePhase = GamePhases.GameFinished;
            game.MetaGameInfos.GameEnded = true;
            List<Guid> order = game.PlayerGuidsSorted.OrderBy(id => id == playerId).ThenByDescending(id => game.Players[id].Score).ToList();
            game.MetaGameInfos.WinnerId = order[0];
            order.ForEach(id => game.MetaGameInfos.PlayerIdRankDictionary[id] = 1 + order.IndexOf(id));
            mm.DisplayVictory(order);
        }

        /// <summary>
        /// The points of the places to the factions with the highest values (a value of 0 scores nothing); tied factions
        /// share the points of the places they take, rounded down.
        /// </summary>
        private static void Award(List<Player> players, Func<Player, int> value, int[] points, Action<Player, int> award)
        {
            int place = 0;
            foreach (List<Player> tied in players.Where(p => value(p) > 0).GroupBy(value).OrderByDescending(g => g.Key).Select(g => g.ToList()))
            {
                int share = points.Skip(place).Take(tied.Count).Sum() / tied.Count;
                place += tied.Count;
                if (share > 0)
                {
                    tied.ForEach(p => award(p, share));
                }
            }
        }

        /// <summary>
        /// The Fire &amp; Ice category (Game.FireIceScoring) in the player's best network: 0 the largest distance between two
        /// buildings, 1 the distance between SH and SA, 2 the buildings on the map's edge, 3 the clusters of adjacent buildings.
        /// </summary>
        private static int FireIceValue(Game game, Player player, List<List<int>> networks)
        {
            List<MapField> fields = game.Map.FieldsAsList;
            int Distance(int a, int b) => MapController.GetHexDistance(game.Map, a, b);
            Func<List<int>, int> measure;
            switch (game.FireIceScoring)
            {
                case 0:
                    measure = n => n.Max(a => n.Max(b => Distance(a, b)));
                    break;
                case 1:
                    measure = n => n.Any(id => fields[id].Building == BuildingType.Castle) && n.Any(id => fields[id].Building == BuildingType.Sanctuary)
                        ? Distance(n.First(id => fields[id].Building == BuildingType.Castle), n.First(id => fields[id].Building == BuildingType.Sanctuary)) : 0;
                    break;
                case 2:
                    int top = fields.Min(f => f.YCoordinate), bottom = fields.Max(f => f.YCoordinate);
                    measure = n => n.Count(id => fields[id].YCoordinate == top || fields[id].YCoordinate == bottom
                        || fields.Where(f => f.YCoordinate == fields[id].YCoordinate).All(f => f.XCoordinate >= fields[id].XCoordinate)
                        || fields.Where(f => f.YCoordinate == fields[id].YCoordinate).All(f => f.XCoordinate <= fields[id].XCoordinate));
                    break;
                default:
                    List<List<int>> clusters = MapController.GetBuildingNetworks(game, player, true);
                    measure = n => clusters.Count(c => n.Contains(c[0]));
                    break;
            }
            return networks.Select(measure).DefaultIfEmpty(0).Max();
        }

        /// <summary>Bowl II burnt as far as it goes, bowl III, priests and workers to coins, then 3 coins (Alchemists 2) per VP.</summary>
        private static void ConvertRessources(Player player, IRENRATROMessageManager mm)
        {
            int[] r = player.Ressources;
            int burn = r[(int)RessourceType.ManaBlue] / 2;
            var paid = new Dictionary<RessourceType, int>
            {
                { RessourceType.ManaBurn, 2 * burn }, { RessourceType.ManaRed, r[(int)RessourceType.ManaRed] + burn },
                { RessourceType.Priest, r[(int)RessourceType.Priest] }, { RessourceType.Worker, r[(int)RessourceType.Worker] }
            };
            r[(int)RessourceType.ManaBlue] -= 2 * burn;
            r[(int)RessourceType.ManaBlack] += paid[RessourceType.ManaRed];
            r[(int)RessourceType.ManaRed] = r[(int)RessourceType.Priest] = r[(int)RessourceType.Worker] = 0;
            int coins = paid[RessourceType.ManaRed] + paid[RessourceType.Priest] + paid[RessourceType.Worker];
            if (coins > 0)
            {
                mm.DisplayPayedRessources(player.Id, paid.Where(p => p.Value > 0).ToDictionary(p => p.Key, p => p.Value));
                Earn(player, new Dictionary<RessourceType, int> { { RessourceType.Coin, coins } }, IncomeSource.None, mm);
            }
            int rate = player.Faction == FactionType.Alchemists ? 2 : 3;
            int vp = r[(int)RessourceType.Coin] / rate;
            if (vp > 0)
            {
                r[(int)RessourceType.Coin] -= vp * rate;
                mm.DisplayPayedRessources(player.Id, new Dictionary<RessourceType, int> { { RessourceType.Coin, vp * rate } });
                mm.DisplayScoreForRessource(player.Id, RessourceType.Coin, rate, 1, vp);
                AddScore(player, vp, IncomeSource.None, mm);
            }
        }
    }
}
