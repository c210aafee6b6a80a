using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;

/// <summary>Writes costs as text: "amount name" per resource (e.g. "2 Workers, 1 Coins"), or "Free".</summary>
public class CostStringCreator : zfMonoBehaviourSingleton<CostStringCreator>
{
    public string CreateCostString(Dictionary<RessourceType, int> cost)
    {
        var parts = new List<string>();
        if (cost != null)
        {
            foreach (KeyValuePair<RessourceType, int> pair in cost.Where(c => c.Value > 0))
            {
                parts.Add(pair.Value + " " + ScriptLocalization.Get("RessourceType_" + pair.Key));
            }
        }
        return parts.Count == 0 ? ScriptLocalization.Get("NoCost") : string.Join(", ", parts);
    }

    /// <summary>The cost plus the free conversions the payment needs (additional is indexed by RessourceType).</summary>
    public string CreateCompleteCostString(Dictionary<RessourceType, int> cost, int[] additional)
    {
        var total = new Dictionary<RessourceType, int>();
        if (cost != null)
        {
            foreach (KeyValuePair<RessourceType, int> pair in cost)
            {
                total[pair.Key] = (total.TryGetValue(pair.Key, out int amount) ? amount : 0) + pair.Value;
            }
        }
        for (int i = 0; additional != null && i < additional.Length; i++)
        {
            if (additional[i] != 0)
            {
                var type = (RessourceType)i;
                total[type] = (total.TryGetValue(type, out int amount) ? amount : 0) + additional[i];
            }
        }
        return CreateCostString(total);
    }
}
