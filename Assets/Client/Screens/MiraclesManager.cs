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
public class MiraclesManager : TilePickWindowManager<MiraclesManager>
{
    private const int MiracleCount = 12;

    [SerializeField] private Transform miraclesContainer;

    private readonly Dictionary<int, GameObject> miracles = new Dictionary<int, GameObject>();

    protected override void SpawnTiles()
    {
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
    }

    protected override IEnumerable<KeyValuePair<int, Transform>> Tiles()
    {
        return miracles.Select(m => new KeyValuePair<int, Transform>(m.Key, m.Value.transform));
    }

    /// <summary>The tile id is picked; Confirm stays off when the player has it already.</summary>
    public void ShowConfirm(Action confirm, int miracleId, Guid playerId)
    {
        ShowConfirm(confirm, miracleId, !GameHolder._.GetCurrentGameData().Data.Players[playerId].ClaimedMiracles.Contains(miracleId));
    }

    public Promise HighlightMiracle(int miracleId)
    {
        return Pulse(miracles[miracleId].transform);
    }

    public void MiraclesClicked()
    {
        Toggle();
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

    public override void SetDescription(int miracleId)
    {
        descriptionText.text = ScriptLocalization.Get("MiracleDescription" + miracleId);
    }
}
