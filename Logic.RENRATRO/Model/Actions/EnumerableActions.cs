using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    [Serializable]
    public enum EnumerableActions
    {
        // MasterActions maps these to its exchange slots as value - 8 and value - 13.
        PowerForPriest = 8,
        PowerForWorker,
        PowerForCoin,
        PriestForWorker,
        WorkerForCoin,
        CoinForScore,
        ScoreForCoin
    }
}
