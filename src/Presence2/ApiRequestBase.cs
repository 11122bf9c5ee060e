/*
 * Sends one HTTP call to the server API, builds its body, reads the JSON reply and passes it to
 * OnResult, and retries the call when authorization can be restored. ExecuteWithRetry is the entry
 * point: each attempt builds a new HttpWebRequest from Request, writes a URL-encoded, JSON
 * (optionally AES-encrypted) or file body, and calls ExecuteRequest, which uses
 * DeserializeResponse. Failures go to HandleErrorBody and, on 401, to EnsureAuthorized; these may
 * refresh or reissue the token, disconnect the session or reload the group and contact lists.
 * Succeeded, ShouldRetry, AttemptCount, TokenRefreshed, StatusCode and Failure carry state between
 * attempts and to derived classes, which supply Request and Mode and override OnResult.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Drawing;    
using System.Drawing.Imaging;
using System.Threading;

using Newtonsoft.Json;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Encryption;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace Presence2
{
    /// <summary>
    /// Base for each API call type: HttpRequestConfigEntry_T describes the request to send, and
    /// JsonEntry_T is the type the reply body is deserialized into.
    /// </summary>
    abstract class ApiRequestBase<HttpRequestConfigEntry_T, JsonEntry_T>
        where HttpRequestConfigEntry_T : ApiRequest
        where JsonEntry_T : BaseJsonEntry, new()
    {
        #region [ Member Var ]

        /// <summary>
        /// Server error codes. HandleErrorBody checks them with Contains against a response body
        /// that ExecuteWithRetry lowercases first, so they are kept in lowercase to match.
        /// </summary>
        protected const string CfcCode100001 = "cfc-100001";
        protected const string CfcCode100002 = "cfc-100002";
        protected const string CfcCode100003 = "cfc-100003";
        protected const string CfcCode100004 = "cfc-100004";
        protected const string CfcCode100005 = "cfc-100005";
        protected const string CfcCode100006 = "cfc-100006";
        protected const string CfcCode100010 = "cfc-100010";
        protected const string CfcCode100011 = "cfc-100011";

        protected const string CfcCode200001 = "cfc-200001";
        protected const string CfcCode200002 = "cfc-200002";
        protected const string CfcCode200003 = "cfc-200003";
        protected const string CfcCode200004 = "cfc-200004";
        protected const string CfcCode200005 = "cfc-200005";
        protected const string CfcCode900003 = "cfc-900003";
        protected const string CfcCode900007 = "cfc-900007";
        protected const string CfcCode900008 = "cfc-900008";
        protected const string CfcCode900009 = "cfc-900009";
        protected const string CfcCode200006 = "cfc-200006";

        protected const string BlueCode444401 = "blue-444401";

        /// <summary>
        /// Unlike the other codes, this one includes square brackets, so it only matches text that
        /// contains the brackets too.
        /// </summary>
        protected const string BlueCode999999 = "[blue-999999]";

        protected const string CfiCode10001 = "cfi-10001";
        protected const string CfiCode10002 = "cfi-10002";
        protected const string CfiCode10003 = "cfi-10003";
        protected const string CfiCode10004 = "cfi-10004";
        protected const string CfiCode10005 = "cfi-10005";
        protected const string CfiCode10006 = "cfi-10006";
        protected const string CfiCode10007 = "cfi-10007";
        protected const string CfiCode10010 = "cfi-10010";
        protected const string CfiCode10011 = "cfi-10011";
        protected const string CfiCode10013 = "cfi-10013";
        protected const string CfiCode10017 = "cfi-10017";
        protected const string CfiCode10019 = "cfi-10019";

        /// <summary>
        /// Describes the call: URL, method, headers, body, content type and whether the body is
        /// encrypted. It must be set before ExecuteWithRetry runs.
        /// </summary>
        internal HttpRequestConfigEntry_T Request;
        /// <summary>
        /// Final outcome of the call, reset to true at the start of each attempt and cleared by any
        /// failure path.
        /// </summary>
        internal bool Succeeded;
        /// <summary>
        /// Set to true only by EnsureAuthorized after a token was refreshed or reissued; every
        /// attempt starts with it false.
        /// </summary>
        internal bool ShouldRetry;

        /// <summary>
        /// Counts attempts across the retry loop; ExecuteWithRetry does not reset it, so a second
        /// call on the same instance keeps counting from where the first call stopped.
        /// </summary>
        internal int AttemptCount;
        /// <summary>
        /// Lets a later 401 reuse an earlier token refresh instead of asking the manager again.
        /// </summary>
        internal bool TokenRefreshed;
        /// <summary>
        /// Selects the API label, JSON body format and logging rules for this call.
        /// </summary>
        protected RequestKind Mode;

        /// <summary>
        /// Status of the last response read, either from a successful GetResponse or from the
        /// WebException's response.
        /// </summary>
        protected HttpStatusCode StatusCode;
        /// <summary>
        /// Wraps the last exception seen, so callers can inspect why Succeeded is false.
        /// </summary>
        protected WebExceptionWrapper Failure;
        protected WebExceptionWrapper ErrorDetails { get { return Failure; } }
        /// <summary>
        /// Text form of the last body sent, before encryption; LogResponse prints it for most
        /// modes.
        /// </summary>
        protected string RequestBody = string.Empty;

        /// <summary>
        /// Upper bound on attempts, counting the first one: with 3, a call that gets 401 each time
        /// is sent at most three times.
        /// </summary>
        internal int MaxRetries = 3;
        /// <summary>
        /// 16 bytes, the AES block size, passed as the IV for every encrypted JSON body.
        /// </summary>
        protected byte[] AesIv = new byte[16];

        protected string ModeLabel
        {
            // Looks up the display name of Mode for log lines.
            get { return StringTable.Entries[Mode]; }
        }

        #endregion

        protected ApiRequestBase()
        {
        }

        #region [ Response Process ]
        /// <summary>
        /// Runs attempts until one needs no retry or MaxRetries is reached, then returns Succeeded.
        /// Example: the first attempt gets 401, EnsureAuthorized refreshes the token and sets
        /// ShouldRetry, AttemptCount is 1, so after a one-second pause a second attempt goes out
        /// with the new Token header.
        /// </summary>
        protected internal virtual bool ExecuteWithRetry()
        {
            JsonEntry_T jsonObject = null;

            do
            {
                // Each attempt sets these flags again, so a retry decision from an earlier attempt
                // cannot leak into this one.
                AttemptCount++;
                Succeeded = true;
                ShouldRetry = false;

                QueryString.Get(Request.queryParams, true);

                // HttpWebRequest cannot be sent twice, so every attempt builds a new one from
                // Request; this is also how a Token header rewritten by EnsureAuthorized reaches
                // the retry.
                HttpWebRequest httpReq = (HttpWebRequest)HttpWebRequest.Create(Request.FullUrl);
                httpReq.Method = Request.method.ToString();
                httpReq.Accept = Request.basePath;

                // A positive retryCount is used as the read/write timeout in milliseconds;
                // otherwise the framework default stays.
                if  ( Request.retryCount > 0 ) 
                    httpReq.ReadWriteTimeout = Request.retryCount;

                // Headers are copied one by one so that one failing header does not stop the rest
                // from being set.
                foreach (KeyValuePair<string, string> httpHeader in Request.headers)
                {
                    try
                    {
                        httpReq.Headers[httpHeader.Key] = httpHeader.Value;
                    }
                    catch (Exception e)
                    {
                        // The Token value is masked in the log so the access token is not written
                        // out.
                        AppLog.Error("CommonApi SetHttpHeader key:{0}, value:{1}\r\n{2}", httpHeader.Key, httpHeader.Key == "Token" ? "***" : httpHeader.Value, e.ToString());
                        
                        // If the Token header could not be set, a value built from the token type
                        // and a stored string is set instead.
                        if ( httpHeader.Key == "Token" )
                            httpReq.Headers[httpHeader.Key] = string.Format("{0} {1}", TokenStore.TokenType, StringResources.ReadPrefixedString(19820));
                    }
                }

                try
                {
                    // Only POST and PUT carry a body; other methods go straight to sending the
                    // request.
                    if (Request.method == HttpMethod.POST || Request.method == HttpMethod.PUT)
                    {
                        httpReq.ContentType = Request.contentType;

                        byte[] bytes = null;

                        // bytes will be assigned to s stream    -------------------

                        if (Request.contentType == ContentsTypeEntry.APPLICATION_URLENCODED)
                        {
                            // Kept in RequestBody so LogResponse can print what was sent.
                            RequestBody = QueryString.Get(Request.body, true);
                            bytes = Encoding.UTF8.GetBytes(RequestBody);
                        }
                        else if (Request.contentType == ContentsTypeEntry.APPLICATION_JSON)
                        {
                            // Instant personal contact search sends query-string text under a JSON
                            // content type unless the configuration flag asks for real JSON.
                            if ( Mode == RequestKind.QUERY_INSTANT_PERSONAL_CONTACT && !ApplicationConfigFlag.SquareInstantSearchJsonFormat )
                                RequestBody = QueryString.Get( Request.body, false );
                            else
                                RequestBody = JSONString.Get( Request.body );

                            // Calls that need authorization have their body AES-encrypted with a
                            // key derived from the current access token, so the server must derive
                            // the same key from the same token.
                            if (Request.requiresAuth)
                            {
                                string encKey = CalcKey(TokenStore.AccessTokenValue);
                                bytes = Encoding.UTF8.GetBytes(AESConvertor.AESEncode(RequestBody, encKey, AesIv));
                            }
                            else
                            {
                                bytes = Encoding.UTF8.GetBytes(RequestBody);
                            }

                        }
                        else if (Request.contentType == ContentsTypeEntry.IMAGE_IMAGE)
                        {
                            // only content's file
                            string fileFullPath = (string)Request.body[StringResources.ReadPrefixedString(16665)];
                            // The extension is lowercased so that, for example, ".JPG" matches the
                            // allowed list.
                            string ext = Path.GetExtension(fileFullPath).ToLowerInvariant();
                            string imagesTypes = ".jpg,.jpeg,.png,.bmp";

                            // Only these four extensions go through the image size check; any
                            // other file is sent unchanged by the else branch below.
                            if (!string.IsNullOrEmpty(ext) && Array.IndexOf(imagesTypes.Split(','), ext) >= 0)
                            {
                                FileStream fs = File.OpenRead(fileFullPath);
                                // The stream stays open while the Image is in use, because GDI+
                                // reads image data from it.
                                using (Image originalImage = Image.FromStream(fs, true, false))
                                {
                                    int width = originalImage.Size.Width;
                                    int height = originalImage.Size.Height;

                                    // Images over 10000 wide or 7500 high are halved in both
                                    // dimensions until both fit. Example: 24000x9000 becomes
                                    // 12000x4500, then 6000x2250, two halvings, and the aspect
                                    // ratio stays about the same apart from integer truncation.
                                    if (width > 10000 || height > 7500)
                                    {
                                        while (width > 10000 || height > 7500)
                                        {
                                            width = width >> 1;
                                            height = height >> 1;
                                        }

                                        // The name has no directory part, so the resized file is
                                        // written to the process's current directory.
                                        string resizedFile = Path.GetFileNameWithoutExtension(fileFullPath) + "-resized" + ext;
                                        if (!ext.Equals(".gif"))
                                        {
                                            using (Image img = BitmapUtil.ResizeImage(originalImage, width, height))
                                            {
                                                switch (ext)
                                                {
                                                    case ".jpeg":
                                                    case ".jpg":
                                                        img.Save(resizedFile, ImageFormat.Jpeg);
                                                        break;
                                                    case ".png":
                                                        img.Save(resizedFile, ImageFormat.Png);
                                                        break;
                                                    case ".bmp":
                                                        img.Save(resizedFile, ImageFormat.Bmp);
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            originalImage.SelectActiveFrame(FrameDimension.Time, 0);
                                            using (Bitmap gifbmp = new Bitmap(originalImage, new Size(width, height)))
                                                gifbmp.Save(resizedFile, ImageFormat.Gif);
                                        }

                                        // The original file is closed before the resized copy is
                                        // read back, and the resized bytes become the body.
                                        fs.Close();
                                        FileStream fileStreamResized = File.OpenRead(resizedFile);
                                        byte[] fileBytesResized = new byte[fileStreamResized.Length];
                                        int bytesRead = fileStreamResized.Read(fileBytesResized, 0, (int)fileStreamResized.Length);
                                        fileStreamResized.Close();

                                        bytes = fileBytesResized;

                                        // can't delete file - cause of the locked flag
                                        try
                                        {
                                            // A delete failure is only logged: the body is already
                                            // in memory, so the upload can still go ahead.
                                            File.Delete(resizedFile);
                                        }
                                        catch (Exception e)
                                        {
                                            AppLog.Info("== can't delete tempfile = {0} ==", resizedFile);
                                            AppLog.Error(e.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Images within the limit are sent as their original file
                                        // bytes.
                                        fs.Close();
                                        FileStream fileStream = File.OpenRead((string)Request.body[StringResources.ReadPrefixedString(16665)]);
                                        byte[] fileBytes = new byte[fileStream.Length];
                                        int bytesRead = fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                                        fileStream.Close();

                                        bytes = fileBytes;
                                    }
                                }
                            }
                            
                            // not image file
                            else
                            {
                                FileStream fileStreamResized = File.OpenRead((string)Request.body[StringResources.ReadPrefixedString(16665)]);
                                byte[] fileBytesResized = new byte[fileStreamResized.Length];
                                int bytesRead = fileStreamResized.Read(fileBytesResized, 0, (int)fileStreamResized.Length);
                                fileStreamResized.Close();

                                bytes = fileBytesResized;
                            }
                        }
                        
                        // ---- END ----------------

                        httpReq.ContentLength = bytes.Length;
                        // Turns off the Expect: 100-continue handshake, so the body is sent
                        // without waiting for an interim reply.
                        httpReq.ServicePoint.Expect100Continue = false;

                        // ContentLength is set first because HttpWebRequest needs it before the
                        // request stream is opened.
                        Stream s = httpReq.GetRequestStream();
                        s.Write(bytes, 0, bytes.Length);
                        s.Close();

                    }
                }
                catch (Exception e)
                {
                    // A failure while building or writing the body is only logged; the attempt
                    // still goes on to ExecuteRequest, where the request usually fails and is
                    // handled there.
                    AppLog.Error(e.ToString());
                }

                try
                {
                    // If cancellation was already requested, ExecuteRequest returns without
                    // sending, and the next line then throws into the OperationCanceledException
                    // handler.
                    jsonObject = ExecuteRequest(httpReq);

                    SingletonLazy<SquareApiManager>.Instance._cancelTokenSrc.ThrowIfCancellationRequested();

                    // The three download types skip OnResult, so Succeeded keeps the true set at
                    // the start of the attempt.
                    if (!this.GetType().Equals(typeof(FileDownloadRequest)))
                    {
                        if (!this.GetType().Equals(typeof(EmoticonFileDownloader)))
                        {
                            if (!this.GetType().Equals(typeof(ImageFileDownloader)))
                            {
                                Succeeded = OnResult(jsonObject);
                            }
                        }
                    }

                }
            
                catch (WebException exceptWeb)
                {
                    // Non-success statuses arrive here as WebException, and the attempt counts as
                    // failed unless a branch below sets Succeeded again.
                    Succeeded = false;
                    this.Failure = new WebExceptionWrapper(exceptWeb);

                    WebResponse webResponse = exceptWeb.Response;
                    try
                    {
                        HttpWebResponse httpResponse = webResponse as HttpWebResponse;

                        if (httpResponse !=null )
                        {
                            string responseBody = string.Empty;

                            using (Stream responseStream = webResponse.GetResponseStream())
                            {
                                StreamReader responseStreamReader = new StreamReader(responseStream);
                                try
                                {
                                    // The body is lowercased so the lowercase error-code constants
                                    // match in HandleErrorBody.
                                    responseBody = responseStreamReader.ReadToEnd().ToLower();
                                }
                                catch
                                {
                                    responseBody = string.Empty;
                                }

                                LogResponse(httpResponse.StatusCode, httpReq.Method, Request.FullUrl);
                            }


                            bool isServiceNA = false;

                            StatusCode = httpResponse.StatusCode;
                            switch (httpResponse.StatusCode)
                            {
                                // A 204 reply has no body, so OnResult receives the default value
                                // instead of parsed JSON.
                                case HttpStatusCode.NoContent:
                                    Succeeded = OnResult(default(JsonEntry_T));
                                    httpReq.Abort();
                                    break;

                                // Token-related calls check the body first, because their 401 may
                                // carry a code that disconnects or reloads instead of needing a
                                // token refresh.
                                case HttpStatusCode.Unauthorized: // 
                                    try
                                    {
                                        if (this is PasswordTokenRequest
                                            || this is ClientTokenRequest
                                            || this is TokenGrantHandler
                                            || this is TokenFaultClassifier
                                            || this is TokenRequestFaultClassifier
                                            || this is ZoomMeetingJob)
                                        {
                                            HandleErrorBody(responseBody, out isServiceNA);
                                        }

                                        // File uploads never try to re-authorize on 401; their
                                        // attempt just fails.
                                        if (this is FileUploadRequest4)
                                            isServiceNA = true;

                                        // EnsureAuthorized runs only when HandleErrorBody found
                                        // neither handled code; it may set ShouldRetry and so lead
                                        // to another attempt.
                                        if ( !isServiceNA )
                                            EnsureAuthorized();

                                    }
                                    catch (Exception e)
                                    {
                                        AppLog.Error(e.ToString());

                                        // If re-authorization throws, the call ends here without
                                        // retrying.
                                        ShouldRetry = false;
                                        Succeeded = false;
                                    }

                                    break;

                                // HandleErrorBody returns false in every path, so a 400 reply
                                // always leaves Succeeded false.
                                case HttpStatusCode.BadRequest:
                                    Succeeded = HandleErrorBody(responseBody, out isServiceNA);
                                    break;

                                case HttpStatusCode.InternalServerError: // Server Error
                                    HandleErrorBody(responseBody, out isServiceNA);
                                    break;

                                // Every other status only gets the body checked for the disconnect
                                // and reload codes.
                                default:
                                    HandleErrorBody(responseBody, out isServiceNA);
                                    break;
                            }

                        }
                        else
                        {
                            // There was no HTTP response, for example a connection failure or
                            // timeout. For these setup and token calls the WebException status
                            // name is logged through HandleErrorBody.
                            if ( this is ServerAddressHandler || this is FeaturePolicyRequest
                                || this is TokenIssueRequest || this is TokenGrantHandler
                                || this is TokenFaultClassifier || this is TokenRequestFaultClassifier
                                || this is PasswordTokenRequest || this is ClientTokenRequest
                                || this is GetDeviceListHandler || this is ProfileSyncTask
                                || this is RegisterDeviceHandler || this is UpdateDeviceInfoRequest
                                || this is GetKeysHandler
                           )
                            {
                                bool isServiceNA = false;
                                bool isSuccess = HandleErrorBody(exceptWeb.Status.ToString(), out isServiceNA );
                                // A connection-level failure is not retried.
                                this.ShouldRetry = false;
                            }

                            AppLog.Info("_REQ_ERR[{0}] CAOName:{1}, URL:{2}, Status:{3}, StatusMsg:{4}",
                                this.GetType().Name,
                                Request.pathSuffix,
                                exceptWeb.Status,
                                exceptWeb.Message);
                        }
                    }
                    finally
                    {
                        // The error response is closed even if reading or handling it threw, so
                        // its connection can be reused.
                        if (webResponse != null)
                        {
                            webResponse.Close();
                        }
                    }

                }

                catch (OperationCanceledException exceptCancel)
                {
                    // A cancelled call is final and is never retried.
                    Succeeded = false;
                    ShouldRetry = false;
                    this.Failure = new WebExceptionWrapper(exceptCancel);

                    AppLog.Info("__ {0} _CANCELED", this.GetType().Name);
                    AppLog.Error(exceptCancel.ToString());
                }

                catch (JsonReaderException exceptJson)
                {
                    Succeeded = false;
                    ShouldRetry = false;

                    // A 200 reply to instant contact search that cannot be parsed is logged
                    // without setting Failure, though Succeeded is still false.
                    if ( Mode == RequestKind.QUERY_INSTANT_PERSONAL_CONTACT && StatusCode == HttpStatusCode.OK )
                    {
                        AppLog.Info("_CALLING_SUCCESS, BUT_JSON_READ_ERROR" );
                    }
                    else
                    {
                        this.Failure = new WebExceptionWrapper(exceptJson);

                        AppLog.Error(exceptJson.ToString());
                    }
                }

                catch (Exception exceptAll)
                {
                    // Any other exception, including one thrown by OnResult, ends the call without
                    // retry.
                    Succeeded = false;
                    ShouldRetry = false;

                    this.Failure = new WebExceptionWrapper(exceptAll);

                    AppLog.Error(exceptAll.ToString());
                }

                // A one-second pause before the next attempt, skipped when the loop is about to
                // end.
                if (ShouldRetry && AttemptCount < MaxRetries)
                {
                    Thread.Sleep(1000);
                }

            } while (ShouldRetry && AttemptCount < MaxRetries);

            return Succeeded;
        }

        /// <summary>
        /// Builds the 32-character AES key: prefix, token and suffix are joined and cut to 32
        /// characters. With the 16-character prefix, only the first 16 characters of the token
        /// become part of the key.
        /// </summary>
        private static string CalcKey(string priKey)
        {
            string str = "YOUR_KEY_PREFIX_" + priKey + "YOUR_KEY_SUFFIX_";
            str = str.Substring(0, 32);
            return str;
        }
        #endregion


        /// <summary>
        /// Restores authorization after a 401 and sets ShouldRetry when the call should be sent
        /// again. The order is to refresh the token, then clear it and issue a new one, and only if
        /// both fail to disconnect the session.
        /// </summary>
        protected virtual void EnsureAuthorized()
        {
            AppLog.Info("===== CheckAuth() =====");

            // A refresh already done in an earlier attempt of this call is reused instead of
            // calling RefreshToken again.
            if (! this.TokenRefreshed )
            {
                AuthResultCode rs;  string desc;
                this.TokenRefreshed = SingletonLazy<SquareApiManager>.Instance.RefreshToken(out rs, out desc);
            } 

            if (this.TokenRefreshed)
            {
                ShouldRetry = true;
            }
            else
            {
                // The stored token is cleared before IssueToken so the new token replaces it
                // completely.
                TokenStore.Clear();

                AuthResultCode rs3;  string desc3;
                this.TokenRefreshed = SingletonLazy<SquareApiManager>.Instance.IssueToken(out rs3, out desc3);

                ShouldRetry = this.TokenRefreshed;

                if ( ! ShouldRetry )
                {
                    // With no usable token the session is disconnected for security reasons, and
                    // the call ends without retry.
                    TokenStore.Clear();
                    SingletonLazy<SquareApiManager>.Instance.DisconnectCause = DisconnectCause.SECURITY_REASON;
                    SingletonLazy<SquareApiManager>.Instance.Disconnect(DisconnectCause.SECURITY_REASON);

                    return;
                }
            }

            if (ShouldRetry)
            {
                try
                {
                    // The new token is written into Request.headers, which the next attempt copies
                    // into its new HttpWebRequest.
                    Request.headers["Token"] = HttpHeaders.AuthorizationHeader.AccessToken;

                }
                catch (Exception e)
                {
                    AppLog.Error("CommonApi SetHttpHeader key:{0}, value:{1}\r\n{2}", "Token", "***", e.ToString());
                    // If reading the authorization header value fails, the same fallback Token
                    // value used in ExecuteWithRetry is stored instead.
                    Request.headers["Token"] = string.Format("{0} {1}", TokenStore.TokenType, StringResources.ReadPrefixedString(19820));
                }
            }

        }

        #region [ HttpWebRequest ]

        /// <summary>
        /// Sends the request and returns the parsed body for 200 or 201, and the default value for
        /// any other status that did not throw. Error statuses make GetResponse throw a
        /// WebException, which ExecuteWithRetry handles.
        /// </summary>
        protected virtual JsonEntry_T ExecuteRequest(HttpWebRequest httpReq)
        {
            JsonEntry_T jsonObject = default(JsonEntry_T);

            // Once cancellation is requested, nothing is sent and the default value comes back.
            if ( SingletonLazy<SquareApiManager>.Instance._cancelTokenSrc.IsCancellationRequested )
            {
                return default(JsonEntry_T);            
            }
            else
            {
                HttpWebResponse httpResponse = (HttpWebResponse)httpReq.GetResponse();


                try
                {
                    this.StatusCode = httpResponse.StatusCode;
                    LogResponse(StatusCode, httpReq.Method, Request.FullUrl);


                    // Other success codes, such as 204 returned without throwing, give the default
                    // value, so OnResult must accept that.
                    if (StatusCode == HttpStatusCode.OK || StatusCode == HttpStatusCode.Created)
                    {
                        jsonObject = DeserializeResponse(httpResponse);

                    }
                }
                finally
                {
                    if (httpResponse != null)
                    {
                        httpResponse.Close();
                    }
                }

            }

            return jsonObject;
        }

        /// <summary>
        /// Writes one log line per response. The query string and request body are left out for
        /// modes and request types that carry credentials or sensitive data.
        /// </summary>
        protected virtual void LogResponse(HttpStatusCode httpStatusCode, string httpMethod, string reqResource)
        {
            string requestContent = string.Empty;

            // The query string is logged only for requests other than these types and modes.
            // Example: for "path?a=1&b=2" the logged param is "a=1&b=2".
            if (!(Request is AuthorizedRequest)
                && !(Request is InfoRequest2)
                && Mode != RequestKind.GET_IMAGE )
            {
                if ( Mode != RequestKind.GET_RSA_PUBLIC_KEY && Mode != RequestKind.GET_SERVER_PASSWORD_POLICY )
                {
                  string[] splitedReqResource = reqResource.Split('?');
                  string[] splitedReqResource2 = splitedReqResource;

                    if (splitedReqResource2.Length > 1)
                    {
                        requestContent = splitedReqResource2[1];
                    }
                }
            }

            // Responses for URLs containing the stored marker string are not logged at all unless
            // the policy turns that logging on.
            if (reqResource.Contains(StringResources.ReadPrefixedString(25722)) && !PolicyStore.EnableVchatLogging)  return;

            // For password, token, device registration and instant contact modes, an empty string
            // is logged in place of the request body. Only 200 is labelled "OK", so 201 is logged
            // as "Expt".
            if (Mode != RequestKind.RESET_PASSWORD && Mode != RequestKind.CHANGE_PASSWORD && Mode != RequestKind.ISSUE_TOKEN
                && Mode != RequestKind.REGIST_DEVICE && Mode != RequestKind.REFRESH_TOKEN && Mode != RequestKind.QUERY_INSTANT_PERSONAL_CONTACT)
            {
                AppLog.Info("_REQ_RES {0} _API:{1}, [ {2} ], param:{3}, {4}:{5}, content:{6}",
                    ( httpStatusCode == HttpStatusCode.OK) ? "OK" : "Expt",
                    ModeLabel,
                    httpMethod,
                    requestContent,
                    ( int ) httpStatusCode,
                    httpStatusCode,
                    RequestBody
                    );
            } else
            {
                AppLog.Info("_REQ_RES {0} _API:{1}, [ {2} ], param:{3}, {4}:{5}, content:{6}",
                   (httpStatusCode == HttpStatusCode.OK) ? "OK" : "Expt",
                   ModeLabel,
                   httpMethod,
                   requestContent,
                   (int)httpStatusCode,
                   httpStatusCode,
                   string.Empty);
            }

        }


        /// <summary>
        /// Reads the whole response as text and deserializes it into JsonEntry_T. A malformed body
        /// throws JsonReaderException, which ExecuteWithRetry handles.
        /// </summary>
        protected virtual JsonEntry_T DeserializeResponse(HttpWebResponse httpResponse)
        {
            JsonEntry_T jsonObject = default(JsonEntry_T);

            Stream streamResponse = httpResponse.GetResponseStream();
            try
            {
                string rawJson = string.Empty;
                StreamReader sr = new StreamReader(streamResponse);
                rawJson = sr.ReadToEnd();

                jsonObject = JsonConvert.DeserializeObject<JsonEntry_T>(rawJson);
                // The response's Last-Modified time is stored as the latest known server time, in
                // ticks.
                ServerInfoStore.LatestServerTime = httpResponse.LastModified.Ticks;
            }
            finally
            {
                if (streamResponse != null)
                    streamResponse.Dispose();
            }

            return jsonObject;
        }


        /// <summary>
        /// Scans an error body for the two codes that need action and reports whether one was found
        /// through isServerNa; the return value is false in every path.
        /// </summary>
        protected virtual bool HandleErrorBody(string errorMessage, out bool isServerNa)
        {
            bool availableCheck = false;
            isServerNa = false;

            // A null or empty body has nothing to match, so nothing is done and isServerNa stays
            // false.
            if ( string.IsNullOrEmpty(errorMessage))
            {
                AppLog.Info( "_http_err:[no error description] " );
                return false;
            }


            // Bodies containing the stored marker string are not written to the log.
            if ((!errorMessage.ToLower().Contains(StringResources.ReadPrefixedString(25722))))
            {
                AppLog.Info( "_http_err:{0} ", errorMessage );
            }

            // isServerNa is set to true first and then cleared in the final else, so it is true
            // only when one of the two handled codes matched.
            isServerNa = true;
            if (errorMessage.Contains(CfcCode900007))
            {
                // This code ends the session with the unbounded-device cause.
                SingletonLazy<SquareApiManager>.Instance.Disconnect(DisconnectCause.UNBOUNDED_DEVICE);
            }
            else if (errorMessage.Contains(CfcCode900008))
            {
                AppLog.Info( "_---_ GET_ALL_INFORMATION _---_ " );
                // This code makes the manager fetch the group and contact lists again.
                SingletonLazy<SquareApiManager>.Instance.GetGroupAndContactList(true, false);
            }
            else
            {
                isServerNa = false;
            }

            return availableCheck;
        }
        #endregion

        /// <summary>
        /// Hook for derived classes to check a parsed reply; its return value becomes Succeeded.
        /// The base version accepts every reply, including the default value passed for 204.
        /// </summary>
        protected virtual bool OnResult(JsonEntry_T jsonEntry)
        {
            return true;
        }
    }
}
