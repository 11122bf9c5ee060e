/*
 * Downloads one emoticon set file over HTTP and saves it through EmoticonDownloadStore, reporting
 * progress and outcome on a shared FileDownloader. ExecuteRequest starts an asynchronous request
 * with ReadResponse as its callback and arms a 10-second timer that aborts the request if no
 * response arrives. ReadResponse maps status codes and exceptions to FileDownloader.State, or else
 * streams the body into a buffer while honouring the downloader's suspend handle and cancel flag.
 * OnResult then trims that buffer to the bytes received and saves it. The buffer is sized from
 * FileDownloader.TotalSize at construction, so TotalSize must already hold the expected length.
 */
using System;
using System.Linq;
using System.Net;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using System.Threading;
using System.IO;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System.Net.Mime;
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2
{
    class EmoticonFileDownloader : ApiRequestBase<MediaContentRequest, BaseJsonEntry>
    {
        /// <summary>
        /// Receives the response body; its length is fixed at construction from TotalSize, and
        /// footer counts how much of it is filled.
        /// </summary>
        byte[] _object;
        HttpWebRequest _webRequest;
        IAsyncResult _asyncResult;
        long _emoticonId;
        FileDownloader _fileDownloader;
        int _totalEmoticon;
        long _uptime;
        /// <summary>
        /// Count of bytes written into _object so far; OnResult uses it to trim the buffer and
        /// ReadResponse uses it for progress.
        /// </summary>
        int footer = 0;
        EmoticonInfoPersistanceEntry _entry;
        /// <summary>
        /// Set from the Content-Disposition header of a successful response and passed to
        /// SaveEmoticonFile as the file name.
        /// </summary>
        string _fileName = string.Empty;

        public EmoticonFileDownloader(EmoticonInfoPersistanceEntry item, FileDownloader fileDownloader)
            : base()
        {
            Mode = RequestKind.Download;
            // Splits on a literal dot and keeps the second piece, so "a.b.c" gives "b"; a SetUrl
            // with no dot yields a one-element array and index 1 throws IndexOutOfRangeException.
            var setUrl = System.Text.RegularExpressions.Regex.Split(item.SetUrl, @"\.")[1];
            Request = new MediaContentRequest(setUrl);
            _entry = item;
            _fileDownloader = fileDownloader;
            _emoticonId = item.EmoticonID;
            _totalEmoticon = EmoticonDownloadStore.EmoticonInfoStorage.Values.Count() + 1;
            _uptime = item.UpdateTime;
            _object = new byte[fileDownloader.TotalSize];
        }

        /// <summary>
        /// Completion callback of BeginGetResponse; state is the IAsyncResult to hand to
        /// EndGetResponse, and every exit path reports through _fileDownloader rather than a return
        /// value.
        /// </summary>
        protected void ReadResponse(Object state)
        {
            long fileSize = _fileDownloader.TotalSize;
            footer = 0;
                
            try
            {
                // HttpWebRequest throws WebException for error statuses, so most 4xx/5xx codes
                // reach the WebException handler below instead of these branches.
                using (HttpWebResponse response = (HttpWebResponse)_webRequest.EndGetResponse((IAsyncResult)state))
                {
                    if (response == null)
                    {
                        AppLog.Info("Response is null");
                        _webRequest.Abort();
                        return;
                    }

                    AppLog.Info("Response status code : {0}", response.StatusCode);
                    // A 204 carries no body, so nothing is read or saved; progress is reported as
                    // zero.
                    if (response.StatusCode == HttpStatusCode.NoContent)
                    {
                        _fileDownloader.State = DownloadState.NoContent;
                        _fileDownloader.OnProgresChanged(0);
                        _webRequest.Abort();
                        return;
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // Refreshes authorization and drops this response; the download is marked
                        // as failed here.
                        EnsureAuthorized();
                        _fileDownloader.State = DownloadState.WebException;
                        _fileDownloader.OnProgresChanged(0);
                        _webRequest.Abort();
                        return;
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        string respbody = string.Empty;
                        // Any failure while draining the body or logging is only logged; the state
                        // is still set to WebException afterwards.
                        try
                        {
                            using (Stream sr = response.GetResponseStream())
                            {
                                using (StreamReader reader = new StreamReader(sr))
                                {
                                    try
                                    {
                                        respbody = reader.ReadToEnd().ToLower();
                                    }
                                    catch { respbody = string.Empty; }
                                }
                            }

                            LogResponse(response.StatusCode, _webRequest.Method, Request.FullUrl);
                        }
                        catch (Exception webEx)
                        {
                            AppLog.Error(webEx.ToString());
                        }
                        _fileDownloader.State = DownloadState.WebException;
                        _fileDownloader.OnProgresChanged(0);
                        return;
                    }
                    else
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            footer = 0;
                            // If the Content-Disposition header is absent, ContentDisposition
                            // throws and the general catch marks the download as failed;
                            // Path.GetFileName drops any directory part of the supplied name.
                            _fileName = Path.GetFileName(new ContentDisposition(response.Headers["Content-Disposition"]).FileName);
                            _fileDownloader.OnProgresChanged(footer);
                            int numBytes;
                            do
                            {
                                // Blocks while the suspend handle is unsignaled, which pauses the
                                // download between reads; the returned flag is not checked.
                                bool isOk = _fileDownloader._suspend.WaitOne();

                                // Cancelling returns without saving and without changing State.
                                if (_fileDownloader._cancel)
                                {
                                    return;
                                }
                                // Reads only into the remaining space, e.g. fileSize 1000 and
                                // footer 600 allow at most 400 bytes; once footer equals fileSize
                                // the count is zero, Read returns 0 and the loop ends through the
                                // numBytes == 0 branch.
                                numBytes = stream.Read(_object, footer, (int)(fileSize - footer));
                                if (numBytes == 0)
                                {
                                    // On end of stream TotalSize is reset to the bytes actually
                                    // received, so the reported total matches what arrived.
                                    _fileDownloader.TotalSize = footer;
                                    break;
                                }
                                footer += numBytes;

                                // Intermediate progress only; the final value is reported after
                                // the save attempt below.
                                if (footer < fileSize)
                                {
                                    _fileDownloader.OnProgresChanged(footer);
                                }
                            }
                            while (numBytes != 0);
                        }
                        // Saves the buffer; a false result from the store turns the download into
                        // a failure before the last progress report.
                        bool result = OnResult(null);
                        if (!result)
                            _fileDownloader.State = DownloadState.WebException;
                        _fileDownloader.OnProgresChanged(footer);
                    }
                }
            }
            catch (WebException webEx)
            {
                // Kept outside the try so the finally block can dispose the error response
                // whatever branch runs.
                var savedResponse = webEx.Response; 
                try
                {
                    HttpWebResponse errorResponse = savedResponse as HttpWebResponse;
                    if (errorResponse != null)
                    {
                        string respbody = string.Empty;
                        using (Stream sr = savedResponse.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(sr))
                            {
                                try
                                {
                                    respbody = reader.ReadToEnd().ToLower();
                                }
                                catch { respbody = string.Empty; }
                            }
                        }

                        LogResponse(errorResponse.StatusCode, _webRequest.Method, Request.FullUrl);
                        // NoContent is the only code mapped to DownloadState.NoContent;
                        // Unauthorized also refreshes authorization, and every other status is
                        // treated as WebException.
                        switch (errorResponse.StatusCode)
                        {
                            case HttpStatusCode.NoContent:
                                _fileDownloader.State = DownloadState.NoContent;
                                _fileDownloader.OnProgresChanged(0);
                                break;
                            case HttpStatusCode.Unauthorized:
                                EnsureAuthorized();
                                _fileDownloader.State = DownloadState.WebException;
                                _fileDownloader.OnProgresChanged(0);
                                break;
                            case HttpStatusCode.BadRequest:
                                _fileDownloader.State = DownloadState.WebException;
                                _fileDownloader.OnProgresChanged(0);
                                break;
                            default:
                                _fileDownloader.State = DownloadState.WebException;
                                _fileDownloader.OnProgresChanged(0);
                                break;
                        }
                    }
                    else
                    {
                        AppLog.Error(webEx.ToString());
                        _fileDownloader.State = DownloadState.WebException;
                        _fileDownloader.OnProgresChanged(0);
                    }
                }
                finally
                {
                    if (savedResponse != null) ((IDisposable)savedResponse).Dispose();
                }
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
                _fileDownloader.State = DownloadState.WebException;
                _fileDownloader.OnProgresChanged(footer);
                return;
            }
        }

        /// <summary>
        /// Always returns null; the outcome arrives later through ReadResponse or the timeout
        /// callback. The cancel token is checked only here, before the request starts.
        /// </summary>
        protected override BaseJsonEntry ExecuteRequest(HttpWebRequest request)
        {
            _webRequest = request;
            if (SingletonLazy<SquareApiManager>.Instance.CancelToken.IsCancellationRequested == true)
            {
                AppLog.Info("CancelToken is requested");
                return null;
            }

            _asyncResult = request.BeginGetResponse(ReadResponse, request);
            // Ten seconds, in milliseconds.
            int timeout = 1000 * 10;
            // executeOnlyOnce is true, so the callback runs once, either when the response
            // completes or when the timeout expires.
            ThreadPool.RegisterWaitForSingleObject(_asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(ScanTimeoutCallback), request, timeout, true);
            return null;
        }

        /// <summary>
        /// timedOut is false when the wait handle was signaled by a completed response, and then
        /// nothing is done.
        /// </summary>
        private void ScanTimeoutCallback(object state, bool timedOut)
        {
            if (timedOut)
            {
                try
                {
                    HttpWebRequest request = state as HttpWebRequest;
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
                    // Runs even if Abort throws, so a timed-out download is always marked as
                    // failed.
                    _fileDownloader.State = DownloadState.WebException;
                }
            }
        }

        /// <summary>
        /// The model argument is ignored. When fewer bytes arrived than the buffer holds, a copy of
        /// exactly footer bytes is saved, e.g. a 1000-byte buffer with footer 640 yields a 640-byte
        /// array; a full buffer is passed as is.
        /// </summary>
        protected override bool OnResult(BaseJsonEntry model)
        {
            byte[] _resizebuffer;
            if (footer == _object.Length)
            {
                _resizebuffer = _object;
            }
            else
            {
                _resizebuffer = new byte[footer];
                Buffer.BlockCopy(_object, 0, _resizebuffer, 0, footer);
            }
            return EmoticonDownloadStore.SaveEmoticonFile(_resizebuffer, _fileName, _entry);
        }
    }
}
