/*
 * Uploads one file for a conference message and reports the outcome through SquareApiManager
 * events. The constructor builds the upload payload, keeps the identifiers the events need and
 * raises the start event at once. Error bodies are parsed as file-server errors. A fixed set of
 * error codes is recorded in FailedStatusCode and reported as handled; other codes are left
 * unhandled. A successful reply raises the success event with the download URL, and adds a
 * streaming URL only when Streaming_result equals "E".
 */
namespace Presence2
{
    using System.IO;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.Util;
    using evlaVo.Messenger.Utility.Log;
    using System.Net;
    using evlaVo.Messenger.Utility;
    using evlaVo.Messenger.Utility.Helper.Pattern;

    internal class FileUploadRequest4 : ApiRequestBase<FileUploadRequest, FileUploadResponseEntry>
    {
        /// <summary>
        /// Error code of a failed upload, taken from a matched file-server error or set for an
        /// empty reply; it stays null otherwise.
        /// </summary>
        private string _failedStatusCode;
        private string _localConferenceId;
        private long _msgId;
        private FileInfo _file;
        /// <summary>
        /// Conference ID given to the constructor, passed to the success event alongside
        /// LocalConferenceId.
        /// </summary>
        private string _conferenceId = string.Empty;
        private string _filterTag = string.Empty;

        public string FailedStatusCode
        {
            get
            {
                return _failedStatusCode;
            }

            private set
            {
                _failedStatusCode = value;
            }
        }

        public string LocalConferenceId
        {
            get
            {
                return _localConferenceId;
            }

            private set
            {
                _localConferenceId = value;
            }
        }

        public long MsgId
        {
            get
            {
                return _msgId;
            }

            private set
            {
                _msgId = value;
            }
        }

        public FileInfo File
        {
            get
            {
                return _file;
            }

            private set
            {
                _file = value;
            }
        }

        /// <summary>
        /// destIdType and nonce are used only to build the FileUploadRequest payload. filterTag
        /// defaults to empty and is only forwarded to the success event.
        /// </summary>
        internal FileUploadRequest4(string localConferenceId, long msgId, FileInfo file, string conferenceId, string destIdType, byte[] nonce, string filterTag = "")
        {
            Mode = RequestKind.FileUpload;
            Request = new FileUploadRequest(file, conferenceId, destIdType, nonce);

            this.LocalConferenceId = localConferenceId;
            this.MsgId = msgId;
            this.File = file;
            this._conferenceId = conferenceId;
            this._filterTag = filterTag;

            // The start event fires as soon as the object is constructed, before any reply
            // arrives.
            SquareApiManager.Instance.RaiseFileUploadStart(LocalConferenceId, MsgId, File);
        }

        protected override bool HandleErrorBody(string result, out bool actionResult)
        {
            // The body is parsed before the base handler runs, so the error object is ready for
            // the checks below.
            var errObj = JSONString.ParseContent<FileServerErrorResponseEntry>(result);

            bool ret = base.HandleErrorBody(result, out actionResult);
            // When the base handler has already dealt with the body, its result is returned
            // unchanged.
            if (actionResult)
            {
                return ret;
            }

            // Both remaining paths return false; actionResult alone tells the caller whether this
            // error was handled.
            ret = false;
            actionResult = true;

            if (errObj != null)
            {
                // A match against these constants or the three resource strings marks the error as
                // handled and records its code.
                if (errObj.errorCode == Constants.FSErrorCode.A_DEVICE_IS_NULL_OR_EMPTY ||
                     errObj.errorCode == Constants.FSErrorCode.A_DESTID_IS_NULL_OR_EMPTY ||
                     errObj.errorCode == Constants.FSErrorCode.A_LOCAL_SIZE_IS_NULL_OR_EMPTY ||
                     errObj.errorCode == Constants.FSErrorCode.A_TRANSFER_BY_IS_NULL_OR_EMPTY ||
                     errObj.errorCode == Constants.FSErrorCode.A_TRANSFER_CLOSED ||
                     errObj.errorCode == StringResources.ReadPrefixedString(33717) ||
                     errObj.errorCode == StringResources.ReadPrefixedString(33698) ||
                     errObj.errorCode == StringResources.ReadPrefixedString(33736))
                {
                    FailedStatusCode = errObj.errorCode;
                    return ret;
                }
            }

            // Any other code, or a body that did not parse, leaves the error unhandled.
            actionResult = false;
            return ret;
        }

        protected override bool OnResult(FileUploadResponseEntry responseEntryObj)
        {
            if (responseEntryObj == null || StatusCode == HttpStatusCode.NoContent)
            {
                // An empty reply only records the upload-fail code; no failure event is raised
                // here.
                FailedStatusCode = Constants.FSErrorCode.A_UPLOAD_FAIL;
                return false;
            }

            if (responseEntryObj.Streaming_result == "E")
            {
                // The streaming URL is built from the download URL and the file length in bytes.
                string streamingUri = SquareApiManager.Instance.GetStreamingUrl(responseEntryObj.Download_Url, File.Length);

                SquareApiManager.Instance.RaiseFileUploadSucceed(LocalConferenceId, MsgId, _conferenceId, File, responseEntryObj.Download_Url, streamingUri, _filterTag);
                return true;
            }

            SquareApiManager.Instance.RaiseFileUploadSucceed(LocalConferenceId, MsgId, _conferenceId, File, responseEntryObj.Download_Url, string.Empty, _filterTag);
            return true;
        }
    }
}
