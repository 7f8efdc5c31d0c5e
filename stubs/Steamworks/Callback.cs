// Stand-in for the Steamworks API callback registration (a Steam client with Steam Input): not the
// real client. Handlers are kept in a static list per payload type; payloads queued by the host
// (see SteamClient) are delivered to them by SteamAPI.RunCallbacks().
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<Callback<T>> handlers = new List<Callback<T>>();

        private readonly DispatchDelegate func;

        private Callback(DispatchDelegate func)
        {
            this.func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>(func);
            handlers.Add(callback);
            return callback;
        }

        // Delivers param to every registered handler, in registration order.
        internal static void Dispatch(T param)
        {
            Callback<T>[] snapshot = handlers.ToArray();
            foreach (Callback<T> callback in snapshot)
            {
                if (callback.func != null)
                {
                    callback.func(param);
                }
            }
        }

        // Queues param; the next SteamAPI.RunCallbacks() delivers it.
        internal static void Queue(T param)
        {
            CallbackQueue.Enqueue(() => Dispatch(param));
        }
    }

    // The pending deliveries of every payload type, in the order they were queued.
    internal static class CallbackQueue
    {
        private static readonly List<Action> pending = new List<Action>();

        internal static void Enqueue(Action delivery)
        {
            pending.Add(delivery);
        }

        // Runs the deliveries queued so far. Ones queued while running wait for the next call.
        internal static void Run()
        {
            Action[] batch = pending.ToArray();
            pending.Clear();
            foreach (Action delivery in batch)
            {
                delivery();
            }
        }
    }
}
