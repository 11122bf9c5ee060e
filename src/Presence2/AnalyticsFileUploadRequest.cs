/*
 * Uploads a local file through ApiRequestBase, with FileUploadRequest2 as the request and
 * BaseJsonEntry as the expected response. The constructor sets the file upload mode, builds an
 * upload name, wraps the file in the request, and records the message id and file. Error bodies go
 * to the base handler first. Only if the base handler declines are five known server error codes
 * checked and kept in FailedStatusCode. When the parsed result is null, the local file is deleted.
 */
using System.IO;

namespace Presence2
{
    internal class AnalyticsFileUploadRequest : ApiRequestBase<FileUploadRequest2, evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry>
    {
        private string failedStatusCode;
        private long msgId;
        private FileInfo file;
        private string uploadFileName = string.Empty;

        internal AnalyticsFileUploadRequest(long messageId, FileInfo fileInfo)
        {
            Mode = RequestKind.FileUpload;
            // The name joins a resource prefix, the text of Timestamp.StringValue and
            // FileInfo.Extension, which keeps its leading dot (for example ".jpg").
            uploadFileName = StringResources.ReadPrefixedString(29660) + evlaVo.Messenger.SquareApi.Util.Timestamp.StringValue + fileInfo.Extension;
            Request = new FileUploadRequest2(fileInfo);

            MsgId = messageId;
            File = fileInfo;
        }

        public string FailedStatusCode
        {
            get
            {
                return failedStatusCode;
            }

            private set
            {
                failedStatusCode = value;
            }
        }

        public long MsgId
        {
            get
            {
                return msgId;
            }

            private set
            {
                msgId = value;
            }
        }

        public FileInfo File
        {
            get
            {
                return file;
            }

            private set
            {
                file = value;
            }
        }

        protected override bool HandleErrorBody(string content, out bool isHandled)
        {
            // This is parsed before the base call so the code check below can use it. It may be
            // null, which the condition guards against.
            evlaVo.Messenger.SquareApi.HttpResponseEntry.FileServerErrorResponseEntry errorEntry = evlaVo.Messenger.SquareApi.Util.JSONString.ParseContent<evlaVo.Messenger.SquareApi.HttpResponseEntry.FileServerErrorResponseEntry>(content);
            bool result = base.HandleErrorBody(content, out isHandled);
            if (isHandled)
            {
                return result;
            }

            // Past the base handler the result is always false. isHandled stays true only for a
            // recognised code; otherwise it is reset so the caller sees the error as unhandled.
            result = false;
            isHandled = true;

            if (errorEntry != null && (errorEntry.errorCode == StringResources.ReadPrefixedString(29565) ||
                errorEntry.errorCode == StringResources.ReadPrefixedString(29584) ||
                errorEntry.errorCode == StringResources.ReadPrefixedString(29603) ||
                errorEntry.errorCode == StringResources.ReadPrefixedString(29622) ||
                errorEntry.errorCode == StringResources.ReadPrefixedString(29641)))
            {
                FailedStatusCode = errorEntry.errorCode;
            }
            else
            {
                isHandled = false;
            }
            return result;
        }

        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry entry)
        {
            // A null entry leads to a best-effort delete of the local file. Any exception from the
            // delete is swallowed, and true is returned either way.
            if (entry == null)
            {
                try
                {
                    System.IO.File.Delete(File.FullName);
                }
                catch
                {
                    // Ignore exception
                }
                return true;
            }
            return true;
        }
    }
}
