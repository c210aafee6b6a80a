using System;
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One hex of the map (the tile prefabs of PrefabHolder): shows its field's terrain and building and whether it is focused;
/// a click on it runs the action MapGOManager gave it with SetFocus.
/// </summary>
public class MapFieldGO : MonoBehaviour, IPointerClickHandler
{
    /// <summary>The hex: terrain sprite, tinted grey by MapGOManager when the field is in a town.</summary>
    public Image image;
    /// <summary>Shown while the field is focused.</summary>
    public GameObject Highlight;
    /// <summary>The hex as text: "x/y terrain [building (faction)]", then " *" when focused and " >" when it can be clicked.</summary>
    public Text Label;
    /// <summary>The bridges across the river, by the id of the field at the other end.</summary>
    public Dictionary<int, BridgeGO> Bridges = new Dictionary<int, BridgeGO>();

    private MapField data;
    private FieldColor color;
    private BuildingType buildingType = BuildingType.NotAsigned;
    private FactionType faction = FactionType.None;
    private GameObject building;
    private Action<int> onClick;
    private bool focused;

    /// <summary>The field shown; setting it (MapGOManager.Generate, also on a pooled tile) resets the hex to that field.</summary>
    public MapField Data
    {
        get { return data; }
        set
        {
            data = value;
            gameObject.name = transform.name = "Field" + value.Id;
            color = value.Color;
            if (color != FieldColor.River)
            {
                image.sprite = PrefabHolder.Instance.GetFieldColorImage(color);
            }
            Bridges.Clear();
            RemoveBuilding();
            SetFocus(false, null);
        }
    }

    void Awake()
    {
        Highlight.SetActive(false);
    }

    /// <summary>Puts the faction's building of that type on the hex, replacing the one there; def (may be null) is resolved when it stands.</summary>
    public void AddBuilding(BuildingType type, FactionType owner, Deferred<Exception> def)
    {
        RemoveBuilding();
        if (type != BuildingType.NotAsigned)
        {
            building = TrashMan.spawn(PrefabHolder.Instance.GetBuilding(owner, type));
            building.transform.SetParent(transform);
            building.transform.localPosition = Vector3.zero;
            buildingType = type;
            faction = owner;
        }
        Refresh();
        if (def != null)
        {
            Run.After(ParameterHolder.Instance.GUIMovementDuration, () => def.Resolve());
        }
    }

    /// <summary>Plays the terrain's effect on the hex, then shows the new terrain and resolves def.</summary>
    public void StartTerraform(FieldColor newColor, Deferred<Exception> def)
    {
        GameObject effect = TrashMan.spawn(PrefabHolder.Instance.GetEffect(newColor));
        effect.transform.SetParent(transform);
        effect.transform.localPosition = Vector3.zero;
        Run.After(ParameterHolder.Instance.GUIMovementDuration, () =>
        {
            TrashMan.despawn(effect);
            color = newColor;
            image.sprite = PrefabHolder.Instance.GetFieldColorImage(newColor);
            Refresh();
            if (def != null)
            {
                def.Resolve();
            }
        });
    }

    /// <summary>Highlights the hex or not; onClickAction (null: not clickable) gets the field id when the hex is clicked.</summary>
    public void SetFocus(bool highlight, Action<int> onClickAction)
    {
        focused = highlight;
        onClick = onClickAction;
        Highlight.SetActive(highlight);
        Refresh();
    }

    /// <summary>Runs the hex's action; in the tutorial only on the hex the step shows, going on where the step asks for the tap.</summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        MainGameScreenManager main = MainGameScreenManager.Instance;
        if (onClick != null && data != null && (!main.InTutorial || data.Id == main.TutorialAcceptedId))
        {
            onClick(data.Id);
            if (main.InTutorial && main.TutorialStep.Is(112, 137, 212))
            {
                main.AdvanceTutorial();
            }
        }
    }

    private void RemoveBuilding()
    {
        if (building != null)
        {
            TrashMan.despawn(building);
        }
        building = null;
        buildingType = BuildingType.NotAsigned;
    }

    private void Refresh()
    {
        string text = (data.XCoordinate + 1) + "/" + (data.YCoordinate + 1) + " " + ScriptLocalization.Get("FieldColor_" + color);
        if (buildingType != BuildingType.NotAsigned)
        {
            text += " " + ScriptLocalization.Get(buildingType.ToString()) + " (" + ScriptLocalization.Get("FactionName" + faction) + ")";
        }
        if (focused)
        {
            text += " *";
        }
        if (onClick != null)
        {
            text += " >";
        }
        Label.text = text;
    }
}
