using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    internal class ApiRequest
    {
        internal StatusCode endpoint;
        internal string pathSuffix;

        internal HttpMethod method;
        internal string basePath = StringResources.ReadPrefixedString(16220);
        internal string contentType = StringResources.ReadPrefixedString(16253);
        internal IDictionary<string, string> headers;
        internal IDictionary<string, object> queryParams;
        internal IDictionary<string, object> body;

        internal int retryCount;
        internal bool requiresAuth;

        protected ApiRequest()
        {
            headers = new Dictionary<string, string>();
            queryParams = new Dictionary<string, object>();
            body = new Dictionary<string, object>();
        }

        internal virtual string FullUrl
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                builder.
                    Append(
                        ServerInfoStore.GetServerAddressLocal(endpoint) != null
                            ? ServerInfoStore.GetServerAddressLocal(endpoint)
                            : DisclaimerServerInfoStore.GetServerAddressLocal(endpoint)).Append(
                                pathSuffix);
                if (queryParams.Count > 0)
                    builder.Append(StringResources.ReadPrefixedString(16217)).Append(QueryString.Get(queryParams, true));

                return builder.ToString();
            }
        }
    }

    internal class DefaultGetRequest : ApiRequest
    {
        internal DefaultGetRequest()
        {
            endpoint = StatusCode.Pending;

            method = HttpMethod.GET;
            basePath = StringResources.ReadPrefixedString(16220);
            headers[StringResources.ReadPrefixedString(16320)] = HttpHeaders.AuthorizationHeader.AccessToken;
            headers[StringResources.ReadPrefixedString(16347)] = StringResources.ReadPrefixedString(16376);
            headers[StringResources.ReadPrefixedString(16387)] = HttpHeaders.DeviceIdHeader.DeviceId;
            headers[StringResources.ReadPrefixedString(16410)] = StringResources.ReadPrefixedString(16437);
        }
    }

    internal class AddUserSettingsRequest : DefaultGetRequest
    {
        internal AddUserSettingsRequest(
            IEnumerable<evlaVo.Messenger.SquareApi.HttpResponseEntry.AddUserSettingsEntry> settingsEntries)
        {
            pathSuffix = StringResources.ReadPrefixedString(16442);
            method = HttpMethod.POST;
            contentType = StringResources.ReadPrefixedString(16220);

            List<IDictionary<string, string>> settings =
                new List<IDictionary<string, string>>();

            foreach (var entry in settingsEntries)
            {
                Dictionary<string, string> item = new Dictionary<string, string>();

                item[StringResources.ReadPrefixedString(16477)] = entry.Type.ToString();
                item[StringResources.ReadPrefixedString(16486)] = entry.Value;

                if (entry.SeqId > 0)
                    item[StringResources.ReadPrefixedString(16497)] = entry.SeqId.ToString();

                settings.Add(item);
            }

            body[StringResources.ReadPrefixedString(16508)] = settings;
        }
    }

    internal class KeyedGetRequest : ApiRequest
    {
        internal KeyedGetRequest()
        {
            endpoint = StatusCode.Failed;

            method = HttpMethod.GET;
            headers[StringResources.ReadPrefixedString(16525)] = HttpHeaders.AccessTokenHeader.AccessTokenValue;
            headers[StringResources.ReadPrefixedString(16387)] = HttpHeaders.DeviceIdHeader.DeviceId;
            headers[StringResources.ReadPrefixedString(16410)] = StringResources.ReadPrefixedString(16437);
        }

        internal KeyedGetRequest(byte[] key, string headerValue)
        {
            endpoint = StatusCode.Failed;

            method = HttpMethod.GET;

            byte[] iv = new byte[16];
            Func<string, byte[], string> encrypt = (text, encryptionKey) => Convert.ToBase64String(CryptoHelper.EncryptAes(Encoding.ASCII.GetBytes(text), encryptionKey, iv));

            headers[StringResources.ReadPrefixedString(16525)] = encrypt(HttpHeaders.AccessTokenHeader.AccessTokenValue, key);
            headers[StringResources.ReadPrefixedString(16387)] = encrypt(HttpHeaders.DeviceIdHeader.DeviceId, key);
            headers[StringResources.ReadPrefixedString(16410)] = encrypt(StringResources.ReadPrefixedString(16437), key);
            headers[StringResources.ReadPrefixedString(16554)] = encrypt(headerValue, key);
        }
    }
}
