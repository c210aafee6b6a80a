// Stand-in for the Promises plug-in: a Deferred is resolved or rejected once; its Promise runs the
// Done/Fail callbacks then, or at once when they are added later.
using System;
using System.Collections.Generic;

namespace Promises
{
    public class Promise
    {
        private readonly List<Action> done = new List<Action>();
        private bool resolved;

        public Promise Done(Action callback)
        {
            if (resolved)
            {
                callback();
            }
            else
            {
                done.Add(callback);
            }
            return this;
        }

        internal void Resolve()
        {
            if (resolved)
            {
                return;
            }
            resolved = true;
            foreach (Action a in done)
            {
                a();
            }
            done.Clear();
        }
    }

    public class Deferred
    {
        private readonly Promise promise = new Promise();

        public void Resolve()
        {
            promise.Resolve();
        }

        public Promise Promise()
        {
            return promise;
        }
    }
}
