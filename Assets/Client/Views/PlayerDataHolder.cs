using System.Globalization;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using UnityEngine.UI;

/// <summary>
/// One player of the players window (PlayersManager): name and faction, and with details the score, coins, workers,
/// priests, power in bowls I/II/III and cult steps fire/water/earth/air.
/// </summary>
public class PlayerDataHolder : UnityEngine.MonoBehaviour
{
    public Text NameText;
    public Text FactionText;
    public Image FactionImage;
    public Text ScoreText;
    public Text CoinText;
    public Text WorkerText;
    public Text PriestText;
    public Text PowerText;
    public Text CultText;

    /// <summary>Shows the player; showDetails is false while the factions are being chosen.</summary>
    public void Init(Player player, bool showDetails)
    {
        NameText.text = player.Name ?? string.Empty;
        FactionText.text = ScriptLocalization.Get("FactionName" + player.Faction);
        FactionImage.sprite = PrefabHolder.Instance.GetFactionImage(player.Faction);
        int[] r = player.Ressources;
        ScoreText.text = showDetails ? player.Score.ToString(CultureInfo.InvariantCulture) : string.Empty;
        CoinText.text = showDetails ? r[(int)RessourceType.Coin].ToString() : string.Empty;
        WorkerText.text = showDetails ? r[(int)RessourceType.Worker].ToString() : string.Empty;
        PriestText.text = showDetails ? r[(int)RessourceType.Priest].ToString() : string.Empty;
        PowerText.text = showDetails ? r[(int)RessourceType.ManaBlack] + "/" + r[(int)RessourceType.ManaBlue] + "/" + r[(int)RessourceType.ManaRed] : string.Empty;
        CultText.text = showDetails ? r[(int)RessourceType.Fire] + "/" + r[(int)RessourceType.Water] + "/" + r[(int)RessourceType.Earth] + "/" + r[(int)RessourceType.Air] : string.Empty;
    }
}
