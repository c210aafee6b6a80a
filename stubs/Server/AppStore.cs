// Stand-in for the app store's billing (in-app purchases). No store is reachable here: it answers unpaid for every item,
// so a purchase fails and a restore finds nothing; only a test's own call (SetPaid) marks an item paid.
using System;
using System.Collections.Generic;
using System.Linq;
using Promises;

namespace Net.Net
{
    public static class AppStore
    {
        private static readonly HashSet<string> paid = new HashSet<string>();

        /// <summary>Buys the item: fails, as the store answers unpaid, unless it is already paid.</summary>
        public static Promise<string> Buy(string productId)
        {
            var answer = new Deferred<string>();
            if (Restore().Contains(productId))
            {
                answer.Resolve(productId);
            }
            else
            {
                answer.Reject(new Exception("The store did not take the payment for " + productId + "."));
            }
            return answer.Promise();
        }

        /// <summary>The items the store says are paid.</summary>
        public static List<string> Restore()
        {
            lock (paid)
            {
                return paid.ToList();
            }
        }

        /// <summary>For a test's own call only: the store says productId is paid.</summary>
        public static void SetPaid(string productId)
        {
            lock (paid)
            {
                paid.Add(productId);
            }
        }
    }
}
