using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.RENRATROHubs;
using Assets.Scripts.RENRATROSpecific;
using garvoVo.BaseLogic.garvoVoMessaging;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.Profile;
using garvoVo.BaseLogic.TurnSteps;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using Net.Net;
using UnityEngine;

/// <summary>
/// What reaches the signed-in client from the server, which pushes nothing here, so the client looks every PollSeconds:
/// a chat line of another account in the game on screen goes to its chat panel (with the new-message marker while the
/// panel is closed); a chat line in another game, this account's turn in another game, an invitation, a friend request
/// and the acceptance of this account's friend request each queue a notification, whose click opens the game or the online games.
/// A game in which this account's turn came is brought up to date here (UpdateGame), which refits the next-game button.
/// </summary>
public class ServerUpdates : zfMonoBehaviourSingleton<ServerUpdates>
{
    public float PollSeconds = 2f;

    private readonly HashSet<string> seen = new HashSet<string>();
    private readonly Dictionary<Guid, int> chatLines = new Dictionary<Guid, int>();
    /// <summary>Friends and requests to this account at the last look (a request or friendship new since then is notified).</summary>
    private HashSet<Guid> known;
    private float nextPoll;

    protected void Update()
    {
        if (!SRManager._.IsOnline || ServerStore.SignedIn == Guid.Empty || Time.time < nextPoll)
        {
            return;
        }
        nextPoll = Time.time + PollSeconds;
        Guid me = ServerStore.SignedIn;
        MessageManager.GameHub.MyGamesAsTurnSteps(new EmptySignal()).Done(reply =>
        {
            foreach (TurnStepAdditionalDataTuple record in reply.Games.Concat(reply.UnarchivedEndedGames))
            {
                Guid id = record.AdditionalGameData.GameId;
                bool onScreen = id == GameHolder._.CurrentGameGuid;
                string others = string.Join(", ", record.AdditionalGameData.SortedPlayerNamePairs.Where(p => p.Id != me).Select(p => p.Name));
                if (!onScreen && !record.GameEnded && seen.Add("turn" + id + record.TurnSteps.Count)
                    && ReloadMessageManager.DecidingPlayer(RENRATROGameHub.Rebuild(record)) == me)
                {
                    Notify(string.Format(ScriptLocalization.Get("Notification turn"), others), () => Open(id));
                    if (GameHolder._.Games.ContainsKey(id))
                    {
                        OnlinePlayManagerBase<Game, Player, Statistics>.Instance.UpdateGame(id);
                    }
                }
                MessageManager.GameHub.RequestChatThreadForGame(new GuidSignal(id)).Done(signal =>
                {
                    int shown;
                    bool first = !chatLines.TryGetValue(id, out shown);
                    chatLines[id] = signal.ChatThread.ChatMessages.Count;
                    foreach (ChatThreadMessage line in signal.ChatThread.ChatMessages.Skip(first ? int.MaxValue : shown).Where(l => l.Sender != me))
                    {
                        string name = record.AdditionalGameData.SortedPlayerNamePairs.First(p => p.Id == line.Sender).Name;
                        if (onScreen)
                        {
                            GameChatManager._.AddChat(line.Message, GameHolder._.GetCurrentGameData().Data.PlayerGuidsSorted.IndexOf(line.Sender), name, true);
                        }
                        else
                        {
                            Notify(string.Format(ScriptLocalization.Get("Notification chat"), name, others, line.Message), () => Open(id));
                        }
                    }
                });
            }
        });
        Social.RequestNotificationsThreadForUser(new StringSignal(garvoVoIdentityManager._.GamePrefix)).Done(signal =>
        {
            foreach (var invitation in signal.ChatThread.ChatMessages.Select(m => m.Notification).OfType<NotifyCustomTwoPlayerGameCreated>().Where(n => seen.Add("invitation" + n.MessageID)))
            {
                Notify(string.Format(ScriptLocalization.Get("Notification invitation"), invitation.CreatorName), () => Open(Guid.Empty));
            }
        });
        Social.Friends(new GuidSignal(me)).Done(signal =>
        {
            foreach (FriendInfo request in signal.Friends.Where(f => f.AcceptedOther && !f.AcceptedSelf && (known == null || !known.Contains(f.garvoVoAccountID))))
            {
                Notify(string.Format(ScriptLocalization.Get("Notification friend request"), request.DisplayName), null);
            }
            foreach (FriendInfo friend in signal.Friends.Where(f => f.AcceptedOther && f.AcceptedSelf && known != null && !known.Contains(f.garvoVoAccountID)))
            {
                Notify(string.Format(ScriptLocalization.Get("Notification friend"), friend.DisplayName), null);
            }
            known = new HashSet<Guid>(signal.Friends.Where(f => f.AcceptedOther).Select(f => f.garvoVoAccountID));
        });
    }

    private static void Notify(string text, Action clicked)
    {
        zfMonoBehaviourSingleton<NotificationsManager>.Instance.NewNotification(text, clicked);
    }

    /// <summary>
    /// Changes to the game when one is on screen, else shows the online games (opening the game, when given); from a game
    /// on screen, a game not held (an invitation) leaves it for the online games.
    /// </summary>
    private static void Open(Guid gameId)
    {
        if (GameHolder._.CurrentGameGuid != Guid.Empty && GameHolder._.Games.ContainsKey(gameId))
        {
            MessageManager.Instance.RequestChangeGame(gameId);
        }
        else if (GameHolder._.CurrentGameGuid == Guid.Empty)
        {
            MenuScreenManagerBase<Game, Player, Statistics>.Instance.RunningClicked(gameId);
        }
        else
        {
            MessageManager.Instance.RequestBackToMenu(true);
        }
    }
}
