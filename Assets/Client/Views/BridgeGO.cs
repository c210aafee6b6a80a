using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bridge place between two fields across a river (the bridge prefabs of PrefabHolder): its centre piece is shown,
/// in the owner's faction colour, once the bridge is built.
/// </summary>
public class BridgeGO : MonoBehaviour
{
    /// <summary>The bridge itself.</summary>
    public Image CenterPiece;
    /// <summary>The built bridge as text: "x/y - x/y (faction)"; empty while not built.</summary>
    public Text Label;

    public void ShowCenterPiece(bool built, FactionType owner)
    {
        CenterPiece.gameObject.SetActive(built);
        Label.text = string.Empty;
        if (!built)
        {
            return;
        }
        CenterPiece.color = PrefabHolder.Instance.GetFactionColor(owner);
        var ends = new List<string>();
        var ids = new List<int>();
        foreach (MapFieldGO field in MapGOManager.Instance.MapFields.Values)
        {
            if (field.Bridges.ContainsValue(this))
            {
                ends.Add((field.Data.XCoordinate + 1) + "/" + (field.Data.YCoordinate + 1));
                ids.Add(field.Data.Id);
            }
        }
        gameObject.name = transform.name = "Bridge" + string.Join("_", ids);
        Label.text = string.Join(" - ", ends) + " (" + ScriptLocalization.Get("FactionName" + owner) + ")";
    }
}
