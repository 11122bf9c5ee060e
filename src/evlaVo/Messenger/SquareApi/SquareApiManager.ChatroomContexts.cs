/*
 * Declares the manager's event delegate types, along with small context classes that carry
 * arguments for one manager operation in public fields. A caller sets those fields and then calls
 * the context's single parameterless method, which passes the values on to the SquareApiManager
 * instance in Manager. When the manager call returns false, the group and contact contexts raise a
 * property or removal update with a false flag, so listeners learn that the change did not happen.
 * The filter classes hold one target value and match SettingValueEntry items against it, for use
 * as predicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;

namespace evlaVo.Messenger.SquareApi
{
    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        #region Event 선언

        public delegate void ChannelAuthDoneEventHandler(
            Object sender, ChannelAuthEventArgs e);

        public delegate void ClientEchoRepliedEventHandler(
            object sender, EventArgs e);

        public delegate void ForwardOnlineMessageReceivedEventHandler(
            object sender, ForwardOnlineMesssageReceivedEventArgs e);

        public delegate void ForwardUnreadMessageReceived(
            object sender, ForwardUnreadMessageEventArgs e);

        public delegate void RecallMessageEventHandler(
            Object sender, RecallMessageEventArgs e);

        public delegate void ReconnectDoneEventHandler(
            Object sender, ReconnectDoneEventArgs e);

        public delegate void TcpChannelIdleEventHandler(
            Object sender, EventArgs e);

        /// <summary>
        /// Typing Emoticon Update Event Delegate
        /// </summary>
        public delegate void TypingUpdatedEventHandler(
            Object sender, TypingUpdatedEventArgs e);

        #endregion Event 선언

        private sealed partial class ContactFilterContext
        {
            /// <summary>
            /// Gathers the non-null entries of Contacts7, then either reports them as not removed,
            /// when the group key is unknown, or sends the valid user ids to the favorite or group
            /// deletion call.
            /// </summary>
            public void RemoveContactsFromGroup()
            {
                Group group = InfoStore.GroupAndContactStore.GetGroup(GroupKey);
                List<Contact> contacts = new List<Contact>();

                // Null entries are dropped here, so the later loops and filters need no null
                // checks.
                foreach (IContact contact in Contacts7)
                {
                    if (null != contact)
                    {
                        contacts.Add(contact as Contact);
                    }
                }

                // Unknown group key: nothing is sent, the key is logged, and each contact gets a
                // RemovedFromGroup update with a null group and false.
                if (null == group)
                {
                    AppLog.Info(
                        Presence2.StringResources.ReadPrefixedString(188179),
                        GroupKey);

                    foreach (Contact contact in contacts)
                    {
                        contact.FireContactPropertyUpdated(
                            ContactModifiedField.RemovedFromGroup, null, false);
                    }

                    return;
                }

                // The fallback is used only when no predicate has been assigned, so a
                // caller-supplied filter takes precedence; once set, the fallback stays assigned
                // for later calls.
                if (null == IsValidContact)
                {
                    IsValidContact = IsValidContact2;
                }

                // Where is lazy, so the filter runs only when ToList builds userIds below.
                // Example: contacts with user ids 5, 0 and -100 give userIds [5].
                IEnumerable<Contact> validContacts = contacts.Where(IsValidContact);

                if (null == ContactIdSelector)
                {
                    ContactIdSelector = SelectUserId;
                }

                List<long> userIds = validContacts.Select(ContactIdSelector).ToList();

                bool result;

                // A group id of -1 selects DeleteFromFavorite; any other id is passed to
                // DeleteContactFromGroup as the target group.
                if (-1L == group._groupID)
                {
                    result = Manager.DeleteFromFavorite(userIds);
                }
                else
                {
                    result = Manager.DeleteContactFromGroup(userIds, group._groupID);
                }

                // On failure the update goes to every collected contact, including any the filter
                // left out of userIds; on success nothing is raised here.
                if (!result)
                {
                    foreach (Contact contact in contacts)
                    {
                        contact.FireContactPropertyUpdated(
                            ContactModifiedField.RemovedFromGroup, group, false);
                    }
                }
            }

            private static bool IsValidContact2(Contact contact)
            {
                // Only ids 0 and -100 are rejected; every other value passes, including other
                // negative ones.
                return 0L != contact._userID && -100L != contact._userID;
            }

            private static long SelectUserId(Contact contact)
            {
                return contact._userID;
            }
        }

        private sealed class DeleteGroupContext
        {
            public SquareApiManager Manager;
            public IGroup Group;

            /// <summary>
            /// Sends a one-element list holding the group's id; if DeleteGroup returns false, it
            /// raises GroupRemoved with the group's current name and false.
            /// </summary>
            public void DeleteGroup()
            {
                Group group = Group as Group;

                List<long> groupIds = new List<long>();
                groupIds.Add(group._groupID);

                bool result = Manager.DeleteGroup(groupIds);

                if (!result)
                {
                    SquareApiManager.RaiseGroupRemoved(
                        Group as Group, Group.Name, false);
                }
            }
        }

        private sealed class RenameGroupContext
        {
            public SquareApiManager Manager;
            public IGroup Group;
            public string NewName;

            /// <summary>
            /// If ModifyGroupName returns false, it raises NameChanged carrying the requested
            /// NewName with false, so listeners can treat the rename as not applied.
            /// </summary>
            public void RenameGroup2()
            {
                Group group = Group as Group;

                bool result = Manager.ModifyGroupName(group._groupID, NewName);

                if (!result)
                {
                    SquareApiManager.RaiseGroupPropertyUpdated(
                        Group as Group,
                        GroupPropertyUpdatedField.NameChanged, NewName, false);
                }
            }
        }

        private sealed class OpenChatContext
        {
            public SquareApiManager Manager;
            public string[] UserIds;
            public int ChatType;
            public bool IsPrivate;
            public string Title;
            public string Description;

            /// <summary>
            /// Forwards every field unchanged to CreateOpenChat; the call's outcome is not handled
            /// here.
            /// </summary>
            public void Invoke()
            {
                Manager.CreateOpenChat(
                    UserIds, ChatType, IsPrivate, Title, Description);
            }
        }

        private sealed class BroadcastChatroomContext
        {
            public SquareApiManager Manager;
            public IEnumerable<IContact> Contacts4;
            public bool IsPrivate;
            public string Title;
            public string Description;
            /// <summary>
            /// Static, so the selector is shared by all instances and is assigned on the first
            /// CreateBroadcastChatroom call.
            /// </summary>
            private static Func<IContact, string> ContactUriSelector;

            public void CreateBroadcastChatroom()
            {
                if (null == ContactUriSelector)
                {
                    ContactUriSelector = GetContactUri;
                }

                // Select is lazy: contact URIs are read only when uriList is enumerated, and again
                // on each enumeration.
                IEnumerable<string> uriList = Contacts4.Select(ContactUriSelector);

                // The last argument is passed as an empty string.
                Manager.CreateChatroomForBroadcast(
                    uriList, IsPrivate, Title, Description, "");
            }

            private static string GetContactUri(IContact contact)
            {
                return contact.Uri;
            }
        }

        private sealed class GroupChatroomContext
        {
            public SquareApiManager Manager;
            public string Name;
            public string[] Members;
            public bool IsPrivate;
            public string Topic;
            public string Description;
            public long GroupId;

            public void CreateGroupChatroom()
            {
                // String.Empty fills the argument between Description and GroupId.
                Manager.CreateChatroomForGroup(
                    Members, Name, IsPrivate, Topic, Description,
                    String.Empty, GroupId);
            }
        }

        private sealed class ChatroomIdsContext
        {
            public SquareApiManager Manager;
            public string Name;
            public string[] Members;
            public long GroupId;
            public string Tag;
            public IEnumerable<long> ChatroomIds;

            public void Invoke()
            {
                Manager.InviteUsersToChatroom(
                    Members, Name, GroupId, Tag, ChatroomIds);
            }
        }

        private sealed class ContactAuthContext
        {
            public SquareApiManager Manager;
            public string ContactKey;
            public bool IsPrivate;

            /// <summary>
            /// Chooses how to open a chat from the contact's data: a user id of 0 raises
            /// StartImSessionInitiated with false and stops. Bots get a single chatroom with their
            /// own user id. Contacts whose UserTypeCode equals the resource string get a PA
            /// chatroom. All others get a single chatroom with user id 0.
            /// </summary>
            public void AuthorizeContact()
            {
                IContact contact = Manager.GetContact(ContactKey);

                if (0L == contact.UserID)
                {
                    Manager.RaiseStartImSessionInitiated(ContactKey, false);
                    return;
                }

                // The bot check comes before the type-code check, so a bot never reaches
                // CreatePaChatroom.
                if (contact.IsBot)
                {
                    Manager.CreateSingleChatroom(
                        ContactKey, IsPrivate, contact.UserID);
                    return;
                }

                if (contact.UserTypeCode
                    == Presence2.StringResources.ReadPrefixedString(17937))
                {
                    Manager.CreatePaChatroom(ContactKey, contact.UserID);
                    return;
                }

                Manager.CreateSingleChatroom(ContactKey, IsPrivate, 0L);
            }
        }

        private sealed class ContactRouteContext
        {
            public SquareApiManager Manager;
            public string ContactKey;

            /// <summary>
            /// Follows the same order as AuthorizeContact but has no type-code branch: only a bot
            /// passes its user id to CreateBroadcastSingleChatroom, and every other contact passes
            /// 0.
            /// </summary>
            public void RouteContact()
            {
                IContact contact = Manager.GetContact(ContactKey);

                if (0L == contact.UserID)
                {
                    Manager.RaiseStartImSessionInitiated(ContactKey, false);
                    return;
                }

                if (contact.IsBot)
                {
                    Manager.CreateBroadcastSingleChatroom(
                        ContactKey, contact.UserID);
                    return;
                }

                Manager.CreateBroadcastSingleChatroom(ContactKey, 0L);
            }
        }

        private sealed class ChannelStateContext
        {
            public SquareApiManager Manager;
            public bool IsEnabled;

            public void ApplyState()
            {
                // Forwards IsEnabled directly to CreateMonologueChatroom.
                Manager.CreateMonologueChatroom(IsEnabled);
            }
        }

        private sealed class ValueMatchFilter
        {
            public long TargetId;

            public bool MatchesValue(SettingValueEntry entry)
            {
                // The comparison is on strings: TargetId 42 matches a Value of "42" but not "042"
                // or " 42".
                return entry.Value == TargetId.ToString();
            }
        }

        private sealed class SeqIdFilter
        {
            public long SeqId;

            public bool MatchesSeqId(SettingValueEntry entry)
            {
                // Compares the sequence ids as numbers, with no string conversion.
                return entry.SeqId == SeqId;
            }
        }

        private sealed class StringValueFilter
        {
            public long TargetId;

            public bool MatchesStringValue(SettingValueEntry entry)
            {
                // Same test as ValueMatchFilter.MatchesValue: exact string equality with the
                // decimal form of TargetId.
                return entry.Value == TargetId.ToString();
            }
        }
    }
}
