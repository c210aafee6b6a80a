using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The score table: one row per player in seat order (name, faction, VP); at the end of the game the winner above (or who gave up).</summary>
public class ScoresManager : GameWindowManager<ScoresManager>
{
    public GameObject[] Rows;
    public Text[] NameTexts;
    public Text[] FactionTexts;
    public Text[] ScoreTexts;
    public Text TitleText;

    public void Init(Game game, bool endOfGame = false)
    {
        for (int i = 0; i < Rows.Length; i++)
        {
            Rows[i].SetActive(i < game.PlayerGuidsSorted.Count);
            if (i < game.PlayerGuidsSorted.Count)
            {
                Player player = game.Players[game.PlayerGuidsSorted[i]];
                NameTexts[i].text = player.Name;
                FactionTexts[i].text = ScriptLocalization.Get("FactionName" + player.Faction);
                ScoreTexts[i].text = player.Score.ToString();
            }
        }
        Player winner, surrendered = game.Players.Values.FirstOrDefault(p => p.DroppedOut);
        TitleText.text = endOfGame && surrendered != null ? string.Format(ScriptLocalization.Get("Game Over Surrender"), surrendered.Name)
            : endOfGame && game.Players.TryGetValue(game.MetaGameInfos.WinnerId, out winner)
            ? string.Format(ScriptLocalization.Get("Game Over Local"), winner.Name, winner.Score) : string.Empty;
        Show();
    }

    public void ScoresManagerClicked()
    {
        if (!CanToggle(8, 12))
        {
            return;
        }
        if (shown)
        {
            Hide();
        }
        else
        {
            Game game = GameHolder._.GetCurrentGameData().Data;
            Init(game, game.MetaGameInfos.GameEnded);
        }
    }
}
