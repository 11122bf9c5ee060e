/*
 * Requests presence for a batch of contacts by user ID and applies each returned presence entry to
 * the matching contacts. The constructor collects the distinct user IDs into the request payload
 * and keeps the caller's contact list as the set still waiting for an answer. OnResult works
 * through that list, removing each contact it matches and logging any that the reply never
 * mentioned. HandleErrorBody turns a failed reply into AuthResult and a shortened
 * AuthResultMessage, and does its own handling only when the base class leaves the body unhandled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using AuthResultCode = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    class PresenceRefreshHandler : ApiRequestBase<IdListPayload, evlaVo.Messenger.SquareApi.HttpResponseEntry.PresenceGetByUserIdResponseEntry>
    {
        private evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode authResult;
        private string authResultMessage;
        private List<long> userIds = new List<long>();
        /// <summary>
        /// Holds the same list object the caller passed in, not a copy, so OnResult's removals
        /// shrink the caller's list too; afterwards it holds only contacts that got no entry.
        /// </summary>
        private List<evlaVo.Messenger.SquareApi.Entity.Contact> pendingContacts = new List<evlaVo.Messenger.SquareApi.Entity.Contact>();
        /// <summary>
        /// Gets one null slot per distinct user ID in the constructor; assigning through the
        /// indexer rather than Add keeps duplicate IDs from throwing.
        /// </summary>
        private Dictionary<long, evlaVo.Messenger.SquareApi.Model.IPresence> presences = new Dictionary<long, evlaVo.Messenger.SquareApi.Model.IPresence>();

        internal PresenceRefreshHandler(List<evlaVo.Messenger.SquareApi.Entity.Contact> contacts)
        {
            // Starts as SUCCESS with an empty message; within this class only HandleErrorBody
            // changes either.
            this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.SUCCESS;
            this.AuthResultMessage = string.Empty;
            base.Mode = RequestKind.PresenceGetByUserId;
            this.pendingContacts = contacts;
            foreach (var current in contacts)
            {
                this.presences[current._userID] = null;
                this.userIds.Add(current._userID);
            }
            // Removes repeated IDs so each is requested once, e.g. contacts with IDs 5, 5 and 7
            // give the payload [5, 7], while both ID-5 contacts stay pending.
            this.userIds = (this.userIds).Distinct().ToList();
            base.Request = new IdListPayload(this.userIds);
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

        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.PresenceGetByUserIdResponseEntry response)
        {
            // A null reply, a null list or an empty list counts as success and leaves every
            // contact pending and unlogged.
            if (response == null || response.pList == null || response.pList.Count<evlaVo.Messenger.SquareApi.HttpResponseEntry.PresenceResponseEntry>() == 0)
            {
                return true;
            }
            evlaVo.Messenger.Utility.Log.AppLog.Info(StringResources.ReadPrefixedString(0x84E3), new object[] { pendingContacts.Count, userIds.Count, response.pList.Count<evlaVo.Messenger.SquareApi.HttpResponseEntry.PresenceResponseEntry>() });
            StringBuilder stringBuilder = new StringBuilder();
            foreach (evlaVo.Messenger.SquareApi.HttpResponseEntry.PresenceResponseEntry item in response.pList)
            {
                stringBuilder
                    .AppendFormat(StringResources.ReadPrefixedString(0x85B9), new object[] { item.userID, item.TcpConn, item.MobileInstall, item.Presence })
                    .AppendLine();
            }
            evlaVo.Messenger.Utility.Log.AppLog.Debug(stringBuilder.ToString());

            foreach (evlaVo.Messenger.SquareApi.HttpResponseEntry.PresenceResponseEntry entry in response.pList)
            {
                // FindAll copies the matches into a new list, so removing from pendingContacts in
                // the inner loop does not disturb this iteration; every contact sharing the
                // entry's ID gets the update.
                List<Contact> list = this.pendingContacts.FindAll((contact) => contact._userID == entry.userID);
                foreach (Contact current in list)
                {
                    var current_Presence = current.SquarePresence as PollingPresence;
                    // Contacts whose presence is not a PollingPresence are logged and skipped, but
                    // they still leave the pending list below.
                    if (current_Presence == null)
                    {
                        evlaVo.Messenger.Utility.Log.AppLog.Info(StringResources.ReadPrefixedString(0x8632), new object[] { current._userID, current.Type });
                    }
                    else
                    {
                        // When the server reports the own contact as not connected while the
                        // network is up, the status is pushed as Connected and the entry itself is
                        // overwritten, so this and any later contact with the same ID get
                        // Connected.
                        if (current.Type == evlaVo.Messenger.SquareApi.Enumeration.ContactType.Self && entry.TcpConn == evlaVo.Messenger.SquareApi.Enumeration.SquarePresenceTcpConn.NotConnected && !ServerConnection.NetworkDown)
                        {
                            var modifyTcpConnectionStatus =  evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.ModifyTcpConnectionStatus(evlaVo.Messenger.SquareApi.Enumeration.SquarePresenceTcpConn.Connected);
                            entry.TcpConn = evlaVo.Messenger.SquareApi.Enumeration.SquarePresenceTcpConn.Connected;
                        }
                        current_Presence.SetPresenceState(entry.TcpConn, entry.MobileInstall, entry.Presence, entry.RemoteState);
                    }
                    this.pendingContacts.Remove(current);
                }
            }
            // Anything left here had no matching entry in the reply; the builder is cleared and
            // reused to list their IDs in one log line.
            if (this.pendingContacts.Count > 0)
            {
                stringBuilder
                    .Length = 0;
                stringBuilder
                    .Append(StringResources.ReadPrefixedString(0x86EA));
                foreach (Contact current2 in this.pendingContacts)
                {
                    stringBuilder
                        .AppendFormat(StringResources.ReadPrefixedString(0x877E), current2._userID);
                }
                evlaVo.Messenger.Utility.Log.AppLog.Info(stringBuilder.ToString());
            }
            return true;
        }

        /// <summary>
        /// Searched in array order by HandleErrorBody; the first entry found inside the error body
        /// wins, so the order decides which text an error maps to.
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
            // Result and message are set before the base call so they are already in place on
            // whichever path returns; a null body becomes an empty message.
            this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.UNKNOWN_ERROR;
            this.AuthResultMessage = (body ?? string.Empty);
            bool result = base.HandleErrorBody(body, out handled);
            if (handled)
            {
                return result;
            }
            result = false;
            handled = true;
            evlaVo.Messenger.Utility.Log.AppLog.Warn(StringResources.ReadPrefixedString(0x8787) + body);
            string[] array = PresenceRefreshHandler.KnownErrorMessages;
            for (int i = 0; i < array.Length; i++)
            {
                string text = array[i];
                // Case-insensitive substring test; on the first hit the full body is replaced by
                // the known text, e.g. a body that embeds the eleventh entry becomes just that
                // entry unless an earlier entry also appears in it.
                if (this.AuthResultMessage
                    .Contains(text, System.StringComparison.InvariantCultureIgnoreCase)
                    )
                {
                    this.AuthResultMessage = text;
                    break;
                }
            }
            // Only an exact match to the eleventh entry, whether from the scan above or a body
            // that is exactly that text, maps to PRESENCE_NOT_REGISTERED_DEVICE; every other
            // failure stays UNKNOWN_ERROR.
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
