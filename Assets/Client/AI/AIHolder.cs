using Assets.Scripts.AIBehaveRuntime;
using garvoVo.Logic.RENRATRO.AI;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine;

/// <summary>RENRATRO's AI holder, the scene object behind AIHolderBase&lt;IAIObject&lt;ItxmAI, Game&gt;, ItxmAI, Game&gt;.</summary>
public class AIHolder : AIHolderBase<IAIObject<ItxmAI, Game>, ItxmAI, Game>
{
    /// <summary>A seat without an object in AIPrefabs gets a new one with a UctAIObject.</summary>
    protected override IAIObject<ItxmAI, Game> GetAIObject(int playerIndex)
    {
        while (AIPrefabs.Count <= playerIndex)
        {
            var go = new GameObject("AI" + AIPrefabs.Count);
            go.transform.SetParent(transform);
            go.AddComponent<UctAIObject>();
            AIPrefabs.Add(go);
        }
        return base.GetAIObject(playerIndex);
    }
}
