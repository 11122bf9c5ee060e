namespace Presence2
{
    using System.IO;

    /// <summary>
    /// PUT of a chat attachment under the name given by the server-key step. Unlike
    /// FileUploadRequest2 its headers are encrypted with the key from ServerKeyRequest and carry
    /// the server time; path template, content type and body key are FileUploadRequest2's.
    /// </summary>
    internal class FileUploadRequest : KeyedGetRequest
    {
        internal FileUploadRequest(FileInfo file, string fileName, string serverTime, byte[] key)
            : base(key, serverTime)
        {
            method = HttpMethod.PUT;
            contentType = StringResources.ReadPrefixedString(16583);
            pathSuffix = string.Format(StringResources.ReadPrefixedString(16622), fileName);
            body[StringResources.ReadPrefixedString(16665)] = file.FullName;
        }
    }

    // The file server requests below are known only by their callers, so their paths are their
    // own names and their values go under the names the callers give them.

    /// <summary>
    /// Copies a stored file (objectId) to a new name; signed like FileUploadRequest.
    /// </summary>
    internal class SignedRequest : KeyedGetRequest
    {
        internal SignedRequest(string name, string objectId, string serverTime, byte[] key)
            : base(key, serverTime)
        {
            method = HttpMethod.POST;
            pathSuffix = "/" + nameof(SignedRequest);
            body[nameof(name)] = name;
            body[nameof(objectId)] = objectId;
        }
    }

    /// <summary>
    /// The server time and key to sign the upload or copy of the named file with.
    /// </summary>
    internal class PathRequest : KeyedGetRequest
    {
        internal PathRequest(string url)
        {
            pathSuffix = "/" + nameof(PathRequest);
            queryParams[nameof(url)] = url;
        }
    }

    /// <summary>
    /// Progress of the conversion of a stored file for streaming.
    /// </summary>
    internal class ParameterRequest : KeyedGetRequest
    {
        internal ParameterRequest(string objectId)
        {
            pathSuffix = "/" + nameof(ParameterRequest);
            queryParams[nameof(objectId)] = objectId;
        }
    }
}
