using System;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The round scoring tiles of the six rounds (the current one raised) and the Fire &amp; Ice final scoring.</summary>
public class RoundBonusManager : GameWindowManager<RoundBonusManager>
{
    [SerializeField] private Transform roundsContainer;
    [SerializeField] private Text roundText;
    [SerializeField] private Image fireIceScoringImage;

    /// <summary>The tab: opens or closes the window.</summary>
    public void RoundBonusClicked()
    {
        if (!CanToggle(122, 125))
        {
            return;
        }
        if (shown)
        {
            Hide();
            return;
        }
        Game game = GameHolder._.GetCurrentGameData().Data;
        Clear(roundsContainer);
        for (int round = 0; round < game.RoundBonuses.Count; round++)
        {
            GameObject tile = SpawnTile(PrefabHolder._.GetRoundBonus(game.RoundBonuses[round]), roundsContainer);
            tile.transform.localScale = round == game.RoundIndex ? new Vector3(1.2f, 1.2f, 1.2f) : Vector3.one;
        }
        roundText.text = string.Format(ScriptLocalization.Get("% of 12"), Math.Max(game.RoundIndex + 1, 1));
        fireIceScoringImage.gameObject.SetActive(game.FireIceScoring >= 0);
        if (game.FireIceScoring >= 0)
        {
            fireIceScoringImage.sprite = PrefabHolder._.GetFireIceScoring(game.FireIceScoring);
        }
        Show();
    }
}
