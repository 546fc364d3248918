using System;
using System.Collections.Generic;

namespace InputDevices
{
    /// <summary>
    /// The handlers registered for the keys or buttons of one device, in the order registered,
    /// and which of those keys were down on the previous Update.
    /// </summary>
    internal class HandlerList<TKey>
    {
        private enum Occasion
        {
            Down,
            Pressed,
            Released
        }

        private struct Entry
        {
            public TKey Key;
            public Occasion Occasion;
            public InputHandler Handler;
        }

        private List<Entry> entries = new List<Entry>();
        private HashSet<TKey> wasDown = new HashSet<TKey>();

        public void AddDown(TKey key, InputHandler handler)
        {
            add(key, Occasion.Down, handler);
        }

        public void AddPressed(TKey key, InputHandler handler)
        {
            add(key, Occasion.Pressed, handler);
        }

        public void AddReleased(TKey key, InputHandler handler)
        {
            add(key, Occasion.Released, handler);
        }

        private void add(TKey key, Occasion occasion, InputHandler handler)
        {
            Entry entry;
            entry.Key = key;
            entry.Occasion = occasion;
            entry.Handler = handler;
            entries.Add(entry);
        }

        /// <summary>
        /// Runs, in the order registered, every handler whose key is down (Down), has just gone
        /// down (Pressed) or has just come up (Released), then remembers what is down now.
        /// </summary>
        public void Run(Func<TKey, bool> isDown)
        {
            HashSet<TKey> nowDown = new HashSet<TKey>();
            foreach (Entry entry in entries)
                if (isDown(entry.Key))
                    nowDown.Add(entry.Key);

            foreach (Entry entry in entries)
            {
                bool now = nowDown.Contains(entry.Key);
                bool before = wasDown.Contains(entry.Key);
                switch (entry.Occasion)
                {
                    case Occasion.Down:
                        if (now) entry.Handler();
                        break;
                    case Occasion.Pressed:
                        if (now && !before) entry.Handler();
                        break;
                    case Occasion.Released:
                        if (!now && before) entry.Handler();
                        break;
                }
            }
            wasDown = nowDown;
        }
    }
}
