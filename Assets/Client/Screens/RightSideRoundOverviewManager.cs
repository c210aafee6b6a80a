using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The side bar with the six rounds' scoring tiles, the current round and the Fire &amp; Ice final scoring.</summary>
public class RightSideRoundOverviewManager : SideBarManager<RightSideRoundOverviewManager>
{
    public Transform[] RoundSlots;
    public Text RoundText;
    public Image FireIceScoringImage;

    public void Init()
    {
        Game game = GameHolder.Instance.GetCurrentGameData().Data;
        for (int i = 0; i < RoundSlots.Length && i < game.RoundBonuses.Count; i++)
        {
            while (RoundSlots[i].childCount > 0)
            {
                TrashMan.despawn(RoundSlots[i].GetChild(0).gameObject);
            }
            GameObject tile = TrashMan.spawn(PrefabHolder.Instance.GetMiniRoundBonus(game.RoundBonuses[i]));
            tile.transform.SetParent(RoundSlots[i], false);
            tile.transform.localPosition = Vector3.zero;
            tile.transform.localScale = i == game.RoundIndex ? new Vector3(1.2f, 1.2f, 1.2f) : Vector3.one;
        }
        RoundText.text = string.Format(ScriptLocalization.Get("% of 12"), System.Math.Max(game.RoundIndex + 1, 1));
        FireIceScoringImage.gameObject.SetActive(game.FireAndIce);
        if (game.FireAndIce)
        {
            FireIceScoringImage.sprite = PrefabHolder.Instance.GetFireIceScoring(game.FireIceScoring);
        }
    }
}
