/*
 * A concurrent dictionary under another name, with no members of its own.
 */
using System.Collections.Concurrent;

namespace Presence2
{
    internal class ConcurrentCache<TKey, TValue> : ConcurrentDictionary<TKey, TValue>
    {
        public ConcurrentCache()
        {
        }
    }
}
