using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Event
{
    // Event data of the contact and group events.

    /// <summary>
    /// Carries the group's name at raise time; the field-specific value goes into the one property
    /// that matches UpdateField.
    /// </summary>
    public class GroupEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        internal GroupEventHandlerArgs(Group group, string name, bool success)
            : base(success)
        {
            Group = group;
            Name = name;
        }

        public IGroup Group { get; private set; }
        public string Name { get; private set; }
        public GroupPropertyUpdatedField UpdateField { get; internal set; }
        public string AddedContact { get; internal set; }
        public string RemovedContact { get; internal set; }
        public long Order { get; internal set; }
        public string NewName { get; internal set; }
        public string Extension { get; internal set; }
        public string ExternalUri { get; internal set; }
    }

    public class ContactEnabledEventHandlerArgs : EventArgs
    {
        internal ContactEnabledEventHandlerArgs(Contact contact, bool isEnabled)
        {
            Contact = contact;
            IsEnabled = isEnabled;
        }

        public IContact Contact { get; private set; }
        public bool IsEnabled { get; private set; }
    }

    public class ContactModifiedEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        internal ContactModifiedEventHandlerArgs(ContactModifiedField updatedField, Group group, bool success)
            : base(success)
        {
            UpdatedField = updatedField;
            Group = group;
        }

        public ContactModifiedField UpdatedField { get; private set; }
        public IGroup Group { get; private set; }
    }

    public class ContactCopiedEventHandlerArgs : EventArgs
    {
        internal ContactCopiedEventHandlerArgs(List<IContact> contacts, IGroup oldGroup, IGroup newGroup, bool isNotification)
        {
            Contacts = contacts;
            OldGroup = oldGroup;
            NewGroup = newGroup;
            IsNotification = isNotification;
        }

        public List<IContact> Contacts { get; private set; }
        public IGroup OldGroup { get; private set; }
        public IGroup NewGroup { get; private set; }
        public bool IsNotification { get; private set; }
    }

    public class ContactMovedEventHandlerArgs : EventArgs
    {
        internal ContactMovedEventHandlerArgs(List<IContact> contacts, IGroup oldGroup, IGroup newGroup, bool isNotification)
        {
            Contacts = contacts;
            OldGroup = oldGroup;
            NewGroup = newGroup;
            IsNotification = isNotification;
        }

        public List<IContact> Contacts { get; private set; }
        public IGroup OldGroup { get; private set; }
        public IGroup NewGroup { get; private set; }
        public bool IsNotification { get; private set; }
    }

    /// <summary>
    /// AdminProfileID is 0 when no chatbot of the list is the top one.
    /// </summary>
    public class ContactGetChatbotListEventHandlerArgs : EventArgs
    {
        internal ContactGetChatbotListEventHandlerArgs(List<long> chatbotUserIds, long adminProfileId)
        {
            ChatbotUserIds = chatbotUserIds;
            AdminProfileID = adminProfileId;
        }

        public List<long> ChatbotUserIds { get; private set; }
        public long AdminProfileID { get; private set; }
    }

    // Nothing in the library reads the data of the following events, so they carry no members.

    public class ContactAddBlockedEventHandlerArgs : EventArgs
    {
    }

    public class MelrizoContactListEventHandlerArgs : EventArgs
    {
    }

    /// <summary>
    /// Type of SquareApiManager.BrityContactListDone, the contact list counterpart of
    /// MelrizoContactListEventHandler.
    /// </summary>
    public delegate void BrityContactListEventHandler(object sender, MelrizoContactListEventHandlerArgs e);
}
