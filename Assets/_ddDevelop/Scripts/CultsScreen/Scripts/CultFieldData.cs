/*
 * Holds the marker slots of one field on a cult track and fills them one after another. Clear
 * hides all slots and resets the fill counter, and AddPlayer colours and shows the next slot.
 * GetPlayerMeeple returns a coloured, free-standing copy of the next slot for a move animation
 * without using the slot up. AnimateLast pulses the slot filled most recently.
 */
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;

public class CultFieldData : MonoBehaviour
{
    [SerializeField]GameObject[] MeepleSlots;
    /// <summary>
    /// Number of filled slots, which is also the index of the next free one; only Clear resets it.
    /// More players on one field than MeepleSlots.Length would index past the array.
    /// </summary>
    private int nextslot;


    [ContextMenu("SetComponents")]
    void SetComponents()
    {
        var list = new List<GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            list.Add(transform.GetChild(i).gameObject);
        }
        MeepleSlots = list.ToArray();
    }

    public void Clear()
    {
        nextslot = 0;
        foreach (var slot in MeepleSlots)
        {
            slot.SetActive(false);
        }
    }

    public void AddPlayer(Player player)
    {
        MeepleSlots[nextslot].SetActive(true);
        FieldColor color = player.Homefield;
        // Shapeshifters and Riverwalkers are drawn in the game's FirstColorToColorless instead of
        // their Homefield.
        if (player.Faction == FactionType.Shapeshifters || player.Faction == FactionType.Riverwalkers)
            color = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.FirstColorToColorless;

        MeepleSlots[nextslot].GetComponentInChildren<Image>().sprite = zfMonoBehaviourSingleton<PrefabHolder>._.GetMeepleColor(color);
        nextslot++;
    }

    public GameObject GetPlayerMeeple(Player player)
    {
        MeepleSlots[nextslot].SetActive(true);
        FieldColor color = player.Homefield;
        if (player.Faction == FactionType.Shapeshifters || player.Faction == FactionType.Riverwalkers)
            color = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.FirstColorToColorless;

        MeepleSlots[nextslot].GetComponentInChildren<Image>().sprite = zfMonoBehaviourSingleton<PrefabHolder>._.GetMeepleColor(color);
        // The slot is shown and coloured before cloning, so the copy starts active and coloured.
        // The slot itself is hidden again and nextslot stays unchanged.
        var meeple = Instantiate(MeepleSlots[nextslot]);
        meeple.transform.parent = transform;
        meeple.transform.localPosition = new Vector3();
        meeple.transform.localScale = Vector3.one;
        MeepleSlots[nextslot].SetActive(false);
        return meeple;
    }

    public Promise AnimateLast()
    {
        var def = new Deferred();
        // Targets the slot filled last, so at least one AddPlayer must follow Clear. Each tween
        // takes half of GUIMovementDuration, scaling to 1.5 and back, and the up/down pair is
        // appended twice.
        var up = new GoTween(MeepleSlots[nextslot - 1].transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 2f,
            new GoTweenConfig().scale(new Vector3(1.5f, 1.5f, 1.5f)));
        var down = new GoTween(MeepleSlots[nextslot - 1].transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration / 2f,
            new GoTweenConfig().scale(Vector3.one));
        GoTweenChain chain = new GoTweenChain();
        chain.autoRemoveOnComplete = true;
        chain
            .append(up).append(down)
            .append(up).append(down)
            .setOnCompleteHandler((tween) =>
            {
                def.Resolve();
            });
        chain.play();

        return def.Promise();
    }
}
