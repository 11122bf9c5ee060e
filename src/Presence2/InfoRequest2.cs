namespace Presence2
{
    /// <summary>
    /// Base of the directory (GLD) lookups: a GET to the directory server without a token, as they
    /// run before log-on. ApiRequestBase leaves their query out of the log.
    /// </summary>
    internal class InfoRequest2 : ApiRequest
    {
        internal InfoRequest2()
        {
            endpoint = StatusCode.Ok;
            method = HttpMethod.GET;
            headers[StringResources.ReadPrefixedString(16410)] = StringResources.ReadPrefixedString(16437);
        }
    }

    // As in MessageRequest.cs, the paths of these lookups are their own names.

    /// <summary>
    /// The addresses of the disclaimer servers.
    /// </summary>
    internal class SystemInfoRequest : InfoRequest2
    {
        internal SystemInfoRequest()
        {
            pathSuffix = "/" + nameof(SystemInfoRequest);
        }
    }

    /// <summary>
    /// The app link of the given kind; the kind goes as its number.
    /// </summary>
    internal class DeviceRequest : InfoRequest2
    {
        internal DeviceRequest(int device)
        {
            pathSuffix = "/" + nameof(DeviceRequest);
            queryParams[nameof(device)] = device;
        }
    }

    /// <summary>
    /// The newest version of the application for a user and platform. Version and platform go
    /// under the keys DeviceInfoParams uses for them.
    /// </summary>
    internal class ActionRequest : InfoRequest2
    {
        internal ActionRequest(string epUserId, string version, string epPlatform)
        {
            pathSuffix = "/" + nameof(ActionRequest);
            queryParams[nameof(epUserId)] = epUserId;
            queryParams[StringResources.ReadPrefixedString(19750)] = version;
            queryParams[StringResources.ReadPrefixedString(19784)] = epPlatform;
        }
    }
}
