using System;
using System.Collections.Generic;
using System.IO;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Event
{
    // Event data of the file upload, forward and copy events.

    public class FileUploadStartEventHandlerArgs : EventArgs
    {
        internal FileUploadStartEventHandlerArgs(string localConferenceId, long msgId, FileInfo file)
        {
            LocalConferenceId = localConferenceId;
            MsgId = msgId;
            File = file;
        }

        public string LocalConferenceId { get; private set; }
        public long MsgId { get; private set; }
        public FileInfo File { get; private set; }
    }

    public class FileUploadSucceedEventHandlerArgs : EventArgs
    {
        internal FileUploadSucceedEventHandlerArgs(string localConferenceId, long msgId, string conferenceId, FileInfo file,
                                                   string downloadUrl, string streamingUrl, string filterTag)
        {
            LocalConferenceId = localConferenceId;
            MsgId = msgId;
            ConferenceId = conferenceId;
            File = file;
            DownloadUrl = downloadUrl;
            StreamingUrl = streamingUrl;
            FilterTag = filterTag;
        }

        public string LocalConferenceId { get; private set; }
        public long MsgId { get; private set; }
        public string ConferenceId { get; private set; }
        public FileInfo File { get; private set; }
        public string DownloadUrl { get; private set; }
        public string StreamingUrl { get; private set; }
        public string FilterTag { get; private set; }
    }

    public class FileUploadFailEventHandlerArgs : EventArgs
    {
        internal FileUploadFailEventHandlerArgs(string localConferenceId, long msgId, FileInfo file, string failedStatusCode)
        {
            LocalConferenceId = localConferenceId;
            MsgId = msgId;
            File = file;
            FailedStatusCode = failedStatusCode;
        }

        public string LocalConferenceId { get; private set; }
        public long MsgId { get; private set; }
        public FileInfo File { get; private set; }
        public string FailedStatusCode { get; private set; }
    }

    public class ForwardThumbnailDnldEventHandlerArgs : EventArgs
    {
        internal ForwardThumbnailDnldEventHandlerArgs(string roomId, string messageId, string filePath)
        {
            RoomId = roomId;
            MessageId = messageId;
            FilePath = filePath;
        }

        public string RoomId { get; private set; }
        public string MessageId { get; private set; }
        public string FilePath { get; private set; }
    }

    /// <summary>
    /// Contacts is kept as given; a lazy sequence is evaluated by each reader.
    /// </summary>
    public class StartFileForwardbyContactEventHandlerArgs : EventArgs
    {
        internal StartFileForwardbyContactEventHandlerArgs(IEnumerable<IContact> contacts, string roomId, string userId, string filePath,
                                                           long fileSize, string fileId, string messageId, string retryFlag)
        {
            Contacts = contacts;
            RoomID = roomId;
            UserId = userId;
            FilePath = filePath;
            FileSize = fileSize;
            FileId = fileId;
            MessageID = messageId;
            RetryFlag = retryFlag;
        }

        public IEnumerable<IContact> Contacts { get; private set; }
        public string RoomID { get; private set; }
        public string UserId { get; private set; }
        public string FilePath { get; private set; }
        public long FileSize { get; private set; }
        public string FileId { get; private set; }
        public string MessageID { get; private set; }
        public string RetryFlag { get; private set; }
    }

    public class StartFileForwardbyConversationEventHandlerArgs : EventArgs
    {
        internal StartFileForwardbyConversationEventHandlerArgs(ISession session, string roomId, string userId, string filePath,
                                                                long fileSize, string fileId, string messageId, string retryFlag)
        {
            Session = session;
            RoomID = roomId;
            UserId = userId;
            FilePath = filePath;
            FileSize = fileSize;
            FileId = fileId;
            MessageID = messageId;
            RetryFlag = retryFlag;
        }

        public ISession Session { get; private set; }
        public string RoomID { get; private set; }
        public string UserId { get; private set; }
        public string FilePath { get; private set; }
        public long FileSize { get; private set; }
        public string FileId { get; private set; }
        public string MessageID { get; private set; }
        public string RetryFlag { get; private set; }
    }

    public class FileCopyFailedEventHandlerArgs : EventArgs
    {
        internal FileCopyFailedEventHandlerArgs(bool multiFile, string filePath, string roomId)
        {
            MultiFile = multiFile;
            FilePath = filePath;
            RoomId = roomId;
        }

        public bool MultiFile { get; private set; }
        public string FilePath { get; private set; }
        public string RoomId { get; private set; }
    }

    // The library declares the following events but raises none of them, so their data carry
    // no members.

    public class FileStreamingStatusEventHandlerArgs : EventArgs
    {
    }

    public class StartAppMessageForwardByContactEventHandlerArgs : EventArgs
    {
    }

    public class StartAppMessageForwardByConversationEventHandlerArgs : EventArgs
    {
    }
}
