using System;
using System.Collections.Generic;
using Assets.Scripts.RENRATROScreens;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Matchmaking;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Profile;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.RENRATROScreens
{
    /// <summary>The matchmaking screen: signs in, then Search asks for a game of the new-game screen's options (at once when automatch).</summary>
    public class MatchmakingSelectManager : zfMonoBehaviourSingleton<MatchmakingSelectManager>
    {
        public Text StateText;

        public virtual void Init(bool automatchmake)
        {
            StateText.text = "";
            zfMonoBehaviourSingleton<garvoVoIdentityManager>.Instance.RegisterOrLogin().Done(() =>
            {
                StateText.text = "Map " + PlayerPrefs.GetString("Map", "Map1");
                if (automatchmake)
                {
                    SearchClicked();
                }
            });
        }

        public void SearchClicked()
        {
            MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
            StateText.text = "Searching";
            MatchMakingManagerBase<Game, Player, Statistics>.Instance.Search();
        }
    }
}

/// <summary>
/// Matchmaking: the account waits on the server for another account asking for the same options; the one who comes
/// second seats both in a new game (Casual), and each client opens it (the waiting one when it sees the match).
/// </summary>
public abstract class MatchMakingManagerBase<TGame, TPlayer, TStatistics> : zfMonoBehaviourSingleton<MatchMakingManagerBase<TGame, TPlayer, TStatistics>>
{
    private bool waiting;
    private float nextPoll;

    public abstract void InvitePlayerForGame(string playerid);

    public void Search()
    {
        zfMonoBehaviourSingleton<ProfileRepo>.Instance.MyProfile.Done((garvoVoAccountInfo info) =>
        {
            var me = new List<PlayerIdNamePic> { new PlayerIdNamePic { Id = info.garvoVoId, Name = info.DisplayName, ImageUrl = info.ProfilePicUrl } };
            RENRATROAdditionalGameData data = NewGameManager.Options(me, GameType.Casual);
            string settings = string.Join(",", data.MapName, data.FireAndIceExpansion, data.KeepPassOrder, data.UseMapScores);
            data.MapDescriptor = null;
            MessageManager.GameHub.MatchMake(new CreateCustomGameSignal { AdditionalGameData = data, Settings = settings }).Done(game =>
            {
                waiting = game.Id == Guid.Empty;
                if (!waiting)
                {
                    Open(game.Id);
                }
            });
        });
    }

    /// <summary>While waiting, looks now and then whether another account seated this one.</summary>
    protected virtual void Update()
    {
        if (!waiting || Time.time < nextPoll)
        {
            return;
        }
        nextPoll = Time.time + 2f;
        Guid game = MessageManager.GameHub.Matched();
        if (game != Guid.Empty)
        {
            waiting = false;
            Open(game);
        }
    }

    private static void Open(Guid gameId)
    {
        MenuScreenManagerBase<TGame, TPlayer, TStatistics>.Instance.RunningClicked(gameId);
    }
}
