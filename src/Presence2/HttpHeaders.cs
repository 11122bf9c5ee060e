/*
 * Collects HTTP header names and their fixed values, one nested class per header, as constants the
 * request code can share. Headers whose value depends on the session or the device expose a static
 * read-only property instead of a constant. Each property reads the matching info store on every
 * access, so a header is filled with whatever that store holds at the moment it is read.
 */
using System;

namespace Presence2
{
    internal class HttpHeaders
    {
        internal class AcceptHeaders
        {
            #region [General Purpose Header]
            internal const string HeaderName = "Accept";
            internal const string JsonMediaType = "application/json";

            #endregion
        }

        internal class ContentTypeHeaders
        {
            #region [General Purpose Header]
            internal const string HeaderName = "Content-Type";
            internal const string FormMediaType = "application/x-www-form-urlencoded";

            internal const string JsonMediaType = "application/json";
            internal const string BinaryMediaType = "binary/octet-stream";

            #endregion
        }

        internal class AuthorizationHeader
        {
            #region [General Purpose Header]
            internal const string HeaderName = "Authorization";

            /// <summary>
            /// Nothing is cached here: every read goes to the token store, so a request built after
            /// the token changes picks up the new value.
            /// </summary>
            internal static string AccessToken
            {
                get
                {
                    return evlaVo.Messenger.SquareApi.InfoStore.TokenStore.AccessToken;
                }
            }

            #endregion
        }

        internal class AcceptCharsetHeader
        {
            #region [General Purpose Header]
            internal const string HeaderName = "Accept-Charset";
            internal const string Utf8Charset = "utf-8";

            #endregion
        }

        internal class DeviceTypeHeader
        {
            #region [General Purpose Header]
            internal const string HeaderName = "X-Device-Type";

            /// <summary>
            /// Allowed values for X-Device-Type; the public PC value contains a space and is sent
            /// as written.
            /// </summary>
            internal const string PcDevice = "pc";
            internal const string MobileDevice = "mobile";
            internal const string PublicPcDevice = "public pc";

            #endregion
        }

        internal class DeviceIdHeader
        {
            #region [General Purpose Header]
            internal const string HeaderName = "X-Device-Id";

            internal static string DeviceId
            {
                get
                {
                    // DeviceID is converted with ToString, so the header carries that value's
                    // default string form.
                    return evlaVo.Messenger.SquareApi.InfoStore.RegistrationInfoStore.DeviceID.ToString();
                }
            }

            #endregion
        }

        internal class DeviceProfileHeader
        {
            #region [General Purpose Header]
            internal const string HeaderName = "X-Device-Profile";

            internal static string DeviceUniqueId
            {
                get
                {
                    // Unlike DeviceIdHeader, this reads the system info store rather than the
                    // registration store.
                    return evlaVo.Messenger.SquareApi.InfoStore.SystemInfoStore.DeviceUniqueID;
                }
            }

            #endregion
        }

        internal class AccessTokenHeader
        {
            #region [General Purpose Header]
            internal const string HeaderName = "X-Access-Token";

            /// <summary>
            /// Distinct from AuthorizationHeader.AccessToken: it reads AccessTokenValue from the
            /// same token store and is meant for the X-Access-Token header.
            /// </summary>
            internal static string AccessTokenValue
            {
                get
                {
                    return evlaVo.Messenger.SquareApi.InfoStore.TokenStore.AccessTokenValue;
                }
            }

            #endregion
        }

        /// <summary>
        /// Only the header name is defined; the time value itself is supplied by whatever builds
        /// the request.
        /// </summary>
        internal class RequestTimeHeader
        {
            #region [General Purpose Header]
            internal const string HeaderName = "X-Request-Time";
            #endregion
        }

        internal class SourceUrlHeader
        {
            #region [General Purpose Header]
            internal const string HeaderName = "X-Source-Url";

            #endregion
        }
    }
}
