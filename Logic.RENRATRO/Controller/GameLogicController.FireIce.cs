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
    /// The Fire &amp; Ice factions' own rules (their start values, costs and incomes are FactionCreator's).
    /// <para>
    /// Ice Maidens: a favour tile when their terrain is chosen (InteractionChoseMiracle, answered by
    /// RequestCompleteChooseInteger in the faction choice). Yetis: power actions 1 PW cheaper, with the SH
    /// (SpecialAbility.IgnoreExhausted) even if taken; SH and SA have power value 4.
    /// </para>
    /// <para>
    /// Dragonlords and Acolytes (RequestTerraform, a field, no colour): a reachable field of a base terrain turns to Volcano
    /// for 1 power token (bowl I first; Dragonlords) or 3 steps back on one cult track (Acolytes: a PayChosenCultAction,
    /// InteractionPayChosenCult, answered by RequestCompleteChooseRessource), one more on a terrain a faction in play calls
    /// home (Game.ReservedColors); then a dwelling may be built there (OptionalPlaceHouse). Spades they gain become tokens
    /// in bowl I (DisplayEarnNewManaToken) or steps on one cult track of their choice. SH: Dragonlords as many tokens as
    /// players; Acolytes one step more per priest sent to a cult.
    /// </para>
    /// <para>
    /// Shapeshifters: SH action Shapeshift: 5 PW or 5 tokens (both possible: Optional_SpendOrBurnPower, yes = power), then a
    /// base terrain no faction has (InteractionChooseNewHomeColor, RequestCompleteChooseColor); their buildings' fields take it.
    /// Riverwalkers: dwellings only by the river on unlocked terrains (RequestTerraform, InteractionRiverwalkerPlaceHouse,
    /// RequestCompleteChooseInteger); no spades. A priest gained in the action phase (income, ACT2, exchange, TW3) is first
    /// offered as an unlock (Optional_AddPlacementSpecialAbility, LocaValue the priests left to decide; yes:
    /// InteractionChooseNewPlacementSpecialAbility, RequestCompleteChooseColor, 1 C or 2 C for a terrain a faction in play
    /// calls home, priest limit + 1); SH: 2 free bridges at once.
    /// </para>
    /// </summary>
    public partial class GameLogicController
    {
        private const string UnlockOffer = "Optional_AddPlacementSpecialAbility";
        private const string ShapeshiftOffer = "Optional_SpendOrBurnPower";
        private const int ShapeshiftCost = 5;

        private static readonly RessourceType[] Bowls = { RessourceType.ManaBlack, RessourceType.ManaBlue, RessourceType.ManaRed };

        /// <summary>The Ice Maidens' favour tile, after their terrain; false when refused.</summary>
        private static bool TryChooseStartMiracle(Game game, int index, Guid playerId, IRENRATROMessageManager mm)
        {
            Player player = game.Players[game.CurrentPlayer];
            if (playerId != player.Id || !StartMiracleOpen(game, player) || !MiracleAvailable(game, player, index))
            {
                return false;
            }
            TakeMiracle(game, player, index, mm);
            ContinueFactionChoice(game, mm);
            return true;
        }

        private static bool StartMiracleOpen(Game game, Player player)
        {
            return player.Faction == FactionType.IceMaidens && game.ColorToIce != FieldColor.None && player.ClaimedMiracles.Count == 0;
        }

        private static bool IsVolcanoFaction(Player player)
        {
            return player.TerraformAction is TerraformToColorAction { TargetColor: FieldColor.Volcano };
        }

        /// <summary>RequestTerraform of the Riverwalkers (a dwelling by the river) and the volcano factions (a field); false for others.</summary>
        private static bool TryFireIceTerraform(Game game, Player player, IRENRATROMessageManager mm)
        {
            if (IsVolcanoFaction(player))
            {
                AskTerraformField(game, player, WithSpades(player.TerraformAction, 0, false), mm);
                return true;
            }
            if (player.Faction != FactionType.Riverwalkers)
            {
                return false;
            }
            if (CanBuildDwelling(game, player) && MapController.GetOpenFieldsInRiverwalkerRange(game, player, false).Count > 0)
            {
                Await(game, player.Id, new RENRATROActionBase { Type = ActionType.RiverwalkerPlaceHouse });
                mm.InteractionRiverwalkerPlaceHouse(player.Id);
            }
            else
            {
                AskCurrentDecision(game, mm);
            }
            return true;
        }

        /// <summary>The Riverwalkers' dwelling on a field of their river range; false when refused or none pending.</summary>
        private static bool TryCompleteFireIceInteger(Game game, Player player, RENRATROActionBase pending, int value, IRENRATROMessageManager mm)
        {
            if (pending.Type != ActionType.RiverwalkerPlaceHouse || !CanBuildDwelling(game, player)
                || !MapController.GetOpenFieldsInRiverwalkerRange(game, player, false).Contains(value))
            {
                return false;
            }
            Pay(game, player, player.BuildHouseAction.PaymentDict, IncomeSource.HouseLevel, mm);
            BuildDwelling(game, player, game.Map.FieldsAsList[value], mm);
            EndMapAction(game, mm);
            return true;
        }

        /// <summary>
        /// Spades gained (ACT5, ACT6, BON1, cult rewards) by a faction that doesn't transform with them: Dragonlords' new tokens
        /// in bowl I, Acolytes' steps on one cult track of their choice, nothing for the Riverwalkers; then the action ends.
        /// False for the other factions.
        /// </summary>
        private static bool TrySpadesWithoutTransform(Game game, Player player, int spades, IRENRATROMessageManager mm)
        {
            if (!IsVolcanoFaction(player) && player.Faction != FactionType.Riverwalkers)
            {
                return false;
            }
            if (player.Faction == FactionType.Acolytes && spades > 0)
            {
                BeginEarnChosenCult(game, player, spades, mm);
                return true;
            }
            if (player.Faction == FactionType.Dragonlords && spades > 0)
            {
                player.Ressources[(int)RessourceType.ManaBlack] += spades;
                mm.DisplayEarnNewManaToken(player.Id, spades);
            }
            EndMapAction(game, mm);
            return true;
        }

        /// <summary>A volcano faction's field (reachable, a base terrain) to transform; false when refused (nothing changed).</summary>
        private static bool TryVolcano(Game game, Player player, TerraformToColorAction action, MapField field, IRENRATROMessageManager mm)
        {
            int[] r = player.Ressources;
            int cost = (game.ReservedColors.Contains(field.Color) ? 2 : 1) + (player.Faction == FactionType.Acolytes ? 2 : 0);
            if (!InReach(game, player, action, field, out bool teleport) || teleport
                || (player.Faction == FactionType.Acolytes ? !Cults.Any(c => r[(int)c] >= cost) : Bowls.Sum(b => r[(int)b]) < cost))
            {
                return false;
            }
            if (player.Faction == FactionType.Acolytes)
            {
                Await(game, player.Id, new PayChosenCultAction { Amount = cost, TargetField = field.Id });
                mm.InteractionPayChosenCult(player.Id);
                return true;
            }
            RemoveTokens(player, cost, mm);
            MakeVolcano(game, player, field, mm);
            return true;
        }

        /// <summary>The Acolytes' payment: Amount steps back on cult (leaving 10 returns the key); then the field turns to Volcano.</summary>
        private static void PayCult(Game game, Player player, PayChosenCultAction pay, RessourceType cult, IRENRATROMessageManager mm)
        {
            int[] r = player.Ressources;
            if (r[(int)cult] < pay.Amount)
            {
                AskCurrentDecision(game, mm);
                return;
            }
            r[(int)RessourceType.PriestKey] += r[(int)cult] == 10 ? 1 : 0;
            r[(int)cult] -= pay.Amount;
            mm.DisplayPayedRessources(player.Id, new Dictionary<RessourceType, int> { { cult, pay.Amount } });
            MakeVolcano(game, player, game.Map.FieldsAsList[pay.TargetField], mm);
        }

        private static void MakeVolcano(Game game, Player player, MapField field, IRENRATROMessageManager mm)
        {
            field.Color = FieldColor.Volcano;
            mm.DisplayTerraformField(field.Id, field.Color);
            RENRATROActionBase rest = WithSpades(player.TerraformAction, 0, false);
            if (CanBuildDwelling(game, player))
            {
                Await(game, player.Id, new OptionalAction { LocaString = DwellingOffer, LocaValue = field.Id, Action = rest });
                mm.InteractionOptional(player.Id, DwellingOffer, field.Id);
            }
            else
            {
                EndMapAction(game, mm);
            }
        }

        /// <summary>Removes tokens from the game, bowl I first, then II, then III.</summary>
        private static void RemoveTokens(Player player, int tokens, IRENRATROMessageManager mm)
        {
            var removed = new Dictionary<RessourceType, int>();
            foreach (RessourceType bowl in Bowls)
            {
                int taken = Math.Min(tokens, player.Ressources[(int)bowl]);
                if (taken > 0)
                {
                    player.Ressources[(int)bowl] -= taken;
                    tokens -= taken;
                    removed[bowl] = taken;
                }
            }
            mm.DisplayPayedRessources(player.Id, removed);
        }

        /// <summary>The Fire &amp; Ice strongholds' effects; true when the Riverwalkers' first free bridge is asked.</summary>
        private static bool FireIceStronghold(Game game, Player player, IRENRATROMessageManager mm)
        {
            switch (player.Faction)
            {
                case FactionType.Dragonlords:
                    player.Ressources[(int)RessourceType.ManaBlack] += game.Players.Count;
                    mm.DisplayEarnNewManaToken(player.Id, game.Players.Count);
                    break;
                case FactionType.Yetis:
                    player.SpecialAbilities.Add(SpecialAbility.IgnoreExhausted);
                    mm.DisplayAddSpecialAbility(player.Id, SpecialAbility.IgnoreExhausted);
                    break;
                case FactionType.Shapeshifters:
                    var shapeshift = new RENRATROActionBase { Type = ActionType.Shapeshift, Marker = MarkerType.FactionAction };
                    player.AdditionalActions.Add(shapeshift);
                    mm.DisplayAddPlayerAction(player.Id, shapeshift);
                    break;
                case FactionType.Riverwalkers:
                    return NextFreeBridge(game, player, 2, mm);
            }
            return false;
        }

        /// <summary>One of the Riverwalkers' free bridges, if one can be placed (the pending bridge's Marker FactionAction: another follows).</summary>
        private static bool NextFreeBridge(Game game, Player player, int left, IRENRATROMessageManager mm)
        {
            if (left == 0 || player.Ressources[(int)RessourceType.BuiltBridges] >= 3
                || !player.OwnedFields.Any(id => game.Map.FieldsAsList[id].Locked.Values.Any(unbuilt => unbuilt)))
            {
                return false;
            }
            BeginPlaceBridge(game, player, mm);
            game.RoundDescription.ActionToComplete.Marker = left > 1 ? MarkerType.FactionAction : MarkerType.ScrollAction;
            return true;
        }

        /// <summary>The Mermaids' and Shapeshifters' faction actions (RequestSpecialAction); false for the other actions.</summary>
        private static bool TryFireIceSpecialAction(Game game, Guid playerId, int index, IRENRATROMessageManager mm)
        {
            Player player = game.Players.TryGetValue(playerId, out Player found) ? found : null;
            RENRATROActionBase action = player != null && index >= 0 && index < player.AdditionalActions.Count ? player.AdditionalActions[index] : null;
            switch (action?.Type)
            {
                case ActionType.MermaidCityConnection:
                    BeginMermaidConnection(game, player, mm);
                    return true;
                case ActionType.Shapeshift:
                    bool power = CanSpendPower(player, ShapeshiftCost), tokens = Bowls.Sum(b => player.Ressources[(int)b]) >= ShapeshiftCost;
                    if (!MayAct(game, playerId) || !power && !tokens)
                    {
                        AskCurrentDecision(game, mm);
                    }
                    else if (power && tokens)
                    {
                        Await(game, playerId, new OptionalAction { LocaString = ShapeshiftOffer, LocaValue = ShapeshiftCost });
                        mm.InteractionOptional(playerId, ShapeshiftOffer, ShapeshiftCost);
                    }
                    else
                    {
                        PayShapeshift(game, player, power, mm);
                    }
                    return true;
            }
            return false;
        }

        private static bool CanSpendPower(Player player, int power)
        {
            int[] r = player.Ressources;
            return r[(int)RessourceType.ManaBlue] >= 2 * Math.Max(0, power - r[(int)RessourceType.ManaRed]);
        }

        private static void PayShapeshift(Game game, Player player, bool power, IRENRATROMessageManager mm)
        {
            if (power)
            {
                SpendPower(player, ShapeshiftCost, mm);
            }
            else
            {
                RemoveTokens(player, ShapeshiftCost, mm);
            }
            Await(game, player.Id, new RENRATROActionBase { Type = ActionType.Shapeshift });
            mm.InteractionChooseNewHomeColor(player.Id);
        }

        /// <summary>Yes or no to the shapeshift's payment or a Riverwalker's unlock; false when refused or another offer.</summary>
        private static bool TryFireIceOptional(Game game, Player player, OptionalAction offer, bool yes, IRENRATROMessageManager mm)
        {
            switch (offer.LocaString)
            {
                case ShapeshiftOffer when yes ? CanSpendPower(player, ShapeshiftCost) : Bowls.Sum(b => player.Ressources[(int)b]) >= ShapeshiftCost:
                    PayShapeshift(game, player, yes, mm);
                    return true;
                case UnlockOffer when offer.Type == ActionType.Optional && (!yes || CanUnlock(game, player)):
                    if (yes)
                    {
                        Await(game, player.Id, new OptionalAction { Type = ActionType.UnlockTerrain, LocaString = UnlockOffer, LocaValue = offer.LocaValue, Action = offer.Action });
                        mm.InteractionChooseNewPlacementSpecialAbility(player.Id);
                    }
                    else
                    {
                        Earn(player, new Dictionary<RessourceType, int> { { RessourceType.Priest, 1 } }, IncomeSource.None, mm);
                        NextUnlock(game, player, offer.LocaValue - 1, offer.Action != null, mm);
                    }
                    return true;
            }
            return false;
        }

        /// <summary>The colour of a pending shapeshift (a base terrain no faction has) or unlock (one still locked); false when refused or none pending.</summary>
        private static bool TryFireIceColor(Game game, FieldColor color, Guid playerId, IRENRATROMessageManager mm)
        {
            RENRATROActionBase pending = Pending<RENRATROActionBase>(game, playerId);
            Player player = pending == null ? null : game.Players[playerId];
            if (pending?.Type == ActionType.Shapeshift && IsFreeBaseColor(game, color))
            {
                game.ReservedColors.Remove(game.ColorToColorless);
                game.ReservedColors.Add(color);
                game.ColorToColorless = color;
                mm.DisplayHomeColorChanged(playerId, color);
                foreach (MapField field in player.OwnedFields.Select(id => game.Map.FieldsAsList[id]))
                {
                    field.Color = color;
                    mm.DisplayTerraformField(field.Id, color);
                }
                EndMapAction(game, mm);
                return true;
            }
            var ability = (SpecialAbility)(int)color;
            var cost = new Dictionary<RessourceType, int> { { RessourceType.Coin, game.ReservedColors.Contains(color) ? 2 : 1 } };
            if (pending?.Type != ActionType.UnlockTerrain || color < FieldColor.Fields || color > FieldColor.Desert || player.SpecialAbilities.Contains(ability)
                || !Pay(game, player, cost, IncomeSource.None, mm))
            {
                return false;
            }
            player.SpecialAbilities.Add(ability);
            player.Ressources[(int)RessourceType.PriestsOwned]++;
            mm.DisplayNewBuildSpecialAbility(playerId, color);
            NextUnlock(game, player, ((OptionalAction)pending).LocaValue - 1, ((OptionalAction)pending).Action != null, mm);
            return true;
        }

        /// <summary>Asks again a pending cult payment, shapeshift colour or unlock colour; false for other decisions.</summary>
        private static bool AskFireIceDecision(Game game, IRENRATROMessageManager mm)
        {
            Guid chooser = game.RoundDescription.CurrentPlayerID;
            switch (game.RoundDescription.ActionToComplete?.Type)
            {
                case ActionType.PayChosenCult:
                    mm.InteractionPayChosenCult(chooser);
                    return true;
                case ActionType.Shapeshift:
                    mm.InteractionChooseNewHomeColor(chooser);
                    return true;
                case ActionType.UnlockTerrain:
                    mm.InteractionChooseNewPlacementSpecialAbility(chooser);
                    return true;
            }
            return false;
        }

        /// <summary>A Riverwalker with a base terrain left to unlock and a coin for it.</summary>
        private static bool CanUnlock(Game game, Player player)
        {
            return player.Faction == FactionType.Riverwalkers && player.SpecialAbilities.Count(a => a <= SpecialAbility.CanExtractYellow) < 7
                && Affordable(game, player, new Dictionary<RessourceType, int> { { RessourceType.Coin, 1 } });
        }

        /// <summary>
        /// Gives gain; a Riverwalker's priests, while one can be unlocked and the player decides nothing else nor has ended the
        /// action, are offered as unlocks first (true: asked; afterwards the action ends when inAction, else the game goes on).
        /// </summary>
        private static bool EarnWithUnlocks(Game game, Player player, Dictionary<RessourceType, int> gain, IncomeSource source, bool inAction, IRENRATROMessageManager mm)
        {
            RoundDescription round = game.RoundDescription;
            int priests = gain.GetValueOrDefault(RessourceType.Priest);
            bool offer = priests > 0 && round.ActionToComplete == null && !round.WaitingForEndTurn && CanUnlock(game, player);
            Dictionary<RessourceType, int> rest = gain.Where(g => !offer || g.Key != RessourceType.Priest).ToDictionary(g => g.Key, g => g.Value);
            if (rest.Count > 0)
            {
                Earn(player, rest, source, mm);
            }
            if (offer)
            {
                OfferUnlock(game, player, priests, inAction, mm);
            }
            return offer;
        }

        // Action: set inside an action (it ends after the choices).
        private static void OfferUnlock(Game game, Player player, int priests, bool inAction, IRENRATROMessageManager mm)
        {
            Await(game, player.Id, new OptionalAction { LocaString = UnlockOffer, LocaValue = priests, Action = inAction ? new RENRATROActionBase() : null });
            mm.InteractionOptional(player.Id, UnlockOffer, priests);
        }

        /// <summary>The next priest to decide on; when none is left, or none can be unlocked, the rest are taken as priests.</summary>
        private static void NextUnlock(Game game, Player player, int priests, bool inAction, IRENRATROMessageManager mm)
        {
            game.RoundDescription.ActionToComplete = null;
            if (priests > 0 && CanUnlock(game, player))
            {
                OfferUnlock(game, player, priests, inAction, mm);
                return;
            }
            if (priests > 0)
            {
                Earn(player, new Dictionary<RessourceType, int> { { RessourceType.Priest, priests } }, IncomeSource.None, mm);
            }
            Resume(game, inAction, mm);
        }

        /// <summary>After a decision amid an action its end (EndMapAction); else the decision the game waits for.</summary>
        private static void Resume(Game game, bool inAction, IRENRATROMessageManager mm)
        {
            game.RoundDescription.ActionToComplete = null;
            if (inAction)
            {
                EndMapAction(game, mm);
            }
            else
            {
                AskCurrentDecision(game, mm);
            }
        }
    }
}
