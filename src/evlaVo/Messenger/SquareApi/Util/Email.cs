namespace evlaVo.Messenger.SquareApi.Util
{
    using System;

    public static class Email
    {
        // The mail address of a SIP URI: "sip:" and any ";parameters" removed.
        public static string FilterSipUri(string uri)
        {
            if (string.IsNullOrEmpty(uri))
            {
                return string.Empty;
            }

            string address = uri.StartsWith("sip:", StringComparison.OrdinalIgnoreCase) ? uri.Substring(4) : uri;
            int parameters = address.IndexOf(';');
            return parameters >= 0 ? address.Substring(0, parameters) : address;
        }
    }
}
