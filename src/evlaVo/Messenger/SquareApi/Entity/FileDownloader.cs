namespace evlaVo.Messenger.SquareApi.Entity
{
    using System.Threading;

    // State and progress of one file download. The download request writes State, TotalSize and
    // the progress.
    public class FileDownloader
    {
        public const int MAX_RETRY_COUNT = 3;

        // Set while the download may run; the request waits on it between blocks.
        internal readonly ManualResetEvent _suspend = new ManualResetEvent(true);

        internal volatile bool _cancel;

        private readonly Session session;

        public FileDownloader(string fileName, long totalSize)
        {
            FileName = fileName;
            TotalSize = totalSize;
        }

        internal FileDownloader(Session session, string fileName, string downloadPath)
        {
            this.session = session;
            FileName = fileName;
            FilePath = downloadPath;
        }

        internal FileDownloader(Session session, string fileName, long totalSize)
            : this(fileName, totalSize)
        {
            this.session = session;
        }

        public event FileDownloadEventHandler ProgressChanged;

        public string FileName { get; set; }

        public string FilePath { get; private set; }

        public DownloadState State { get; set; }

        public long TotalSize { get; set; }

        public long CurrentSize { get; private set; }

        // Records the bytes received so far and tells the subscribers. The requests report the
        // full size only once the file is saved, which completes a download still in progress.
        public void OnProgresChanged(long currentSize)
        {
            CurrentSize = currentSize;
            if (State == DownloadState.InProgress && currentSize == TotalSize)
            {
                State = DownloadState.Success;
            }
            FileDownloadEventHandler handler = ProgressChanged;
            if (handler != null)
            {
                string chatroomId = session == null ? null : session.ChatroomID.ToString();
                handler(this, new FileDownloadEventhandlerArgs(session, FilePath ?? FileName, null, chatroomId));
            }
        }
    }
}
