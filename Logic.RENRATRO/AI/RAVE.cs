/*
 * Keeps three values for each of five player slots and each master action index: a running average
 * of results, a sample count, and a flag set when the pair was updated since the last
 * clearUpdated. Building an instance also fills the caller's bridge dictionary, which
 * MasterPlaceBridge reads.
 */
namespace garvoVo.Logic.RENRATRO.AI
{
    using System.Collections.Generic;
    using Model;

    public class RAVE
    {
        public int[,] raveActionCount;
        public float[,] raveActionValues;
        public bool[,] raveActionUpdated;

        public RAVE(Game game, Dictionary<int, int> bridgeIndexDict)
        {
            this.raveActionCount = new int[5, (int)MasterAction.MasterActionNum.NUM_MASTER_ACTIONS];
            this.raveActionValues = new float[5, (int)MasterAction.MasterActionNum.NUM_MASTER_ACTIONS];
            this.raveActionUpdated = new bool[5, (int)MasterAction.MasterActionNum.NUM_MASTER_ACTIONS];

            MasterAction.initializeBridgeIndexDict(game, bridgeIndexDict);
        }

        public void clearUpdated()
        {
            for (int i=0; i < this.raveActionUpdated.GetLength(0); i++)
            {
                for (int j=0; j < this.raveActionUpdated.GetLength(1); j++)
                {
                    this.raveActionUpdated[i, j] = false;
                }
            }
        }

        /// <summary>
        /// Incremental mean: an average of 0.5 over 3 samples plus a result of 1 gives (1.5 + 1) /
        /// 4 = 0.625.
        /// </summary>
        public void updateRave(int player, int masterAction, float result)
        {
            this.raveActionValues[player, masterAction] =
                ((this.raveActionValues[player, masterAction] * raveActionCount[player, masterAction]) + result)
                / (raveActionCount[player, masterAction]+1);
            this.raveActionCount[player, masterAction]++;
            this.raveActionUpdated[player, masterAction] = true;
        }

        public void printAllRaveStatistics()
        {
            for(int i=0; i<3; i++)
            {
                for (int j = 0; j < (int)MasterAction.MasterActionNum.NUM_MASTER_ACTIONS; j++)
                {
                }
            }
        }

        /// <summary>
        /// Truncates the counts but keeps the averages, so later results move the averages more. A
        /// count of 7 with factor 0.5 becomes 3.
        /// </summary>
        public void reduceRaveCountsByFactor(double factor)
        {
            for (int i = 0; i < this.raveActionCount.GetLength(0); i++)
            {
                for (int j = 0; j < this.raveActionCount.GetLength(1); j++)
                {
                   this.raveActionCount[i, j] = (int)(this.raveActionCount[i, j] * factor);
                }
            }
        }
    }
}
