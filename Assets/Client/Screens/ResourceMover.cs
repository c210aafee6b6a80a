using System;
using Assets.Scripts.Shared;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bank: resource and score vignettes fly out of it to a player's HUD (earnings) or into it (payments), and
/// Source shows where an earning comes from (an exchange, favour tile, building, bonus scroll, ...).
/// </summary>
public class ResourceMover : zfMonoBehaviourSingleton<ResourceMover>
{
    public zfUGUITweener Bank;
    public zfUGUITweener Source;
    public IncomeSource CurrentSource { get; set; }
    /// <summary>Distance between the vignettes of one payment or earning.</summary>
    public float VignetteSpacing = 60f;

    public void MoveFromBank(GameObject prefab, int amount, Transform target, int index, int count, Action done)
    {
        Move(prefab, amount, Bank.transform.position + Offset(index, count), target.position, done);
    }

    public void MoveToBank(GameObject prefab, int amount, Transform origin, int index, int count, Action done)
    {
        Move(prefab, amount, origin.position, Bank.transform.position + Offset(index, count), done);
    }

    private Vector3 Offset(int index, int count)
    {
        return new Vector3((index - (count - 1) / 2f) * VignetteSpacing, 0f, 0f);
    }

    /// <summary>A vignette with the amount flies from start to end on the movement layer, then is put away.</summary>
    private void Move(GameObject prefab, int amount, Vector3 start, Vector3 end, Action done)
    {
        GameObject vignette = TrashMan.spawn(prefab);
        vignette.transform.SetParent(MovementLayerManager.Instance.transform);
        vignette.transform.position = start;
        Text amountText = vignette.GetComponentInChildren<Text>();
        if (amountText != null)
        {
            amountText.text = amount.ToString();
        }
        Go.to(vignette.transform, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig().position(end).onComplete(t =>
        {
            TrashMan.despawn(vignette);
            if (done != null)
            {
                done();
            }
        }));
    }

    /// <summary>Shows what the player earns from, unless it is shown already (the same as PlayerInfo.ShowSource).</summary>
    public void ShowSource(IncomeSource source, Guid playerId)
    {
        if (CurrentSource == source)
        {
            return;
        }
        CurrentSource = source;
        Source.StartTransition("Exit", () =>
        {
            if (Source.transform.childCount > 0)
            {
                TrashMan.despawn(Source.transform.GetChild(0).gameObject);
            }
            GameObject prefab = SourcePrefab(source, playerId);
            if (prefab != null)
            {
                GameObject sourceObject = TrashMan.spawn(prefab);
                sourceObject.transform.SetParent(Source.transform);
                sourceObject.transform.localPosition = Vector3.zero;
                sourceObject.transform.localScale = Vector3.one;
                Source.StartTransition("Enter");
            }
        });
    }

    private static GameObject SourcePrefab(IncomeSource source, Guid playerId)
    {
        PrefabHolder prefabs = PrefabHolder.Instance;
        Game game = GameHolder.Instance.GetCurrentGameData().Data;
        Player player = game.Players[playerId];
        int s = (int)source;
        if (source >= IncomeSource.Exchange_1 && source <= IncomeSource.Exchange_8)
        {
            return prefabs.GetExchange(s - 12);
        }
        if (source >= IncomeSource.Feat_1 && source <= IncomeSource.Feat_12)
        {
            return prefabs.GetMiracle(s - 20);
        }
        if (source >= IncomeSource.PowerAction1 && source <= IncomeSource.RoundPower_Air)
        {
            return prefabs.GetPowerAction(s - 52);
        }
        switch (source)
        {
            case IncomeSource.Terraform: return prefabs.TerraformAction;
            case IncomeSource.HouseLevel: return prefabs.HouseAction;
            case IncomeSource.TradeHouseLevel: return prefabs.TradehouseAction;
            case IncomeSource.CastleLevel: return prefabs.CastleAction;
            case IncomeSource.TempleLevel: return prefabs.TempleAction;
            case IncomeSource.SanctuaryLevel: return prefabs.SanctuaryAction;
            case IncomeSource.ShovelLevel: return prefabs.UpgradeShovelAction;
            case IncomeSource.BoatLevel: return prefabs.UpgradeShipAction;
            case IncomeSource.WorkerPriest: return prefabs.PlacePriest;
            case IncomeSource.GroundGain: return prefabs.GetFeatPrefab(player.Faction);
            case IncomeSource.RoundScroll: return prefabs.GetRoundScroll(game.RoundScrolls[player.CurrentRoundScrollIndex].Type);
            case IncomeSource.Pass: return prefabs.PassAction;
        }
        return null;
    }
}
