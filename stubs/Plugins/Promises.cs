// Stand-in for the Promises plug-in: a Deferred is resolved or rejected once; its Promise runs the
// Done (resolved) or Fail (rejected) callbacks and the Always ones then, or at once when they are added later.
using System;
using System.Collections.Generic;

namespace Promises
{
    public class Promise<T>
    {
        private readonly List<Action<T>> done = new List<Action<T>>();
        private readonly List<Action<Exception>> fail = new List<Action<Exception>>();
        private bool settled;
        private T value;
        private Exception error;

        public Promise<T> Done(Action<T> callback)
        {
            lock (done)
            {
                if (!settled)
                {
                    done.Add(callback);
                    return this;
                }
            }
            if (error == null)
            {
                callback(value);
            }
            return this;
        }

        public Promise<T> Fail(Action<Exception> callback)
        {
            lock (done)
            {
                if (!settled)
                {
                    fail.Add(callback);
                    return this;
                }
            }
            if (error != null)
            {
                callback(error);
            }
            return this;
        }

        public Promise<T> Always(Action callback)
        {
            Done(v => callback());
            return Fail(e => callback());
        }

        internal void Settle(T result, Exception exception)
        {
            lock (done)
            {
                if (settled)
                {
                    return;
                }
                settled = true;
                value = result;
                error = exception;
            }
            if (exception == null)
            {
                done.ForEach(a => a(result));
            }
            else
            {
                fail.ForEach(a => a(exception));
            }
            done.Clear();
            fail.Clear();
        }
    }

    public class Promise
    {
        internal readonly Promise<object> inner = new Promise<object>();

        public Promise Done(Action callback)
        {
            inner.Done(v => callback());
            return this;
        }
    }

    public class Deferred
    {
        private readonly Promise promise = new Promise();

        public void Resolve()
        {
            promise.inner.Settle(null, null);
        }

        public Promise Promise()
        {
            return promise;
        }
    }

    public class Deferred<T>
    {
        private readonly Promise<T> promise = new Promise<T>();

        public void Resolve()
        {
            promise.Settle(default(T), null);
        }

        public void Resolve(T value)
        {
            promise.Settle(value, null);
        }

        public void Reject(Exception error)
        {
            promise.Settle(default(T), error ?? new Exception("Rejected"));
        }

        public Promise<T> Promise()
        {
            return promise;
        }
    }
}
