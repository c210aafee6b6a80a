using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A window of tiles (favour tiles, town tiles) that shows them and lets the local player pick one: a click on a tile calls
/// the pick, ShowConfirm raises it and enables Confirm, Confirm runs the choice. The tab (or its key) opens and closes it.
/// </summary>
public abstract class TilePickWindowManager<T> : GameWindowManager<T> where T : MonoBehaviour
{
    [SerializeField] protected Button confirmButton;
    [SerializeField] protected Text descriptionText;

    protected Action<int> onSelect;
    private string selectText;
    private Action confirmAction;

    protected override void Awake()
    {
        base.Awake();
        confirmButton.onClick.AddListener(ConfirmClicked);
    }

    /// <summary>Shows the tiles to look at (a click shows a tile's description).</summary>
    public void Init()
    {
        Init(null, string.Empty);
    }

    /// <summary>Shows the tiles; a click on a tile with a copy left calls onSelect with its id.</summary>
    public void Init(Action<int> onSelect, string text)
    {
        this.onSelect = onSelect;
        selectText = text;
        confirmAction = null;
        confirmButton.interactable = false;
        descriptionText.text = text;
        SpawnTiles();
        Show();
    }

    /// <summary>The tile id is picked: its description, the tile raised and Confirm enabled, unless the player may not take it.</summary>
    protected void ShowConfirm(Action confirm, int id, bool allowed)
    {
        confirmAction = allowed ? confirm : null;
        SetDescription(id);
        foreach (KeyValuePair<int, Transform> tile in Tiles())
        {
            tile.Value.localScale = tile.Key == id && allowed ? new Vector3(1.2f, 1.2f, 1.2f) : Vector3.one;
        }
        confirmButton.interactable = allowed;
        Show();
    }

    public void ConfirmClicked()
    {
        if (confirmAction == null)
        {
            return;
        }
        Action confirm = confirmAction;
        confirmAction = null;
        onSelect = null;
        confirmButton.interactable = false;
        confirm();
    }

    /// <summary>The tab: opens the tiles (with the pick still open, if any) or closes them.</summary>
    protected void Toggle()
    {
        if (!CanToggle())
        {
            return;
        }
        if (shown)
        {
            Hide();
        }
        else
        {
            Init(onSelect, onSelect == null ? string.Empty : selectText);
        }
    }

    public abstract void SetDescription(int id);

    /// <summary>Spawns the tiles into the window.</summary>
    protected abstract void SpawnTiles();

    /// <summary>The spawned tiles by id.</summary>
    protected abstract IEnumerable<KeyValuePair<int, Transform>> Tiles();
}
