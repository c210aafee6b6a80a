// Stand-in for the platform's achievement service: each account's unlocked achievements, kept as a record of the server
// stand-in (nothing while the server cannot be reached).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Net.Net
{
    public static class Achievements
    {
        public const string Unlocked = "achievements";

        public static List<string> Of(Guid account)
        {
            return ServerStore.Reachable ? ServerStore.Read<List<string>>(Unlocked, account) ?? new List<string>() : new List<string>();
        }

        public static void Unlock(Guid account, IEnumerable<string> names)
        {
            if (ServerStore.Reachable)
            {
                ServerStore.Change<List<string>>(Unlocked, account, list => list.AddRange(names.Except(list).ToList()));
            }
        }
    }
}
