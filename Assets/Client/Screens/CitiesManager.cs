using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The town tiles TW1..TW8 (ids 0..7, all in every game), each with its owners (CityDataHolder). It shows them, lets the
/// local player pick one for a new town (the pick, then Confirm) and pulses the one another player took.
/// </summary>
public class CitiesManager : TilePickWindowManager<CitiesManager>
{
    private const int CityCount = 8;

    [SerializeField] private Transform citiesContainer;
    [SerializeField] private Text keysText;
    [SerializeField] private Text cityCostText;

    private readonly Dictionary<int, CityDataHolder> cities = new Dictionary<int, CityDataHolder>();

    protected override void SpawnTiles()
    {
        Game game = GameHolder._.GetCurrentGameData().Data;
        Clear(citiesContainer);
        cities.Clear();
        for (int id = 0; id < CityCount; id++)
        {
            var holder = SpawnTile(PrefabHolder._.GetCity(id), citiesContainer).GetComponent<CityDataHolder>();
            holder.Init(id, game.PlayerGuidsSorted.SelectMany(p => game.Players[p].ClaimedCityBonuses.Where(c => c == id).Select(c => p)).ToList(), onSelect);
            // A pick lists only the tiles with a copy left.
            holder.gameObject.SetActive(onSelect == null || GameLogicController.CityBonusLeft(game, id));
            cities[id] = holder;
        }
        UpdateValues();
    }

    protected override IEnumerable<KeyValuePair<int, Transform>> Tiles()
    {
        return cities.Select(c => new KeyValuePair<int, Transform>(c.Key, c.Value.transform));
    }

    public void ShowConfirm(Action confirm, int cityId, Guid playerId)
    {
        ShowConfirm(confirm, cityId, true);
    }

    public override void SetDescription(int cityId)
    {
        descriptionText.text = ScriptLocalization.Get("CityDescription" + cityId);
    }

    public Promise HighlightCity(int cityId)
    {
        return cities[cityId].Highlight();
    }

    /// <summary>The current player's keys and the power a town needs.</summary>
    public void UpdateValues()
    {
        Game game = GameHolder._.GetCurrentGameData().Data;
        Player player = game.Players[game.CurrentPlayer];
        keysText.text = player.Ressources[(int)RessourceType.PriestKey].ToString();
        cityCostText.text = player.CityCost.ToString();
    }

    public void CitiesClicked()
    {
        Toggle();
    }
}
