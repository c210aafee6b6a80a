using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The town tiles TW1..TW8 (ids 0..7, all in every game), each with its owners (CityDataHolder). It shows them, lets the
/// local player pick one for a new town (the pick, then Confirm) and pulses the one another player took.
/// </summary>
public class CitiesManager : GameWindowManager<CitiesManager>
{
    private const int CityCount = 8;

    [SerializeField] private Transform citiesContainer;
    [SerializeField] private Button confirmButton;
    [SerializeField] private Text descriptionText;
    [SerializeField] private Text keysText;
    [SerializeField] private Text cityCostText;

    private readonly Dictionary<int, CityDataHolder> cities = new Dictionary<int, CityDataHolder>();
    private Action<int> onSelect;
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
        Game game = GameHolder._.GetCurrentGameData().Data;
        Clear(citiesContainer);
        cities.Clear();
        for (int id = 0; id < CityCount; id++)
        {
            var holder = SpawnTile(PrefabHolder._.GetCity(id), citiesContainer).GetComponent<CityDataHolder>();
            holder.Init(id, game.PlayerGuidsSorted.SelectMany(p => game.Players[p].ClaimedCityBonuses.Where(c => c == id).Select(c => p)).ToList(), onSelect);
            cities[id] = holder;
        }
        UpdateValues();
        Show();
    }

    /// <summary>The tile id is picked: its description, the tile raised and Confirm enabled.</summary>
    public void ShowConfirm(Action confirm, int cityId, Guid playerId)
    {
        confirmAction = confirm;
        SetDescription(cityId);
        foreach (KeyValuePair<int, CityDataHolder> city in cities)
        {
            city.Value.transform.localScale = city.Key == cityId ? new Vector3(1.2f, 1.2f, 1.2f) : Vector3.one;
        }
        confirmButton.interactable = true;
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

    public void SetDescription(int cityId)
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

    /// <summary>The tab: opens the tiles (with the pick still open, if any) or closes them.</summary>
    public void CitiesClicked()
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
}
