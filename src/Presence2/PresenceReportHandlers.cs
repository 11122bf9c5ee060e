/*
 * Three request handlers, each wrapping one enum value in its own message type and tagging the
 * request kind, for reporting mobile install, TCP connection and presence state. None of them
 * overrides OnResult; what they add is error handling that turns a failed reply into AuthResult
 * and AuthResultMessage. Their HandleErrorBody methods run the same steps as
 * PresenceRefreshHandler's and differ only in the prefix of their warning log, so keeping them
 * consistent means editing all four together.
 */
using System;
using System.Linq;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using AuthResultCode = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode;

namespace Presence2
{
    /// <summary>
    /// Reports a mobile install value; AuthResult and AuthResultMessage stay SUCCESS and empty
    /// unless HandleErrorBody runs.
    /// </summary>
    class MobileInstallHandler : ApiRequestBase<MobilePresenceMessage, evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry>
    {
        private evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode authResult;
        private string authResultMessage;
        /// <summary>
        /// The payload is built once here and never replaced, so reporting a different value needs
        /// a new handler.
        /// </summary>
        internal MobileInstallHandler(evlaVo.Messenger.SquareApi.Enumeration.SquarePresenceMobile mobile)
        {
            this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.SUCCESS;
            this.AuthResultMessage = string.Empty;
            base.Mode = RequestKind.MobileInstall;
            base.Request = new MobilePresenceMessage(mobile);
        }
        /// <summary>
        /// Only the handler itself can change the result code, whereas AuthResultMessage also has a
        /// public setter.
        /// </summary>
        public evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode AuthResult
        {
            get
            {
                return this.authResult;
            }
            private set
            {
                this.authResult = value;
            }
        }
        public string AuthResultMessage
        {
            get
            {
                return this.authResultMessage;
            }
            set
            {
                this.authResultMessage = value;
            }
        }
        /// <summary>
        /// Same thirteen entries in the same order as the other handlers; the eleventh is the one
        /// HandleErrorBody compares for PRESENCE_NOT_REGISTERED_DEVICE, and reordering changes
        /// which entry a body containing several of them maps to.
        /// </summary>
        private static string[] KnownErrorMessages = new string[]
        {
            StringResources.ReadPrefixedString(0x6CF8),
            StringResources.ReadPrefixedString(0x6D0D),
            StringResources.ReadPrefixedString(0x6D22),
            StringResources.ReadPrefixedString(0x6D37),
            StringResources.ReadPrefixedString(0x6D4C),
            StringResources.ReadPrefixedString(0x6D61),
            StringResources.ReadPrefixedString(0x6D76),
            StringResources.ReadPrefixedString(0x6D8B),
            StringResources.ReadPrefixedString(0x6DA0),
            StringResources.ReadPrefixedString(0x6DB5),
            StringResources.ReadPrefixedString(0x6CE3),
            StringResources.ReadPrefixedString(0x6DCA),
            StringResources.ReadPrefixedString(0x6DDF)
        };
        protected override bool HandleErrorBody(string body, out bool handled)
        {
            // Defaults are written before delegating so they hold if the base handles the body;
            // null becomes an empty message so the Contains calls below never receive null.
            this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.UNKNOWN_ERROR;
            this.AuthResultMessage = (body ?? string.Empty);
            bool result = base.HandleErrorBody(body, out handled);
            if (handled)
            {
                return result;
            }
            // An unhandled body is claimed here and reported as a failure: handled is true, result
            // is false.
            result = false;
            handled = true;
            evlaVo.Messenger.Utility.Log.AppLog.Warn(StringResources.ReadPrefixedString(0x87D8) + body);
            string[] array = MobileInstallHandler.KnownErrorMessages;
            for (int i = 0; i < array.Length; i++)
            {
                string text = array[i];
                // The first case-insensitive substring hit replaces the raw body with the known
                // entry, e.g. a body containing both the third and the eleventh entries ends up as
                // the third, and the device check below then fails.
                if (this.AuthResultMessage
                    .Contains(text, System.StringComparison.InvariantCultureIgnoreCase)
                    )
                {
                    this.AuthResultMessage = text;
                    break;
                }
            }
            // An exact, case-insensitive match with the eleventh entry is the only route to
            // PRESENCE_NOT_REGISTERED_DEVICE; if no entry matched, the message stays the whole
            // body and AuthResult stays UNKNOWN_ERROR.
            if (this.AuthResultMessage
                .Equals(StringResources.ReadPrefixedString(0x6CE3), System.StringComparison.InvariantCultureIgnoreCase)
                )
            {
                this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.PRESENCE_NOT_REGISTERED_DEVICE;
            }
            return result;
        }
    }
    /// <summary>
    /// Reports a TCP connection value; AuthResult and AuthResultMessage stay SUCCESS and empty
    /// unless HandleErrorBody runs.
    /// </summary>
    class TcpConnectionHandler : ApiRequestBase<TcpPresenceMessage, evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry>
    {
        private evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode authResult;
        private string authResultMessage;
        /// <summary>
        /// As with the other handlers, the value is fixed into the payload at construction.
        /// </summary>
        internal TcpConnectionHandler(evlaVo.Messenger.SquareApi.Enumeration.SquarePresenceTcpConn tcpConn)
        {
            this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.SUCCESS;
            this.AuthResultMessage = string.Empty;
            base.Mode = RequestKind.TcpConnection;
            base.Request = new TcpPresenceMessage(tcpConn);
        }
        public evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode AuthResult
        {
            get
            {
                return this.authResult;
            }
            private set
            {
                this.authResult = value;
            }
        }
        public string AuthResultMessage
        {
            get
            {
                return this.authResultMessage;
            }
            set
            {
                this.authResultMessage = value;
            }
        }
        private static string[] KnownErrorMessages = new string[]
        {
            StringResources.ReadPrefixedString(0x6CF8),
            StringResources.ReadPrefixedString(0x6D0D),
            StringResources.ReadPrefixedString(0x6D22),
            StringResources.ReadPrefixedString(0x6D37),
            StringResources.ReadPrefixedString(0x6D4C),
            StringResources.ReadPrefixedString(0x6D61),
            StringResources.ReadPrefixedString(0x6D76),
            StringResources.ReadPrefixedString(0x6D8B),
            StringResources.ReadPrefixedString(0x6DA0),
            StringResources.ReadPrefixedString(0x6DB5),
            StringResources.ReadPrefixedString(0x6CE3),
            StringResources.ReadPrefixedString(0x6DCA),
            StringResources.ReadPrefixedString(0x6DDF)
        };
        /// <summary>
        /// Same steps as MobileInstallHandler.HandleErrorBody: defaults set before the base call,
        /// an unhandled body claimed as a failure, the message cut down to the first known entry
        /// found in it, and PRESENCE_NOT_REGISTERED_DEVICE only when that entry is the eleventh;
        /// only the warning prefix differs.
        /// </summary>
        protected override bool HandleErrorBody(string body, out bool handled)
        {
            this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.UNKNOWN_ERROR;
            this.AuthResultMessage = (body ?? string.Empty);
            bool result = base.HandleErrorBody(body, out handled);
            if (handled)
            {
                return result;
            }
            result = false;
            handled = true;
            evlaVo.Messenger.Utility.Log.AppLog.Warn(StringResources.ReadPrefixedString(0x8849) + body);
            string[] array = TcpConnectionHandler.KnownErrorMessages;
            for (int i = 0; i < array.Length; i++)
            {
                string text = array[i];
                // Array order decides priority: a body holding several known texts keeps the
                // earliest one in the array, not the earliest in the body.
                if (this.AuthResultMessage
                    .Contains(text, System.StringComparison.InvariantCultureIgnoreCase)
                    )
                {
                    this.AuthResultMessage = text;
                    break;
                }
            }
            if (this.AuthResultMessage
                .Equals(StringResources.ReadPrefixedString(0x6CE3), System.StringComparison.InvariantCultureIgnoreCase)
                )
            {
                this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.PRESENCE_NOT_REGISTERED_DEVICE;
            }
            return result;
        }
    }
    /// <summary>
    /// Reports a presence state value; besides building the payload it keeps the value in its own
    /// field.
    /// </summary>
    class PresenceStateHandler : ApiRequestBase<PresenceStateMessage, evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry>
    {
        private evlaVo.Messenger.SquareApi.Enumeration.SquarePresenceState state;
        private evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode authResult;
        private string authResultMessage;
        /// <summary>
        /// The state is both stored and wrapped into the request, so both reflect the same value
        /// for this handler's lifetime.
        /// </summary>
        internal PresenceStateHandler(evlaVo.Messenger.SquareApi.Enumeration.SquarePresenceState presenceState)
        {
            this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.SUCCESS;
            this.AuthResultMessage = string.Empty;
            base.Mode = RequestKind.PresenceState;
            this.state = presenceState;
            base.Request = new PresenceStateMessage(presenceState);
        }
        public evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode AuthResult
        {
            get
            {
                return this.authResult;
            }
            private set
            {
                this.authResult = value;
            }
        }
        public string AuthResultMessage
        {
            get
            {
                return this.authResultMessage;
            }
            set
            {
                this.authResultMessage = value;
            }
        }
        private static string[] KnownErrorMessages = new string[]
        {
            StringResources.ReadPrefixedString(0x6CF8),
            StringResources.ReadPrefixedString(0x6D0D),
            StringResources.ReadPrefixedString(0x6D22),
            StringResources.ReadPrefixedString(0x6D37),
            StringResources.ReadPrefixedString(0x6D4C),
            StringResources.ReadPrefixedString(0x6D61),
            StringResources.ReadPrefixedString(0x6D76),
            StringResources.ReadPrefixedString(0x6D8B),
            StringResources.ReadPrefixedString(0x6DA0),
            StringResources.ReadPrefixedString(0x6DB5),
            StringResources.ReadPrefixedString(0x6CE3),
            StringResources.ReadPrefixedString(0x6DCA),
            StringResources.ReadPrefixedString(0x6DDF)
        };
        /// <summary>
        /// Same error mapping as the other two handlers, with its own warning prefix; the message
        /// ends as either the whole body or exactly one known entry.
        /// </summary>
        protected override bool HandleErrorBody(string body, out bool handled)
        {
            this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.UNKNOWN_ERROR;
            this.AuthResultMessage = (body ?? string.Empty);
            bool result = base.HandleErrorBody(body, out handled);
            if (handled)
            {
                return result;
            }
            result = false;
            handled = true;
            evlaVo.Messenger.Utility.Log.AppLog.Warn(StringResources.ReadPrefixedString(0x88BA) + body);
            string[] array = PresenceStateHandler.KnownErrorMessages;
            for (int i = 0; i < array.Length; i++)
            {
                string text = array[i];
                if (this.AuthResultMessage
                    .Contains(text, System.StringComparison.InvariantCultureIgnoreCase)
                    )
                {
                    this.AuthResultMessage = text;
                    break;
                }
            }
            // Equals compares the mapped message, not the raw body, so surrounding text in the
            // body does not block the match once the scan has cut it down to the entry.
            if (this.AuthResultMessage
                .Equals(StringResources.ReadPrefixedString(0x6CE3), System.StringComparison.InvariantCultureIgnoreCase)
                )
            {
                this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.PRESENCE_NOT_REGISTERED_DEVICE;
            }
            return result;
        }
    }
}
