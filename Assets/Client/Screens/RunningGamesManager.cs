using System;
using System.IO;
using System.Linq;
using Assets._GarvoVoLibs.Net;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's list of running games: Fill lists this device's saved local games (the data folder's /games/*.gam,
/// newest first), each a row (GamePrefab, a button with a label) saying its players and factions, round and whose turn
/// (or that it is over); a click resumes the game (an ended one on its end screen). Other sources of games add their rows through Add.
/// </summary>
public class RunningGamesManager : zfMonoBehaviourSingleton<RunningGamesManager>
{
    public GameObject GamePrefab;
    public Transform Container;
    private int rows;

    /// <summary>Empties the list, then lists the saved local games.</summary>
    public void Fill()
    {
        foreach (Transform row in Container.Cast<Transform>().ToList())
        {
            Destroy(row.gameObject);
        }
        rows = 0;
        var folder = new DirectoryInfo(Application.persistentDataPath + "/games");
        foreach (FileInfo file in folder.Exists ? folder.GetFiles("*.gam").OrderByDescending(f => f.LastWriteTimeUtc).ToArray() : new FileInfo[0])
        {
            Game game = JsonHelper.Deserialize<Game>(File.ReadAllText(file.FullName));
            Add(game, () => ResumeLocal(game));
        }
    }

    /// <summary>A row for the game; a click calls resume.</summary>
    public void Add(Game game, Action resume)
    {
        GameObject row = Instantiate(GamePrefab);
        row.transform.SetParent(Container);
        row.name = "Game" + rows++;
        string players = string.Join(", ", game.PlayerGuidsSorted.Select(id => game.Players[id])
            .Select(p => p.Faction == FactionType.None ? p.Name : p.Name + " (" + ScriptLocalization.Get("FactionName" + p.Faction) + ")"));
        string state = game.MetaGameInfos.GameEnded ? "game over" : (game.RoundIndex < 0 ? "setup" : "round " + (game.RoundIndex + 1))
            + ", " + game.Players[game.CurrentPlayer].Name + " to play";
        row.GetComponentInChildren<Text>().text = players + ": " + state;
        row.GetComponent<Button>().onClick.AddListener(() => resume());
    }

    /// <summary>
    /// Shows the saved game as it was left: its AI seats get their AIs, the turn's start is kept (for a take-back and the
    /// next save), and the game asks the player to act.
    /// </summary>
    private static void ResumeLocal(Game game)
    {
        for (int i = 0; i < game.PlayerGuidsSorted.Count; i++)
        {
            if (game.Players[game.PlayerGuidsSorted[i]].IsAI)
            {
                AIHolder._.InitAI(i, game, true);
            }
        }
        MainGameScreenManager._.LastStadium = new Game(game);
        MessageManager._.DisplayReloadGame(game, true);
    }
}
