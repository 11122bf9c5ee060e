/*
 * Fetches version information with its own request handling instead of the base class's retry
 * path. ExecuteWithRetry builds an HttpWebRequest from the request's URL, method and accept value,
 * then runs ExecuteRequest once. The parsed reply goes to OnResult, which keeps it in VersionInfo.
 * Every failure is logged and reported as false rather than thrown.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Resource;
using System.Net;


namespace Presence2
{
  internal class GetVersionInfoRequest : ApiRequestBase<ActionRequest, GetVersionInfoResponseEntry>
  {
    public GetVersionInfoResponseEntry VersionInfo;

    internal GetVersionInfoRequest(string osType, string version, string preRelease)
    {
      this.Mode = RequestKind.GetVersionInfo;
      this.Request = new ActionRequest(osType, version, preRelease);
    }

    protected internal override bool ExecuteWithRetry()
    {
      GetVersionInfoResponseEntry response = null;
      // Succeeded is cleared first so that a call which fails early reports false.
      this.Succeeded = false;
      QueryString.Get(this.Request.queryParams, true);
      HttpWebRequest webRequest = null;
      try
      {
        webRequest = (HttpWebRequest) WebRequest.Create(this.Request.FullUrl);
        webRequest.Method = this.Request.method.ToString();
        webRequest.Accept = this.Request.basePath;
      }
      catch (System.Exception ex)
      {
        // A URL that WebRequest.Create cannot handle ends here, before any network traffic.
        AppLog.Error("GetVersionInfoOutgoingHttpRequest.sendRequest, Fail to create request {0}, by {1}", this.Request.FullUrl, ex.Message);
        return false;
      }
      try
      {
        response = this.ExecuteRequest(webRequest);
        this.Succeeded = this.OnResult(response);
      }
      catch (WebException ex)
      {
        this.Succeeded = false;
        // GetResponse raises WebException for error status codes and for network failures, so both
        // end up here.
        AppLog.Error(AppResource.httpRequestErrorMessage, this.GetType().Name, this.Request.pathSuffix, ex.Status, ex.Message);
      }
      catch (System.Exception ex)
      {
        this.Succeeded = false;
        AppLog.Error(ex.ToString());
      }
      return this.Succeeded;
    }

    protected override GetVersionInfoResponseEntry ExecuteRequest(HttpWebRequest webRequest)
    {
      GetVersionInfoResponseEntry httpResponseEntry = null;
      using (HttpWebResponse response = (HttpWebResponse) webRequest.GetResponse())
      {
        this.StatusCode = response.StatusCode;
        this.LogResponse(this.StatusCode, webRequest.Method, this.Request.FullUrl);
        // Only 200 and 201 are deserialized, and any other status returns null.
        switch (this.StatusCode)
        {
          case HttpStatusCode.OK:
          case HttpStatusCode.Created:
            httpResponseEntry = this.DeserializeResponse(response);
            break;
        }
      }
      return httpResponseEntry;
    }

    protected override bool OnResult(GetVersionInfoResponseEntry result)
    {
      // A null reply is accepted as well, so Succeeded can be true while VersionInfo is null.
      this.VersionInfo = result;
      return true;
    }
  }
}
