using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Map;
using UnityEngine.UI;

/// <summary>
/// The side bar with the terrain wheel: the seven terrains from the current player's home on, each with the spades
/// it takes to turn it into home, and the player's workers per spade.
/// </summary>
public class LeftSideTerraformManager : SideBarManager<LeftSideTerraformManager>
{
    public Image[] ColorImages;
    public Text[] SpadeTexts;
    public Text ShovelCostText;

    public void Init(Player player)
    {
        Game game = GameHolder.Instance.GetCurrentGameData().Data;
        FieldColor home = player.Homefield == FieldColor.Colorless ? game.ColorToColorless : player.Homefield;
        List<FieldColor> colors = MapController.GetSortedColors(home);
        for (int i = 0; i < colors.Count && i < ColorImages.Length && i < SpadeTexts.Length; i++)
        {
            ColorImages[i].sprite = PrefabHolder.Instance.GetFieldColorImage(colors[i]);
            int steps = MapController.GetTerraformSteps(home, colors[i], game);
            SpadeTexts[i].text = steps == MapController.NotTransformable ? "-" : steps.ToString();
        }
        ShovelCostText.text = player.ShovelWorkerCost.ToString();
    }
}
