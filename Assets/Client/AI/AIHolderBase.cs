using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.AI;
using garvoVo.BaseLogic.BaseModel;
using UnityEngine;

/// <summary>An AI seat's scene object: holds the AI that decides for the seat.</summary>
public interface IAIObject<TAI, TGame>
{
    TAI AI { get; }

    /// <summary>Binds the object to a seat of the game; a new AI is made when there is none yet or forceNew is set.</summary>
    void Init(TGame game, int playerIndex, bool forceNew);
}

/// <summary>
/// Holds the AI objects (AIPrefabs: scene objects with an IAIObject component, one per seat in seat order) and which
/// seat each one plays. AI decisions run on worker threads, so the seat table is locked.
/// </summary>
public class AIHolderBase<TAIObject, TAI, TGame> : zfMonoBehaviourSingleton<AIHolderBase<TAIObject, TAI, TGame>>
    where TAIObject : class, IAIObject<TAI, TGame>
    where TGame : IBaseGameBase
{
    public List<GameObject> AIPrefabs = new List<GameObject>();

    private readonly Dictionary<int, TAIObject> seats = new Dictionary<int, TAIObject>();

    /// <summary>The AI plays the local seats too (kept in the base library's AlwaysAIBridge).</summary>
    public bool AlwaysAI
    {
        get { return AlwaysAIBridge.AlwaysAI; }
        set { AlwaysAIBridge.AlwaysAI = value; }
    }

    /// <summary>The AI object playing the seat (index in Game.PlayerGuidsSorted).</summary>
    public TAIObject SelectedAI(int playerIndex)
    {
        lock (seats)
        {
            TAIObject ai;
            if (!seats.TryGetValue(playerIndex, out ai))
            {
                throw new InvalidOperationException("No AI plays seat " + playerIndex);
            }
            return ai;
        }
    }

    /// <summary>An AI for every seat of the game.</summary>
    public void InitAIs(TGame game, bool forceNew)
    {
        for (int i = 0; i < game.PlayerGuidsSorted.Count; i++)
        {
            InitAI(i, game, forceNew);
        }
    }

    /// <summary>Binds the seat's AI object (AIPrefabs[playerIndex]) to the game.</summary>
    public void InitAI(int playerIndex, TGame game, bool forceNew)
    {
        TAIObject ai = GetAIObject(playerIndex);
        ai.Init(game, playerIndex, forceNew);
        lock (seats)
        {
            seats[playerIndex] = ai;
        }
    }

    /// <summary>No seat is played by an AI any more (leaving a game).</summary>
    public void ClearAIInstances()
    {
        lock (seats)
        {
            seats.Clear();
        }
    }

    protected virtual TAIObject GetAIObject(int playerIndex)
    {
        if (playerIndex >= AIPrefabs.Count)
        {
            throw new InvalidOperationException("No AI object for seat " + playerIndex + " in AIPrefabs");
        }
        return AIPrefabs[playerIndex].GetComponent<TAIObject>();
    }
}
