namespace evlaVo.Messenger.Utility.OpenGraph
{
    using evlaVo.Messenger.SquareApi.Entity;

    // Progress of a link preview image download for one message.
    public class OgFileDownloader
    {
        private readonly Session session;
        private readonly string chatroomId;
        private readonly string msgId;

        internal OgFileDownloader(Session session, string chatroomId, string msgId)
        {
            this.session = session;
            this.chatroomId = chatroomId;
            this.msgId = msgId;
        }

        public event OgFileDownloadEventHandler ProgressChanged;

        public DownloadState State { get; set; }

        // The saved image, once State is Success.
        public string FilePath { get; set; }

        public OpenGraph OpenGraph { get; set; }

        // Tells the subscribers the current state.
        public void OnProgresChanged()
        {
            OgFileDownloadEventHandler handler = ProgressChanged;
            if (handler != null)
            {
                handler(this, new OgFileDownloadEventhandlerArgs(session, FilePath, OpenGraph, msgId, chatroomId));
            }
        }
    }
}
