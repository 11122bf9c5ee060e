using System;
using System.ComponentModel;
using evlaVo.Messenger.SquareApi.Helper;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;

namespace evlaVo.Messenger.SquareApi.Entity
{
    internal partial class Session
    {
        /// <summary>
        /// Per participant, the time from which that participant sees the room's messages. Stored
        /// as JSON; a change made through AddItem/RemoveItem marks the property changed like a
        /// new value does, so PersistProperties writes it. Null is stored as an empty map.
        /// </summary>
        [PersistanceProperty("ParticipantMsgTimeStamp", typeof(JsonPersistanceSerializer<ExtendedDictionary<long, long>>))]
        public ExtendedDictionary<long, long> ParticipantMsgTimeStamp
        {
            get
            {
                WatchParticipantMsgTimeStamp();
                return _participantMsgTimeStamp;
            }
            set
            {
                _participantMsgTimeStamp.ItemChanged -= ParticipantMsgTimeStamp_ItemChanged;
                _participantMsgTimeStamp = value ?? new ExtendedDictionary<long, long>();
                WatchParticipantMsgTimeStamp();
                OnPropertyChanged(new PropertyChangedEventArgs("ParticipantMsgTimeStamp"));
            }
        }

        private void WatchParticipantMsgTimeStamp()
        {
            // Removing first keeps a single subscription however often this runs.
            _participantMsgTimeStamp.ItemChanged -= ParticipantMsgTimeStamp_ItemChanged;
            _participantMsgTimeStamp.ItemChanged += ParticipantMsgTimeStamp_ItemChanged;
        }

        private void ParticipantMsgTimeStamp_ItemChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("ParticipantMsgTimeStamp"));
        }
    }
}
