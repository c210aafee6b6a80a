using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    [Serializable]
    public enum EnumerableActions
    {
        // MasterActions maps these to its exchange slots by their distance from PowerForPriest and from CoinForScore.
        PowerForPriest = 8,
        PowerForWorker,
        PowerForCoin,
        PriestForWorker,
        WorkerForCoin,
        CoinForScore,
        ScoreForCoin
    }
}
