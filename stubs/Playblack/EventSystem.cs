// Small working replacement of the Playblack library, written from its callers in src/: events
// handed to every handler registered for their type.
using System;
using System.Collections.Generic;

namespace Playblack.EventSystem.Events
{
    public abstract class Event<T> where T : Event<T>
    {
        static readonly List<Action<T>> handlers = new List<Action<T>>();

        public static void Register(Action<T> handler) => handlers.Add(handler);

        public static void Unregister(Action<T> handler) => handlers.Remove(handler);

        public void Call()
        {
            foreach (var handler in handlers.ToArray())
                handler((T)this);
        }
    }
}
