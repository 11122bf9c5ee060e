/*
 * Fetches the server's time and a key string from the given URL and exposes them as ServerTime and
 * encrytKey.
 */
using evlaVo.Messenger.Utility.Log;
using System.Text;


namespace Presence2
{
  internal class ServerKeyRequest : ApiRequestBase<PathRequest, GetKeyInfoResponseEntry>
  {
    public ServerKeyRequest(string url)
    {
      this.Mode = RequestKind.ServerKey;
      this.Request = new PathRequest(url);
    }

    public long ServerTime { get; private set; }

    public byte[] encrytKey { get; private set; }

    protected override bool OnResult(GetKeyInfoResponseEntry result)
    {
      try
      {
        // A null result, a missing field or a non-numeric ServerTime throws here and is caught
        // below, which gives false. Encoding.ASCII turns any non-ASCII character into '?'.
        ServerTime = long.Parse(result.ServerTime);
        encrytKey = Encoding.ASCII.GetBytes(result.word);
        return true;
      }
      catch (System.Exception ex)
      {
        AppLog.Error(ex.ToString());
        return false;
      }
    }
  }
}
