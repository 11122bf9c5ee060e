/*
 * Finds where downloaded chat files live and writes downloaded bytes to disk. Chat downloads sit
 * in a per-chatroom folder under ApplicationData, an application folder,
 * SystemInfoStore.EpPlatform and DownloadFolder. Both Save overloads create the target folder and
 * write under one shared lock, and only when nothing is at the path yet. They log any exception
 * and return false; the chat overload also records the local path on the message.
 * SaveFileWithRotation writes image messages turned upright by their EXIF orientation.
 */
namespace evlaVo.Messenger.SquareApi.InfoStore
{
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.TcpMessage;
    using evlaVo.Messenger.SquareApi.Util;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Persistance;
    using evlaVo.Messenger.Utility.Log;
    using System;
    using System.Data.SQLite;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;

    internal class FileDownloadStore : BaseHttpInfoStore<BaseJsonEntry>
    {
        public FileDownloadStore()
        {
        }

        /// <summary>
        /// Makes the exists check and the write one step between threads of this process;
        /// SaveFileWithRotation does not take it.
        /// </summary>
        private static object _fileWriteLock = new object();
        /// <summary>
        /// Gives an empty string if fileName resolves outside the chatroom folder or that folder
        /// can't be created. For chatroom 7, a.jpg gives DownloadFolder\7\a.jpg, but ..\a.jpg
        /// resolves to DownloadFolder itself and is refused.
        /// </summary>
        internal static string GetDownloadFilePath(long chatroomID, string fileName)
        {
            string appDataBase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelvinixMessenger");

            string epPlatformBase = Path.Combine(appDataBase, SystemInfoStore.EpPlatform);
            string downloadFolder = Path.Combine(epPlatformBase, "DownloadFolder");
            string chatroomIDPath = Path.Combine(downloadFolder, chatroomID.ToString());

            string downloadFilePath = Path.Combine(chatroomIDPath, fileName);

            string chatroomFullPath = Path.GetFullPath(chatroomIDPath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(downloadFilePath).StartsWith(chatroomFullPath, StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }

            bool isExistDirectory = EnsureDirectoryExist(chatroomIDPath);
            if (!(isExistDirectory))
            {
                return string.Empty;
            }

            return downloadFilePath;
        }

        /// <summary>
        /// Matches files by the messageID_ prefix: for message 42, 42_photo.jpg matches but 420_x
        /// does not. Returns the first match, or an empty string.
        /// </summary>
        internal static string GetFilePath(long chatroomID, long messageID)
        {
            string appDataBase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelvinixMessenger");

            string epPlatformBase = Path.Combine(appDataBase, SystemInfoStore.EpPlatform);
            string downloadFolder = Path.Combine(epPlatformBase, "DownloadFolder");
            string chatroomIDPath = Path.Combine(downloadFolder, chatroomID.ToString());
            EnsureDirectoryExist(chatroomIDPath);
            AppLog.Debug("GetFilePath {0}", chatroomIDPath);
            string[] files = Directory.GetFiles(chatroomIDPath, messageID.ToString() + "_*");
            if(files != null)
            {
                if(files.Count() > 0)
                {

                    return files[0];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true if the folder exists or was created; a creation failure is logged and
        /// returns false instead of throwing.
        /// </summary>
        private static bool EnsureDirectoryExist(string folderPath)
        {
            bool isExist = true;
            DirectoryInfo folderPathInfo = new DirectoryInfo(folderPath);
            if (folderPathInfo.Exists)
            {
                return isExist;
            }
            try
            {
                Directory.CreateDirectory(folderPath);
            }
            catch (Exception ex)
            {
                isExist = false;
                AppLog.Error(ex.ToString());
            }

            return isExist;
        }

        internal static bool IsFileExist(string filePath)
        {
            return File.Exists(filePath);
        }

        internal override void Save(BaseJsonEntry resultEntry)
        {
        }

        // 특정 경로에 파일 저장
        internal static bool Save(byte[] buf, long chatroomID, long msgID, string url, string fileName, string downloadPath, bool isThumbnail)
        {
            // Thumbnails take the last segment of url as their name and go in the chatroom folder.
            // An empty path from GetDownloadFilePath makes the write throw, so the result is
            // false. If a file already exists, it is kept, yet the result is still true.
            bool result = true;

            try
            {
                string localPath;
                if (isThumbnail)
                {
                    string thumbName = string.Empty;
                    if (isThumbnail)
                    {
                        thumbName = Path.GetFileName(url);
                    }
                    localPath = GetDownloadFilePath(chatroomID, thumbName);
                }
                else
                {
                    localPath = downloadPath;
                    var localFolderPath = Path.GetDirectoryName(localPath);
                    bool isExistDirectory = EnsureDirectoryExist(localFolderPath);
                }

                lock (_fileWriteLock)
                {
                    if (!IsFileExist(localPath))
                    {
                        File.WriteAllBytes(localPath, buf);
                    }
                }

                // 메시지 정보 갱신
                if (!isThumbnail)
                {
                    // Only full downloads record the local path on the message.
                    ChatMessageStore.SetMessageDownloaded(msgID, localPath);                    
                }
            }
            catch (Exception ex)
            {
                result = false;
                AppLog.Error(ex.ToString());
            }

            return result;
        }

        internal static bool Save(byte[] buf, string downloadPath)
        {
            bool result = true;

            try
            {
                string localFolderPath = Path.GetDirectoryName(downloadPath);
                bool isExistDirectory = EnsureDirectoryExist(localFolderPath);

                lock (_fileWriteLock)
                {
                    if (!IsFileExist(downloadPath))
                    {
                        File.WriteAllBytes(downloadPath, buf);
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                AppLog.Error(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Looks in the received store, then the sent store. Rotation applies only to MEDIA
        /// messages whose media type is image in any letter case; anything else gets its bytes
        /// written unchanged. Both branches overwrite an existing file.
        /// </summary>
        internal static void SaveFileWithRotation(long msgID, string filePath, byte[] buf)
        {
            bool isVailidRotate = false;

            BaseMessageEntry targetEntry = ChatMessageStore.GetReceivedMessage(msgID);
            if (null == targetEntry)
            {
                targetEntry = ChatMessageStore.GetSentMessage(msgID);
            }
            if (null != targetEntry)
            {
                isVailidRotate = ((evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.MEDIA == targetEntry.MessageType) &&
                    ("image" == targetEntry.MediaType.ToLower()));
            }

            // Media 수신인 경우
            if (isVailidRotate)
            {
                MemoryStream stream = new MemoryStream(buf);
                System.Drawing.Image image = System.Drawing.Image.FromStream(stream);

                // EXIF Orientation tag. Values 1 to 8 say how the pixels must be flipped or
                // turned; any other value rotates nothing, but the tag is still removed.
                int orientationId = 0x0112;
                if (Array.IndexOf(image.PropertyIdList, orientationId) > -1)
                {
                    byte orientation = image.GetPropertyItem(orientationId).Value[0];
                    switch (orientation)
                    {
                        case 1: // No rotation required.
                            break;
                        case 2:
                            image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                            break;
                        case 3:
                            image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                            break;
                        case 4:
                            image.RotateFlip(RotateFlipType.Rotate180FlipX);
                            break;
                        case 5:
                            image.RotateFlip(RotateFlipType.Rotate90FlipX);
                            break;
                        case 6:
                            image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                            break;
                        case 7:
                            image.RotateFlip(RotateFlipType.Rotate270FlipX);
                            break;
                        case 8:
                            image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                            break;
                    }
                    // This EXIF data is now invalid and should be removed.
                    image.RemovePropertyItem(orientationId);
                }

                // Saves in the format the bytes were decoded from, whatever filePath's extension
                // is.
                image.Save(filePath, image.RawFormat);
            }
            // Media 수신이 아닌 경우
            else
            {
                File.WriteAllBytes(filePath, buf);
            }
        }
    }
}
