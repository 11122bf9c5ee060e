/*
 * Declares a contact group: its members as strings and as IContact objects, its type, current and
 * previous name, and a settable order. It has methods to add or remove a contact and to rename,
 * plus a GroupPropertyUpdated event.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Event;

namespace evlaVo.Messenger.SquareApi.Model
{
    public interface IGroup
    {
        #region Events

        event GroupPropertyUpdatedEventHandler GroupPropertyUpdated;

        #endregion
        #region Properites
        
        List<string> Contacts { get; }
        List<IContact> IContacts { get; }
        string Type { get; }
        string OldName { get; }
        string Name { get; }
        long Order { get; set; }
        
        #endregion
        #region Methods
        void AddContactToGroup(IContact contact);
        void RemoveContactFromGroup(IContact contact);
        void RenameGroup(string newName);
        #endregion

    }
}
