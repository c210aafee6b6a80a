/*
 * Plays short full-screen overlays for game start, new turn, new round, new phase and end of game.
 * Each method fills its texts and plays an Enter transition through the transition queue. It then
 * waits DisplayTime seconds with Run.After and plays the matching Exit transition. The returned
 * promise resolves when that exit finishes, so callers can chain the next game step on it.
 */
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;

public class GameOverlaysManager : zfMonoBehaviourSingleton<GameOverlaysManager>
{
    public Text[] StartPlayerNameTexts;
    public RawImage[] StartPlayerImages;
    public Text TurnPlayerNameText;
    public RawImage TurnPlayerImage;
    public Text RoundNameText;
    public Text PhaseNameText;

    public float DisplayTime = 1;

    public Promise DoStartAnimation(List<IBasePlayerBase> players)
    {
        var def = new Deferred();

        // Players are written into slots by list index, so the text and image arrays need at least
        // as many entries as there are players.
        for (var i = 0; i < players.Count; i++)
        {
            StartPlayerNameTexts[i].text = players[i].Name;
            // The loop index is copied so each picture callback writes to its own slot and not to
            // the final value of i.
            var index = i;
            zfMonoBehaviourSingleton<ProfilePicsRepo>.Instance.GetProfilePic(players[i].ImageUrl)
                .Done(d => StartPlayerImages[index].texture = d.Item2);
        }

        // The enter transition name includes the player count, e.g. three players play
        // EnterStartGame3; the pictures may still be loading when it starts.
        zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("EnterStartGame" + players.Count, () =>
        {
            Run.After(DisplayTime, () => zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitStartGame", def.Resolve));
        });

        return def.Promise();
    }

    public Promise DoTurnAnimation(string playername, Texture playerimage)
    {
        var def = new Deferred();

        TurnPlayerNameText.text = playername;
        TurnPlayerImage.texture = playerimage;

        zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("EnterNewTurn", () =>
        {
            Run.After(DisplayTime, () => zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitNewTurn", def.Resolve));
        });

        return def.Promise();
    }


    public Promise DoRoundAnimation(string roundname)
    {
        var def = new Deferred();

        // The round name is inserted into a localized template looked up by key.
        RoundNameText.text = string.Format(ScriptLocalization.Get("% of 12"), roundname);

        zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("EnterNewRound", () =>
        {
            Run.After(DisplayTime, () => zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitNewRound", def.Resolve));
        });

        return def.Promise();
    }


    public Promise DoEndGameAnimation()
    {
        var def = new Deferred();


        zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("EnterEndgame", () =>
        {
            Run.After(DisplayTime, () => zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitEndgame", def.Resolve));
        });

        return def.Promise();
    }


    public Promise DoPhaseAnimation(string phasename)
    {
        var def = new Deferred();

        PhaseNameText.text = phasename;

        zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("EnterPhase", () =>
        {
            Run.After(DisplayTime, () => zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitPhase", def.Resolve));
        });

        return def.Promise();
    }
}
