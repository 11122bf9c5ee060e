// Downloads of emoticon sets.
namespace Presence2
{
    using System.Linq;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility.Emoticon;

    internal static class SquareFileManager
    {
        // Starts the download of the stored emoticon set the downloader is named after; the
        // downloader reports progress and the result.
        internal static void DownloadEmoticon(FileDownloader downloader)
        {
            EmoticonInfoPersistanceEntry entry = EmoticonDownloadStore.EmoticonInfoStorage.Values.FirstOrDefault(e => e.Name == downloader.FileName);
            if (entry == null)
            {
                downloader.State = DownloadState.NoContent;
                downloader.OnProgresChanged(0);
                return;
            }
            entry.DownloaderState = FileDownloaderState.Downloading;
            downloader.State = DownloadState.InProgress;
            new EmoticonFileDownloader(entry, downloader).ExecuteWithRetry();
        }
    }
}
