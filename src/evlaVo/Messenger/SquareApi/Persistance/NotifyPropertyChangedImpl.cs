namespace evlaVo.Messenger.SquareApi.Persistance
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Presence2;

    // Base of the persisted entities: property changes are collected by OnPropertyChanged and
    // handed to the PropertyChanged subscribers (the persisters) in one batch by PersistProperties.
    public class NotifyPropertyChangedImpl : IPersistentObject
    {
        private readonly object sync = new object();
        private List<PropertyChangedEventArgs> changedProperties = new List<PropertyChangedEventArgs>();

        public event PropertyChangedEventHandlerEx PropertyChanged;

        public List<PropertyChangedEventArgs> ChangedProperties
        {
            get { return changedProperties; }
            set { changedProperties = value ?? new List<PropertyChangedEventArgs>(); }
        }

        // Queues the change; a property already queued is queued once.
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            lock (sync)
            {
                if (!changedProperties.Any(p => p.PropertyName == e.PropertyName))
                {
                    changedProperties.Add(e);
                }
            }
        }

        // Sends the queued changes to the subscribers and empties the queue.
        public void PersistProperties()
        {
            List<PropertyChangedEventArgs> changes;
            lock (sync)
            {
                if (changedProperties.Count == 0)
                {
                    return;
                }

                changes = new List<PropertyChangedEventArgs>(changedProperties);
                changedProperties.Clear();
            }

            PropertyChangedEventHandlerEx handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, changes);
            }
        }

        public void ClearChangedProperty()
        {
            lock (sync)
            {
                changedProperties.Clear();
            }
        }
    }
}
