/*
 * Holds one persisted emoticon detail row: the emoticon it belongs to, its order, name, file name,
 * update time and URL. Each property carries a PersistanceProperty attribute named the same as the
 * property. Each setter stores the value and raises PropertyChanged with that name through the
 * base class. The constructor writes the backing fields directly, so building an entry raises no
 * change events.
 */
using System.ComponentModel;

using Newtonsoft.Json;

using evlaVo.Messenger.SquareApi.Persistance;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class EmoticonDetailPersistanceEntry : NotifyPropertyChangedImpl
    {
        /// <summary>
        /// Marked as the key; EmoticonDetailDownlaodStore fills it with the dictionary key it
        /// generates, so the two must stay equal.
        /// </summary>
        [PersistanceProperty( "EmoticonDetailID", IsKey = true )]
        public long EmoticonDetailID
        {
            get { return _emoticonDetailID; }
            set
            {
                _emoticonDetailID = value;
                OnPropertyChanged( new PropertyChangedEventArgs( "EmoticonDetailID" ) );
            }
        }

        /// <summary>
        /// Groups rows: the download store removes every row with a matching EmoticonID before it
        /// adds a new set.
        /// </summary>
        [PersistanceProperty( "EmoticonID" )]
        public long EmoticonID
        {
            get { return _emoticonID; }
            set
            {
                _emoticonID = value;
                OnPropertyChanged( new PropertyChangedEventArgs( "EmoticonID" ) );
            }
        }

        /// <summary>
        /// Filled from the downloaded item's Order value.
        /// </summary>
        [PersistanceProperty( "DetailOrder" )]
        public int DetailOrder
        {
            get { return _detailOrder; }
            set
            {
                _detailOrder = value;
                OnPropertyChanged( new PropertyChangedEventArgs( "DetailOrder" ) );
            }
        }

        [PersistanceProperty( "Name" )]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged( new PropertyChangedEventArgs( "Name" ) );
            }
        }

        [PersistanceProperty( "FileName" )]
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                OnPropertyChanged( new PropertyChangedEventArgs( "FileName" ) );
            }
        }

        [PersistanceProperty( "UpdateTime" )]
        public long UpdateTime
        {
            get { return _updateTime; }
            set
            {
                _updateTime = value;
                OnPropertyChanged( new PropertyChangedEventArgs( "UpdateTime" ) );
            }
        }

         [PersistanceProperty( "Url" )]
        public string Url
        {
            get { return _url; }
            set
            {
                _url = value;
                OnPropertyChanged( new PropertyChangedEventArgs( "Url" ) );
            }
        }

        /// <summary>
        /// Internal, so entries are created only inside this assembly; the argument order matches
        /// the call in EmoticonDetailDownlaodStore.
        /// </summary>
        internal EmoticonDetailPersistanceEntry( long emoticonDetailID, long emoticonID, int detailOrder, string name, string fileName, long updateTime, string url )
        {
            this._emoticonDetailID = emoticonDetailID;
            this._emoticonID = emoticonID;
            this._detailOrder = detailOrder;
            this._name = name;
            this._fileName = fileName;
            this._updateTime = updateTime;
            this._url = url;
        }

        private long _emoticonDetailID;
        private long _emoticonID;
        private int _detailOrder;
        private string _name;
        private string _fileName;
        private long _updateTime;
        private string _url;
    }
}
