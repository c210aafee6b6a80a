using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The favour tiles FAV1..FAV12 (ids 0..11; FAV1..FAV4 once, the others three times). It shows them (a click shows a tile's
/// description and owners), lets the local player pick one (the pick, then Confirm) and pulses the one another player took.
/// </summary>
public class MiraclesManager : GameWindowManager<MiraclesManager>
{
    private const int MiracleCount = 12;

    [SerializeField] private Transform miraclesContainer;
    [SerializeField] private Button confirmButton;
    [SerializeField] private Text descriptionText;

    private readonly Dictionary<int, GameObject> miracles = new Dictionary<int, GameObject>();
    private Action<int> onSelect;
    private string selectText;
    private Action confirmAction;

    protected override void Awake()
    {
        base.Awake();
        confirmButton.onClick.AddListener(ConfirmClicked);
    }

    /// <summary>Shows the tiles to look at.</summary>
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
        Clear(miraclesContainer);
        miracles.Clear();
        for (int id = 0; id < MiracleCount; id++)
        {
            GameObject tile = SpawnTile(PrefabHolder._.GetMiracle(id), miraclesContainer);
            int miracleId = id;
            Button button = tile.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => MiracleClicked(miracleId));
            miracles[id] = tile;
        }
        Show();
    }

    /// <summary>The tile id is picked: its description, the tile raised and Confirm enabled unless the player has it already.</summary>
    public void ShowConfirm(Action confirm, int miracleId, Guid playerId)
    {
        bool owned = GameHolder._.GetCurrentGameData().Data.Players[playerId].ClaimedMiracles.Contains(miracleId);
        confirmAction = owned ? null : confirm;
        SetDescription(miracleId);
        foreach (KeyValuePair<int, GameObject> miracle in miracles)
        {
            miracle.Value.transform.localScale = miracle.Key == miracleId && !owned ? new Vector3(1.2f, 1.2f, 1.2f) : Vector3.one;
        }
        confirmButton.interactable = !owned;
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

    public Promise HighlightMiracle(int miracleId)
    {
        return Pulse(miracles[miracleId].transform);
    }

    /// <summary>The tab: opens the tiles (with the pick still open, if any) or closes them.</summary>
    public void MiraclesClicked()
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

    private void MiracleClicked(int miracleId)
    {
        Game game = GameHolder._.GetCurrentGameData().Data;
        List<Player> owners = game.PlayerGuidsSorted.Select(p => game.Players[p]).Where(p => p.ClaimedMiracles.Contains(miracleId)).ToList();
        if (onSelect != null && owners.Count < (miracleId < 4 ? 1 : 3))
        {
            onSelect(miracleId);
            return;
        }
        SetDescription(miracleId);
        if (owners.Count > 0)
        {
            descriptionText.text += " (" + string.Join(", ", owners.Select(p => ScriptLocalization.Get("FactionName" + p.Faction))) + ")";
        }
    }

    private void SetDescription(int miracleId)
    {
        descriptionText.text = ScriptLocalization.Get("MiracleDescription" + miracleId);
    }
}
