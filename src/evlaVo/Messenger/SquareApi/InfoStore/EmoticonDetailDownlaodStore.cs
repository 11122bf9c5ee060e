/*
 * Stores emoticon detail rows from a download response in a static persistent dictionary keyed by
 * a locally generated long ID. Save hands each response to AddEmoticonDetail, which first drops
 * every row with the same EmoticonID. It then adds one row per item in the response, so a repeated
 * download replaces an emoticon's details instead of duplicating them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Persistance;
using Presence2;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    internal class EmoticonDetailDownlaodStore : BaseHttpInfoStore<EmoticonDetailEntry2>
    {
        private static PersistanceConcurrentDictionary<long, EmoticonDetailPersistanceEntry> _emoticonDetailStorage = new PersistanceConcurrentDictionary<long, EmoticonDetailPersistanceEntry>();
        internal static PersistanceConcurrentDictionary<long, EmoticonDetailPersistanceEntry> EmoticonDetailStorage
        { 
            get { return _emoticonDetailStorage; }
        }

        internal static void AddEmoticonDetail( EmoticonDetailEntry2 entry )
        {
            if( _emoticonDetailStorage.Values.Select( v => v.EmoticonID ).Contains( entry.EmoticonID) )
            {
                foreach( var delTargetID in _emoticonDetailStorage.Where( e => e.Value.EmoticonID == entry.EmoticonID ).Select( i => i.Key ) )
                {
                    bool result = _emoticonDetailStorage.Remove( delTargetID );
                }
            }

            foreach( var item in entry.EmoticonDetailList )
            {
                // New ID
                long newEmoticonDetailID = _emoticonDetailStorage.Count == 0 ? 1 : _emoticonDetailStorage.Keys.Max() + 1;

                EmoticonDetailPersistanceEntry edpEntry = new EmoticonDetailPersistanceEntry( newEmoticonDetailID, entry.EmoticonID, item.Order, item.Name, item.FileName, item.UpdateTime, item.Url );
                _emoticonDetailStorage[newEmoticonDetailID] = edpEntry;
                // Each new row is persisted as soon as it is stored.
                _emoticonDetailStorage[newEmoticonDetailID].PersistProperties();
            }
        }

        internal override void Save( EmoticonDetailEntry2 resultEntry )
        {
            AddEmoticonDetail( resultEntry );
        }
    }
}
