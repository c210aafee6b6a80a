/*
 * Keeps the row of player panels in step with the current game: the slot at position i in
 * playerInfos shows the player at PlayerOrder[i]. UpdateData(bool) fills or hides every slot, and
 * Reorder swaps slots and their hierarchy order to follow PlayerOrder. The Guid-based methods find
 * a slot by the player's position in PlayerOrder, then hand resource or score changes to it and
 * return its promise.
 */
using garvoVo.Logic.RENRATRO.Model;
using Promises;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfosManager : zfMonoBehaviourSingleton<PlayerInfosManager>
{
    [SerializeField]
    private PlayerInfo[] playerInfos;

    /// <summary>
    /// Slot i shows PlayerOrder[i] only when i is below the player count and that player has a
    /// faction, so four slots with three players hide slot 3. Each shown slot plays its Exit
    /// transition on the income-source display and resets CurrentSource.
    /// </summary>
    public void UpdateData(bool skipscore)
    {
        var game = GameHolderNew.Instance.GetCurrentGameData().Data;

        for (int i = 0; i < playerInfos.Length; i++)
        {
            if (i < game.Players.Count && game.Players[game.PlayerOrder[i]].Faction != FactionType.None)
            {
                playerInfos[i].gameObject.SetActive(true);
                playerInfos[i].SetData(game.Players[game.PlayerOrder[i]], game.CurrentPlayer == game.PlayerOrder[i], skipscore);
                playerInfos[i].Source.StartTransition("Exit");
                playerInfos[i].CurrentSource = garvoVo.Logic.RENRATRO.Model.Actions.IncomeSource.None;
            }
            else
            {
                playerInfos[i].gameObject.SetActive(false);
            }
        }
    }

    public void TutorialHackShow(bool show)
    {
        playerInfos[0].gameObject.SetActive(show);
        playerInfos[1].gameObject.SetActive(show);
    }

    public PlayerInfo GetPlayerInfo(Guid id)
    {
        // The id must be in PlayerOrder; otherwise IndexOf gives -1 and indexing the array throws.
        var playerindex = GameHolderNew.Instance.GetCurrentGameData().Data.PlayerOrder.IndexOf(id);

        return playerInfos[playerindex];
    }

    public PlayerInfo GetPlayerInfo(int index)
    {
        return transform.GetChild(index).GetComponent<PlayerInfo>();
    }

    public Promise UpdateData(Guid playerId, Dictionary<RessourceType, int> earnedRessources, bool inverted)
    {
        var game = GameHolderNew.Instance.GetCurrentGameData().Data;
        var playerindex = game.PlayerOrder.IndexOf(playerId);

        return playerInfos[playerindex].AddData(earnedRessources, inverted);
    }

    public Promise UpdateScore(Guid playerId, int amount, bool inverted)
    {
        var game = GameHolderNew.Instance.GetCurrentGameData().Data;
        var playerindex = game.PlayerOrder.IndexOf(playerId);

        return playerInfos[playerindex].AddScore(amount, inverted);
    }

    public void Reorder()
    {
        var game = GameHolderNew.Instance.GetCurrentGameData().Data;

        // After step i, slot i in both the array and the hierarchy holds PlayerOrder[i]. For
        // example, order [B, A] with slots [A, B] swaps at i = 0 and leaves slot 1 in place at i =
        // 1.
        for (int i = 0; i < game.PlayerOrder.Count; i++)
        {
            var playerid = game.PlayerOrder[i];

            for (int j = 0; j < playerInfos.Length; j++)
            {
                var playerinfo = playerInfos[j];

                if (playerinfo.player.Id == playerid)
                {
                    playerinfo.transform.SetSiblingIndex(i);
                    var temp = playerInfos[i];
                    playerInfos[i] = playerinfo;
                    playerInfos[j] = temp;
                    break;
                }
            }
        }
    }
}
