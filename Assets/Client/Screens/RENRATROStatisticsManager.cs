using garvoVo.Logic.RENRATRO.Model;
using UnityEngine.UI;

/// <summary>The profile screen's statistics of this game: the base's counts and highest ELO, and the current ELO.</summary>
public class RENRATROStatisticsManager : StatisticsManager<Statistics>
{
    public Text CurrentELOText;

    protected override void AdditionalStats(Statistics statistics)
    {
        CurrentELOText.text = statistics.CurrentELOScore.ToString();
    }

    protected override void ClearAdditional()
    {
        CurrentELOText.text = string.Empty;
    }
}
