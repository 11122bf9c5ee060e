// Downloads of emoticon sets.
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility.Emoticon;

    internal static class SquareFileManager
    {
        // Starts the download of the emoticon set; the downloader reports progress and the result.
        internal static void DownloadEmoticon(EmoticonInfoPersistanceEntry entry, FileDownloader downloader)
        {
            entry.DownloaderState = FileDownloaderState.Downloading;
            downloader.State = DownloadState.InProgress;
            new EmoticonFileDownloader(entry, downloader).ExecuteWithRetry();
        }
    }
}
