// Thumbnails and link preview images kept in each chat room's download folder
// (files named "{messageId}_...").
namespace evlaVo.Messenger.SquareApi.Thumbnail
{
    using System;
    using System.IO;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility.Log;

    public static class ThumbnailManager
    {
        public static void DeleteMessageThumbnail(long chatroomId, long messageId)
        {
            string folder = ChatroomFolder(chatroomId);
            if (!Directory.Exists(folder))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(folder, messageId + "_*"))
            {
                Delete(() => File.Delete(file));
            }
        }

        public static void DeleteChatroomThumbnails(long chatroomId)
        {
            string folder = ChatroomFolder(chatroomId);
            if (Directory.Exists(folder))
            {
                Delete(() => Directory.Delete(folder, true));
            }
        }

        public static void DeleteAllChatroomThumbnails()
        {
            string folder = DownloadFolder();
            if (Directory.Exists(folder))
            {
                Delete(() => Directory.Delete(folder, true));
            }
        }

        private static string DownloadFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelvinixMessenger",
                SystemInfoStore.EpPlatform ?? string.Empty, "DownloadFolder");
        }

        private static string ChatroomFolder(long chatroomId)
        {
            return Path.Combine(DownloadFolder(), chatroomId.ToString());
        }

        private static void Delete(Action delete)
        {
            try
            {
                delete();
            }
            catch (IOException ex)
            {
                AppLog.Warn("Thumbnail delete: {0}", ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                AppLog.Warn("Thumbnail delete: {0}", ex.Message);
            }
        }
    }
}
