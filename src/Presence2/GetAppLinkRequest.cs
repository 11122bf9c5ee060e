/*
 * Asks the server for an app link of the chosen LinkMode and exposes the first returned PC link
 * URL through two properties. Both properties start empty and stay empty unless the reply holds at
 * least one link.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System.Linq;


namespace Presence2
{
  internal class GetAppLinkRequest : ApiRequestBase<DeviceRequest, GldGetAppLinkResponseEntry>
  {
    private GetAppLinkRequest.LinkMode m_linkMode;

    internal GetAppLinkRequest(GetAppLinkRequest.LinkMode linkMode)
    {
      this.m_linkMode = linkMode;
      this.ConferenceUrl = string.Empty;
      this.SelvinixConnectUrl = string.Empty;
      this.Mode = RequestKind.GetAppLink;
      // The enum's numeric value is what gets sent in the request.
      this.Request = new DeviceRequest((int) this.m_linkMode);
    }

    public string ConferenceUrl { get; private set; }

    public string SelvinixConnectUrl { get; private set; }

    protected override bool OnResult(GldGetAppLinkResponseEntry result)
    {
      if (result != null && result.AppLinks != null && result.AppLinks.Count<AppLinkInfoEntry>() != 0)
      {
        this.ConferenceUrl = result.AppLinks.First<AppLinkInfoEntry>().PcLinkUrl;
        this.SelvinixConnectUrl = result.AppLinks.First<AppLinkInfoEntry>().PcLinkUrl;
      }
      // The base class decides the final result, and this override only records the URLs before
      // that.
      return base.OnResult(result);
    }

    public enum LinkMode
    {
      Primary = 8,
      Secondary = 16,
    }
  }
}
