/*
 * Wraps a Dictionary so that each single read, write or add runs under one private lock object.
 * Only individual calls are guarded, so a TryGetValue followed by an Add can interleave with other
 * threads. Add keeps the first value for a key and ignores later ones, while the indexer setter
 * overwrites.
 */
using System.Collections.Generic;

namespace Valnotix.Business.JSONHelper.FastJson
{
    internal class SafeDictionary<TKey, TValue>
    {
        public SafeDictionary(int capacity)
        {
            _Dictionary = new Dictionary<TKey, TValue>(capacity);
        }

        public SafeDictionary()
        {
            _Dictionary = new Dictionary<TKey, TValue>();
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            object padlock;
            // Monitor.Enter and Exit inside try/finally act like a lock statement: the lock is
            // released even when the dictionary throws, for example on a null key.
            System.Threading.Monitor.Enter(padlock = _Padlock);
            bool result;
            try
            {
                result = _Dictionary.TryGetValue(key, out value);
            }
            finally
            {
                System.Threading.Monitor.Exit(padlock);
            }
            return result;
        }

        public TValue this[TKey key]
        {
            get
            {
                object padlock;
                System.Threading.Monitor.Enter(padlock = _Padlock);
                TValue result;
                try
                {
                    // A missing key throws KeyNotFoundException from the inner dictionary; callers
                    // unsure whether a key is present use TryGetValue instead.
                    result = _Dictionary[key];
                }
                finally
                {
                    System.Threading.Monitor.Exit(padlock);
                }
                return result;
            }
            set
            {
                object padlock;
                System.Threading.Monitor.Enter(padlock = _Padlock);
                try
                {
                    _Dictionary[key] = value;
                }
                finally
                {
                    System.Threading.Monitor.Exit(padlock);
                }
            }
        }

        public void Add(TKey key, TValue value)
        {
            object padlock;
            System.Threading.Monitor.Enter(padlock = _Padlock);
            try
            {
                // Duplicate keys are skipped silently rather than throwing, so concurrent adds of
                // one key keep whichever call got the lock first.
                if (!_Dictionary.ContainsKey(key))
                {
                    _Dictionary.Add(key, value);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(padlock);
            }
        }

        private readonly Dictionary<TKey, TValue> _Dictionary;

        /// <summary>
        /// Private and readonly, so outside code cannot lock on it or swap it between Enter and
        /// Exit.
        /// </summary>
        private readonly object _Padlock = new object();
    }
}
