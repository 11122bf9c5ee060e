using System;
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi.Helper
{
    public class ExtendedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public event EventHandler ItemChanged; // events that listeners can listen to

        public ExtendedDictionary()
            : base()
        {
        }

        public void AddItem(TKey key, TValue value)
        {
            // Modify the item then call the subscribers
            this[key] = value;
            if (ItemChanged != null)
                ItemChanged(this, EventArgs.Empty); // gets all event subscribers and calls them
        }

        public void RemoveItem(TKey key)
        {
            // Modify the item then call the subscribers
            this.Remove(key);
            if (ItemChanged != null)
                ItemChanged(this, EventArgs.Empty); // gets all event subscribers and calls them
        }
    }
}
