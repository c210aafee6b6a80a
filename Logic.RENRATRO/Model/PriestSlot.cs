using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    /// <summary>A priest space of a cult track: a priest sent there stays for the rest of the game.</summary>
    [Serializable]
    public class PriestSlot
    {
        public PriestSlot()
        {
            Owner = Guid.Empty;
        }

        public PriestSlot(PriestSlot other)
        {
            Owner = other.Owner;
            Amount = other.Amount;
        }

        /// <summary>Guid.Empty while free.</summary>
        public Guid Owner { get; set; }

        /// <summary>Cult steps the space gives (3, 2, 2, 2).</summary>
        public int Amount { get; set; }
    }
}
