/*
 * Sends a greeting request for a URI and reports the returned meeting link through
 * SquareApiManager's create event. DeserializeResponse first reads the body as a host-enter reply;
 * when its URL is empty, it parses the body again as a return-code reply and sets a flag. OnResult
 * reads that flag to know which type it was handed, so both calls must run in that order on the
 * same instance. Error bodies raise the same event with a null link and the response text.
 */
using System;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using Newtonsoft.Json;
using System.IO;
using System.Net;

namespace Presence2
{
    internal class MeetingEnterRequest : ApiRequestBase<GreetingRequest, BaseJsonEntry>
    {
        /// <summary>
        /// Set only by DeserializeResponse; true means the entry passed to OnResult is a
        /// RtnCodeResponse, not a HostEnterResponse.
        /// </summary>
        private bool _IsSettingExceptionHandling = false;
        private string _Uri = string.Empty;
        internal MeetingEnterRequest(string uri,IncommingType incommingType, bool isSettingExceptionHandling = false)
        {
            _Uri = uri;
            this.Mode = RequestKind.ADD_SQUARE;

            this.Request = new GreetingRequest(uri, incommingType, isSettingExceptionHandling);
        }

        
        protected override BaseJsonEntry DeserializeResponse(HttpWebResponse response)
        {
            BaseJsonEntry entry = null;

            using (Stream stream = response.GetResponseStream())
            {
                String body = String.Empty;
                StreamReader reader = new StreamReader(stream);

                body = reader.ReadToEnd();

                entry = JsonConvert.DeserializeObject<HostEnterResponse>(body);
                
                // An empty or missing host-enter URL is the cue to read the same body text again
                // in the return-code shape.
                if (String.IsNullOrEmpty(((HostEnterResponse)entry).HostEnterUrl))
                {
                    _IsSettingExceptionHandling = true;
                    entry = JsonConvert.DeserializeObject<RtnCodeResponse>(body);
                }
            }


            return entry;
        }

        protected override bool OnResult(BaseJsonEntry entry)
        {
            if (_IsSettingExceptionHandling)
            {
                RtnCodeResponse newEntry = (RtnCodeResponse)entry;

                // Return code 200 raises the event with the link. Other codes raise it with a null link.
                if (((newEntry.RtnCode.Code == "200")))
                {
                    AppLog.Info("Add setting square incomming | SquareId : {squareId} Link : {link}", this._Uri, newEntry.RtnCode.Message);
                    SingletonLazy<SquareApiManager>.Instance.RaiseCreateWc(newEntry.RtnData.KnoxmeetingUrl, string.Empty);
                }
                else
                {
                    SingletonLazy<SquareApiManager>.Instance.RaiseCreateWc(null, newEntry.RtnCode.Message);
                    // A non-200 code makes the result fail after the event has already been
                    // raised.
                    return false;
                }
            }
            else
            {
                SingletonLazy<SquareApiManager>.Instance.RaiseCreateWc(((HostEnterResponse)entry).HostEnterUrl, string.Empty);
            }


            return true;
        }

        protected override bool HandleErrorBody(string responseString, out bool bParsingPass)
        {
            bool bResult = base.HandleErrorBody(responseString, out bParsingPass);

            // The event is raised whether or not the base handler parsed the body, and the base
            // result is returned unchanged.
            SingletonLazy<SquareApiManager>.Instance.RaiseCreateWc(null, responseString);

            return bResult;
        }
    }
}
