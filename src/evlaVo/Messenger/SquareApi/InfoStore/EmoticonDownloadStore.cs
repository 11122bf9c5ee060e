/*
 * Keeps a shared, persisted table of emoticon set metadata keyed by emoticon ID, and installs
 * downloaded sets on disk. Entries enter the table through Load, AddEmoticonInfo or
 * UpdateEmoticonInfo, and the last two call PersistProperties on the stored entry.
 * SaveEmoticonFile writes a downloaded zip into the emoticon folder and unpacks it into a folder
 * named after the set's ID. For a set not yet in the table, it then builds a checksum listing of
 * the unpacked files, records the entry and notifies SquareApiManager.
 */
namespace evlaVo.Messenger.SquareApi.InfoStore
{
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.Persistance;
    using evlaVo.Messenger.SquareApi.Util;
    using evlaVo.Messenger.Utility.Emoticon;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public class EmoticonDownloadStore : BaseHttpInfoStore<GetEmoticonListResponseEntry>
    {
        private GetEmoticonListResponseEntry entry;

        public EmoticonDownloadStore()
        {
        }

        /// <summary>
        /// One process-wide table keyed by EmoticonID; every static method here reads or writes it,
        /// and EmoticonInfoStorage hands the same object to other code in the assembly.
        /// </summary>
        private static PersistanceConcurrentDictionary<long, EmoticonInfoPersistanceEntry> _emoticonInfoStorage = new PersistanceConcurrentDictionary<long, EmoticonInfoPersistanceEntry>();
        internal static PersistanceConcurrentDictionary<long, EmoticonInfoPersistanceEntry> EmoticonInfoStorage
        {
            get
            {
                return _emoticonInfoStorage;
            }
        }

        /// <summary>
        /// Adds already persisted entries under each entry's EmoticonID; a null list leaves the
        /// table as it was. Unlike AddEmoticonInfo, it calls no PersistProperties.
        /// </summary>
        internal static void Load(List<EmoticonInfoPersistanceEntry> entryList)
        {
            if (entryList != null)
            {
                foreach (var entry in entryList)
                {
                    _emoticonInfoStorage.Add(entry.EmoticonID, entry);
                }
            }
        }

        /// <summary>
        /// Stores a new entry under emoticonID, replacing any entry already there, so for a
        /// duplicate ID only the newest data is kept. The constructor takes isLocal before the hash
        /// data, the reverse of this parameter list.
        /// </summary>
        internal static void AddEmoticonInfo(long emoticonID,
            string name,
            string enName,
            string description,
            string enDescription,
            long updateTime,
            string setUrl,
            long setSize,
            string detailThumbUrl,
            string listThumbUrl,
            int order,
            string emoticonHashData,
            bool isLocal = false)
        {
            EmoticonInfoPersistanceEntry emoticonInfoEntry = new EmoticonInfoPersistanceEntry(emoticonID, name, enName, description, enDescription, updateTime, setUrl, setSize, detailThumbUrl, listThumbUrl, order, isLocal, emoticonHashData);

            _emoticonInfoStorage[emoticonID] = emoticonInfoEntry;
            _emoticonInfoStorage[emoticonID].PersistProperties();
        }

        /// <summary>
        /// Changes an entry already in the table and persists it; an unknown ID does nothing and
        /// creates nothing. EmoticonOrder and IsLocal keep their values, and each property set
        /// raises its own PropertyChanged before the single PersistProperties call.
        /// </summary>
        internal static void UpdateEmoticonInfo(long emoticonID,
            string name,
            string enName,
            string description,
            string enDescription,
            long updateTime,
            string setUrl,
            long setSize,
            string detailThumbUrl,
            string listThumbUrl,
            string emoticonHashData)
        {
            EmoticonInfoPersistanceEntry item = null;
            if (_emoticonInfoStorage.TryGetValue(emoticonID, out item))
            {
                item.Name = name;
                item.EnName = enName;
                item.Description = description;
                item.EnDescription = enDescription;
                item.UpdateTime = updateTime;
                item.SetUrl = setUrl;
                item.SetSize = setSize;
                item.DetailThumbUrl = detailThumbUrl;
                item.ListThumbUrl = listThumbUrl;
                item.EmoticonHashData = emoticonHashData;

                item.PersistProperties();
            }
        }

        internal override void Save(GetEmoticonListResponseEntry resultEntry)
        {
            this.entry = resultEntry;
        }

        /// <summary>
        /// Returns whether the set was unpacked. It returns false before writing anything if
        /// fileName resolves outside the emoticon folder. It also returns false if unpacking fails,
        /// and in that case the zip stays on disk. A set whose ID is already in the table returns
        /// true after unpacking, with its stored metadata, hash data and order unchanged and no
        /// manager calls.
        /// </summary>
        internal static bool SaveEmoticonFile(byte[] buf, string fileName, EmoticonInfoPersistanceEntry entry)
        {
            string zipFilePath = Path.Combine(EmoticonValueSet.EMOTICON_FOLDER_PATH, fileName);
            string dirPath = Path.Combine(EmoticonValueSet.EMOTICON_FOLDER_PATH, entry.EmoticonID.ToString());

            // The check must come before any write, since relative segments or a rooted fileName
            // would make Path.Combine point outside the emoticon folder.
            if (!IsInsideFolder(EmoticonValueSet.EMOTICON_FOLDER_PATH, zipFilePath))
            {
                return false;
            }

            // CreateDirectory also creates missing parents, which makes sure the emoticon folder
            // exists before the zip is written into it.
            if (!Directory.Exists(Path.GetFullPath(dirPath)))
            {
                DirectoryInfo info = Directory.CreateDirectory(Path.GetFullPath(dirPath));
            }
            
            // zip파일 저장
            File.WriteAllBytes(zipFilePath, buf);

            // 압축 풀기
            if (!ZipHelper.Decompress(zipFilePath, dirPath))
            {
                return false;
            }

            // zip파일 삭제
            File.Delete(zipFilePath);

            // The listing reads the unpacked small, large and group subfolders, so it must run
            // after Decompress. The manager is then asked, in this order, to set the order to 1,
            // fetch the detail list and raise the download-done event.
            if (false == _emoticonInfoStorage.ContainsKey(entry.EmoticonID))
            {
                string hashData = CreateEmoticonHashData(entry.EmoticonID.ToString());
                AddEmoticonInfo(entry.EmoticonID, entry.Name, entry.EnName, entry.Description, entry.EnDescription, entry.UpdateTime, entry.SetUrl, entry.SetSize, entry.DetailThumbUrl, entry.ListThumbUrl, entry.EmoticonOrder, hashData);

                SingletonLazy<SquareApiManager>.Instance.SetEmoticonOrder(entry.EmoticonID, 1);
                SingletonLazy<SquareApiManager>.Instance.GetEmoticonDetailList(entry.EmoticonID);
                SingletonLazy<SquareApiManager>.Instance.RaiseEmoticonFileDownloadDone(entry.EmoticonID);
            }
            
            return true;
        }

        /// <summary>
        /// True only when path resolves strictly below baseFolder, compared case-insensitively; an
        /// empty base means the current directory. The base gets one trailing separator, so with
        /// base C:\E, C:\E\a.zip passes. C:\Emo\a.zip fails, and so does C:\E\..\a.zip, which
        /// resolves to C:\a.zip. The base folder itself also fails, because it lacks the trailing
        /// separator.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Lists every file in the set's small, large and group subfolders, in that order, one line
        /// per file: /dirName/subfolder/fileName, a space, then the MD5Helper.GetChecksum result
        /// for that file. Directory.GetFiles throws if any of the three subfolders is missing.
        /// Within a subfolder, files follow GetFiles order.
        /// </summary>
        internal static string CreateEmoticonHashData(string dirName)
        {
            string folderPath = Path.Combine(EmoticonValueSet.EMOTICON_FOLDER_PATH, dirName);
            string smallPath = Path.Combine(folderPath, EmoticonValueSet.SMALL_PATH);
            string largePath = Path.Combine(folderPath, EmoticonValueSet.LARGE_PATH);
            string groupPath = Path.Combine(folderPath, EmoticonValueSet.GROUP_PATH);

            StringBuilder sb = new StringBuilder();

            const string EP_PATH = @"/{0}/{1}/{2}";
            const string HASH_DATA = @"{0} {1}";
            foreach (string file in Directory.GetFiles(smallPath))
            {
                string epPath = string.Format(EP_PATH, dirName, EmoticonValueSet.SMALL_PATH, (new FileInfo(file)).Name);
                sb.AppendLine(string.Format(HASH_DATA, epPath, MD5Helper.GetChecksum(file)));
            }

            foreach (string file in Directory.GetFiles(largePath))
            {
                string epPath = string.Format(EP_PATH, dirName, EmoticonValueSet.LARGE_PATH, (new FileInfo(file)).Name);
                sb.AppendLine(string.Format(HASH_DATA, epPath, MD5Helper.GetChecksum(file)));
            }

            foreach (string file in Directory.GetFiles(groupPath))
            {
                string epPath = string.Format(EP_PATH, dirName, EmoticonValueSet.GROUP_PATH, (new FileInfo(file)).Name);
                sb.AppendLine(string.Format(HASH_DATA, epPath, MD5Helper.GetChecksum(file)));
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// Metadata for one emoticon set. Each PersistanceProperty attribute carries the property's
    /// persisted name, and each such setter assigns the field and then raises PropertyChanged with
    /// that same name.
    /// </summary>
    public class EmoticonInfoPersistanceEntry : NotifyPropertyChangedImpl
    {
        private long _emoticonID;
        private string _name;
        private string _enName;
        private string _description;
        private string _enDescription;
        private long _updateTime;
        private string _setUrl;
        private long _setSize;
        private string _detailThumbUrl;
        private string _listThumbUrl;
        private int _emoticonOrder;
        private bool _isLocal;
        private string _emoticonHashData;

        /// <summary>
        /// Short form for a local set: IsLocal is true, descriptions, URLs and hash data stay null,
        /// and the time and size stay zero.
        /// </summary>
        internal EmoticonInfoPersistanceEntry(long emoticonID, string name, string enName, int emoticonOrder)
        {
            _emoticonID = emoticonID;
            _name = name;
            _enName = enName;
            _emoticonOrder = emoticonOrder;
            _isLocal = true;
        }

        internal EmoticonInfoPersistanceEntry(long emoticonID, string name, string enName, string description, string enDescription, long updateTime, string setUrl, long setSize, string detailThumbUrl, string listThumbUrl, int emoticonOrder, bool isLocal, string emoticonHashData)
        {
            _emoticonID = emoticonID;
            _name = name;
            _enName = enName;
            _description = description;
            _enDescription = enDescription;
            _updateTime = updateTime;
            _setUrl = setUrl;
            _setSize = setSize;
            _detailThumbUrl = detailThumbUrl;
            _listThumbUrl = listThumbUrl;
            _emoticonOrder = emoticonOrder;
            _isLocal = isLocal;
            _emoticonHashData = emoticonHashData;
        }

        /// <summary>
        /// Key of the persisted record and of the emoticon table; setting it on a stored entry does
        /// not move that entry to a new dictionary key.
        /// </summary>
        [PersistanceProperty("EmoticonID", IsKey = true)]
        public long EmoticonID
        {
            get
            {
                return this._emoticonID;
            }
            set
            {
                this._emoticonID = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EmoticonID"));
            }
        }

        [PersistanceProperty("Name")]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
            }
        }

        [PersistanceProperty("EnName")]
        public string EnName
        {
            get
            {
                return this._enName;
            }
            set
            {
                this._enName = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EnName"));
            }
        }

        [PersistanceProperty("Description")]
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Description"));
            }
        }

        [PersistanceProperty("EnDescription")]
        public string EnDescription
        {
            get
            {
                return this._enDescription;
            }
            set
            {
                this._enDescription = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EnDescription"));
            }
        }

        [PersistanceProperty("UpdateTime")]
        public long UpdateTime
        {
            get
            {
                return this._updateTime;
            }
            set
            {
                this._updateTime = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UpdateTime"));
            }
        }

        [PersistanceProperty("SetUrl")]
        public string SetUrl
        {
            get
            {
                return this._setUrl;
            }
            set
            {
                this._setUrl = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SetUrl"));
            }
        }

        [PersistanceProperty("SetSize")]
        public long SetSize
        {
            get
            {
                return this._setSize;
            }
            set
            {
                this._setSize = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SetSize"));
            }
        }

        [PersistanceProperty("DetailThumbUrl")]
        public string DetailThumbUrl
        {
            get
            {
                return this._detailThumbUrl;
            }
            set
            {
                this._detailThumbUrl = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DetailThumbUrl"));
            }
        }

        [PersistanceProperty("ListThumbUrl")]
        public string ListThumbUrl
        {
            get
            {
                return this._listThumbUrl;
            }
            set
            {
                this._listThumbUrl = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ListThumbUrl"));
            }
        }

        /// <summary>
        /// AddEmoticonInfo takes it from its caller, and UpdateEmoticonInfo never changes it.
        /// </summary>
        [PersistanceProperty("EmoticonOrder")]
        public int EmoticonOrder
        {
            get
            {
                return _emoticonOrder;
            }
            set
            {
                this._emoticonOrder = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EmoticonOrder"));
            }
        }

        [PersistanceProperty("IsLocal")]
        public bool IsLocal
        {
            get
            {
                return _isLocal;
            }
            set
            {
                this._isLocal = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsLocal"));
            }
        }

        /// <summary>
        /// Holds text from CreateEmoticonHashData: one line per unpacked file with its path and
        /// checksum.
        /// </summary>
        [PersistanceProperty("EmoticonHashData")]
        public string EmoticonHashData
        {
            get
            {
                return this._emoticonHashData;
            }
            set
            {
                this._emoticonHashData = value;
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EmoticonHashData"));
            }
        }

        /// <summary>
        /// Has no PersistanceProperty attribute and raises no PropertyChanged, unlike the
        /// properties above.
        /// </summary>
        public bool Deprecated
        {
            get;
            set;
        }

        /// <summary>
        /// Download state of the set in this process; not persisted, so it starts at None again.
        /// </summary>
        public FileDownloaderState DownloaderState
        {
            get;
            set;
        }
    }
}
