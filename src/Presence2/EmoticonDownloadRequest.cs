/*
 * Downloads a file over HTTP without blocking the caller, writes the bytes to disk and reports the
 * outcome through the FileDownloader's State and OnProgresChanged. ExecuteRequest stores the
 * request, starts BeginGetResponse with OnResponseReceived as the callback, registers a 10-second
 * wait that aborts the request on timeout, and returns null at once. The callback maps special
 * status codes to a DownloadState. For other statuses it reads the whole body into a growing
 * buffer and hands it to OnResult, which trims the buffer and saves it. The fields httpWebRequest,
 * asyncResult, readMemoryBuffer and totalReadTransferred carry state from ExecuteRequest into the
 * callback.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

namespace Presence2
{
    class EmoticonDownloadRequest : ApiRequestBase<TextContentRequest, BaseJsonEntry>
    {
        /// <summary>
        /// Step by which the read buffer grows each time it fills; also its starting size.
        /// </summary>
        private const int INCREASE_READ_SIZE = 1024;

        #region PRM

        /// <summary>
        /// Count of bytes read into readMemoryBuffer so far; after a successful read it is the file
        /// size passed to OnProgresChanged.
        /// </summary>
        private int totalReadTransferred;
        private byte[] readMemoryBuffer;
        private string saveFilePath = string.Empty;
        /// <summary>
        /// Current capacity used for reads, kept equal to readMemoryBuffer's length so OnResult can
        /// tell whether the buffer is exactly full.
        /// </summary>
        private int totalBytesLength;
        private FileDownloader fileDownload;
        private HttpWebRequest httpWebRequest;
        private IAsyncResult asyncResult;
        #endregion

        internal EmoticonDownloadRequest(string downloadUrl, string savePath, FileDownloader download)
        {
            this.Mode = RequestKind.Download;

            // Keeps the text after the first match as the request target; a URL with no match
            // leaves Split with one element, so index 1 throws IndexOutOfRangeException.
            string appSelectUrl = Regex.Split(downloadUrl, "AppSelect.jsp?")[1];
            this.Request = new TextContentRequest(appSelectUrl);
            this.saveFilePath = savePath;
            this.fileDownload = download;

            totalReadTransferred = 0;
            readMemoryBuffer = new byte[INCREASE_READ_SIZE];
        }

        #region Async BeginGetResponse
        /// <summary>
        /// Completion callback for BeginGetResponse; it ignores state and works from the fields.
        /// Most paths end by setting fileDownload.State and calling OnProgresChanged, which gets 0
        /// on failure.
        /// </summary>
        protected void OnResponseReceived(object state)
        {
            HttpWebResponse httpResponse;
            try
            {
                // HttpWebRequest reports most error statuses by throwing WebException from
                // EndGetResponse, so the catch below repeats this status mapping.
                using (httpResponse = (HttpWebResponse)httpWebRequest.EndGetResponse(asyncResult))
                {
                    if (httpResponse == null)
                    {
                        AppLog.Info("GetResponseCallback?httpResponse is null?");
                        httpWebRequest.Abort();
                        return;
                    }

                    AppLog.Info("[GetResponseCallback] ResposneState :[{0}]", httpResponse.StatusCode);

                    if (httpResponse.StatusCode == HttpStatusCode.NoContent)
                    {
                        //파일이 없음.
                        this.fileDownload.State = DownloadState.NoContent;
                        this.fileDownload.OnProgresChanged(0);
                        httpWebRequest.Abort();
                        return;
                    }
                    else if (httpResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // Refreshes authorization and then reports failure; the download itself is
                        // not retried here.
                        this.EnsureAuthorized();
                        this.fileDownload.State = DownloadState.WebException;
                        this.fileDownload.OnProgresChanged(0);
                        httpWebRequest.Abort();
                        return;
                    }
                    else if (httpResponse.StatusCode == HttpStatusCode.BadRequest)
                    {
                        string errMsg = string.Empty;
                        try
                        {
                            using (var stream = httpResponse.GetResponseStream())
                            {
                                StreamReader sr = new StreamReader(stream);
                                try
                                {
                                    string result = sr.ReadToEnd().ToLower();
                                }
                                catch
                                {
                                    errMsg = string.Empty;
                                }
                                this.LogResponse(httpResponse.StatusCode, this.httpWebRequest.Method, this.Request.RequestUri);
                            }
                        }
                        catch (Exception ex)
                        {
                            AppLog.Error(ex.ToString());
                        }
                        this.fileDownload.State = DownloadState.WebException;
                        this.fileDownload.OnProgresChanged(0);
                        return;
                    }
                    else
                    {
                        using (var responseStream = httpResponse.GetResponseStream())
                        {
                            // Capacity starts at the current buffer length, which may already
                            // exceed 1024 because the buffer field keeps its size from an earlier
                            // response.
                            this.totalBytesLength = this.readMemoryBuffer.Length;
                            this.totalReadTransferred = 0;

                            int readTransferred;
                            do
                            {
                                // When the buffer is full, it grows by 1024 and the old bytes are
                                // copied. Example: after 1024 bytes the capacity becomes 2048, and
                                // the next Read asks for up to 1024 bytes at offset 1024.
                                if (this.totalBytesLength == this.totalReadTransferred)
                                {
                                    this.totalBytesLength = this.readMemoryBuffer.Length + INCREASE_READ_SIZE;

                                    byte[] internalMemoryBuffer = new byte[this.readMemoryBuffer.Length + INCREASE_READ_SIZE];

                                    Buffer.BlockCopy(this.readMemoryBuffer, 0, internalMemoryBuffer, 0, this.readMemoryBuffer.Length);
                                    this.readMemoryBuffer = internalMemoryBuffer;
                                }

                                readTransferred = responseStream.Read(this.readMemoryBuffer,
                                    this.totalReadTransferred,
                                    this.totalBytesLength - this.totalReadTransferred);

                                // Read returns 0 only at the end of the stream, which ends the
                                // loop.
                                if (readTransferred == 0) break;

                                this.totalReadTransferred += readTransferred;

                            } while (readTransferred != 0);
                        }

                        // OnResult ignores its argument and saves the buffered bytes to
                        // saveFilePath.
                        bool result = this.OnResult(null);
                        this.fileDownload.State = result ? DownloadState.Success : DownloadState.WebException;
                        // On success, progress carries the total byte count of the file.
                        this.fileDownload.OnProgresChanged(result ? this.totalReadTransferred : 0);
                        return;
                    }
                }
            }
            catch (WebException ex_wex)
            {
                // Response is null for failures without an HTTP reply, such as a name lookup error
                // or the abort from DownloadCallbackAbort.
                WebResponse webResponse = ex_wex.Response;
                try
                {
                    HttpWebResponse webHttpResponse = webResponse as HttpWebResponse;

                    if (webHttpResponse != null)
                    {
                        string response = string.Empty;
                        using (var stream = webResponse.GetResponseStream())
                        {
                            var sr = new StreamReader(stream);
                            try
                            {
                                response = sr.ReadToEnd().ToLower();
                            }
                            catch
                            {
                                response = string.Empty;
                            }

                            LogResponse(webHttpResponse.StatusCode, this.httpWebRequest.Method, this.Request.RequestUri);
                        }

                        // NoContent maps to DownloadState.NoContent and every other status to
                        // WebException; Unauthorized also refreshes authorization first.
                        switch (webHttpResponse.StatusCode)
                        {
                            case HttpStatusCode.NoContent:
                                this.fileDownload.State = DownloadState.NoContent;
                                this.fileDownload.OnProgresChanged(0);
                                break;
                            case HttpStatusCode.Unauthorized:
                                this.EnsureAuthorized();
                                this.fileDownload.State = DownloadState.WebException;
                                this.fileDownload.OnProgresChanged(0);
                                break;
                            case HttpStatusCode.BadRequest:
                                this.fileDownload.State = DownloadState.WebException;
                                this.fileDownload.OnProgresChanged(0);
                                break;
                            default:
                                this.fileDownload.State = DownloadState.WebException;
                                this.fileDownload.OnProgresChanged(0);
                                break;
                        }
                    }
                    else
                    {
                        AppLog.Error(ex_wex.ToString());
                        this.fileDownload.State = DownloadState.WebException;
                        this.fileDownload.OnProgresChanged(0);
                    }
                }
                finally
                {
                    // Disposes the response carried by the exception, which the using block above
                    // never owned.
                    if (webResponse != null)
                        webResponse.Dispose();
                }

            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
                this.fileDownload.State = DownloadState.WebException;
                // Unlike the other failure paths, an unexpected exception reports the bytes read
                // so far rather than 0.
                this.fileDownload.OnProgresChanged(this.totalReadTransferred);
            }
        }

        /// <summary>
        /// Always returns null; the real outcome reaches fileDownload later on the callback thread.
        /// </summary>
        protected override BaseJsonEntry ExecuteRequest(HttpWebRequest httpWebRequest)
        {
            this.httpWebRequest = httpWebRequest;

            // Cancellation is checked only before the request starts; a download already in flight
            // is not stopped by it.
            if (SingletonLazy<SquareApiManager>.Instance.CancellationTokenSource.IsCancellationRequested)
            {
                AppLog.Info("Cancel File Download");
                return null;
            }

            this.asyncResult = httpWebRequest.BeginGetResponse(
                new AsyncCallback(OnResponseReceived), httpWebRequest);


            int TimeoutMilisec = 10 * 1000;

            // With executeOnlyOnce true, DownloadCallbackAbort runs once, either when the response
            // completes or when the 10 seconds pass.
            RegisteredWaitHandle registeredHandle = ThreadPool.RegisterWaitForSingleObject(
                this.asyncResult.AsyncWaitHandle,
                new WaitOrTimerCallback(DownloadCallbackAbort),
                httpWebRequest,
                TimeoutMilisec,
                true);

            return null;
        }

        /// <summary>
        /// timeOut is false when the response arrived in time, so nothing happens. On timeout, the
        /// abort makes the pending EndGetResponse throw, and the state is set to WebException even
        /// if the abort fails.
        /// </summary>
        private void DownloadCallbackAbort(Object state, bool timeOut)
        {
            if (timeOut)
            {
                try
                {
                    var request = state as HttpWebRequest;
                    if (request != null)
                    {
                        request.Abort();
                    }
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
                finally
                {
                    this.fileDownload.State = DownloadState.WebException;
                }
            }
        }
        #endregion

        #region Response Functions

        /// <summary>
        /// Passes the buffer as is when it is exactly full, and otherwise copies the filled prefix.
        /// Example: 1500 bytes in a 2048-byte buffer gives a 1500-byte array to save. The result of
        /// FileDownloadStore.Save becomes the method's result.
        /// </summary>
        protected override bool OnResult(BaseJsonEntry jsonEntry)
        {
            byte[] validBuffer;

            if (this.totalReadTransferred == this.totalBytesLength)
            {
                validBuffer = this.readMemoryBuffer;
            }
            else
            {
                validBuffer = new byte[this.totalReadTransferred];
                Buffer.BlockCopy(this.readMemoryBuffer, 0, validBuffer, 0, this.totalReadTransferred);
            }

            return FileDownloadStore.Save(validBuffer, this.saveFilePath);
        }

        #endregion
    }
}
