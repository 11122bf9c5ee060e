/*
 * Holds the event plumbing for a lazily created singleton manager that covers slack service
 * policy, important message, contact and refresh notifications. Each event is backed by a delegate
 * field declared elsewhere in the class, and subscriptions go through CombineHandler and
 * RemoveHandler, which swap the field lock-free. Each internal Raise method builds an event-args
 * object and passes the field, a sender and false to DelegateExpansion.CrossInvoke. The copy and
 * move helpers first resolve ids to contacts and groups through InfoStore.GroupAndContactStore,
 * then hand off to the matching Raise method.
 */
namespace evlaVo.Messenger.SquareApi
{

#region 引

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;

#endregion

public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
{

    #region 事件處理

    /// <summary>
    /// Adds value to the delegate in handler with a compare-and-swap retry loop, so two threads
    /// subscribing at once do not overwrite each other. For example, with handler holding A, thread
    /// 1 adds B while thread 2 adds C. If thread 2's exchange lands first, the field becomes A+C.
    /// Thread 1's exchange then returns A+C, which is not its snapshot A, so it retries and stores
    /// A+C+B.
    /// </summary>
    private static void CombineHandler<T>(ref T handler, T value) where T : class
    {
        T current = handler;
        T previous;
        do
        {
            previous = current;
            // T is constrained only to class, so the cast goes through object to reach Delegate. A
            // T that is not a delegate type fails here at run time with InvalidCastException. If
            // previous is null, Combine returns value itself.
            T combined = (T)(object)Delegate.Combine((Delegate)(object)previous, (Delegate)(object)value);
            // The field is written only if it still holds the snapshot taken as previous. The
            // returned value becomes the next snapshot, and the reference comparison in the loop
            // condition decides whether to retry.
            current = Interlocked.CompareExchange(ref handler, combined, previous);
        } while (current != previous);
    }

    /// <summary>
    /// Mirrors CombineHandler for unsubscribing, retrying until no other thread has changed the
    /// field between its read and its exchange. If value is not in the invocation list, Remove
    /// returns previous unchanged, so the exchange rewrites the same reference and the loop ends
    /// after one pass.
    /// </summary>
    private static void RemoveHandler<T>(ref T handler, T value) where T : class
    {
        T current = handler;
        T previous;
        do
        {
            previous = current;
            T removed = (T)(object)Delegate.Remove((Delegate)(object)previous, (Delegate)(object)value);
            current = Interlocked.CompareExchange(ref handler, removed, previous);
        } while (current != previous);
    }

    #endregion

    #region 螂唯嫌螂輔,隶 -- 辣釉朱

    /// <summary>  
    /// 取得 Slack 服務政策完成時觸發
    /// </summary>  
    private event Event.GetSlackServicePolicyDoneEventHandler SlackServicePolicyDone
    {
        add { CombineHandler(ref slackServicePolicyDoneHandler, value); }
        remove { RemoveHandler(ref slackServicePolicyDoneHandler, value); }
    }
    internal void RaiseSlackServicePolicyDone(string tenantId, HttpResponseEntry.SiGetSlackServicePolicyResponseEntry responsePolicyEntry)
    {
        // The tenant id is passed straight through, and only AgreementStatus, PolicyTitle and
        // PolicyText are copied from the response entry into the args.
        object result = DelegateExpansion.CrossInvoke(slackServicePolicyDoneHandler, this, new Event.GetSlackServicePolicyEventArgs(tenantId,
                                        responsePolicyEntry.AgreementStatus, responsePolicyEntry.PolicyTitle, responsePolicyEntry.PolicyText), false);
    }
    #endregion

    #region 螂唯嫌螂輔,蠎瑚ｨ 

    /// <summary>  
    /// 收到重要訊息時觸發
    /// </summary>  
    private event Event.ImportantMessagePushEventHandler ImportantMessagePush2
    {
        add { CombineHandler(ref importantMessagePushHandler, value); }
        remove { RemoveHandler(ref importantMessagePushHandler, value); }
    }
    internal void RaiseImportantMessagePush(TcpMessage.Gpb.ImportantMessageRequestType requestType, long tenantId, long chatroomId, string msg, long time, long creatorSystem)
    {
        // Forwards creatorSystem as given, while the notification path below always fills that
        // slot with 0L.
        DelegateExpansion.CrossInvoke(importantMessagePushHandler, this, new Event.ImportantMessageEventHandlerArgs(requestType, tenantId, chatroomId, msg, time, creatorSystem), false);
    }

    #endregion
    #region 螂唯嫌螂輔,蠎瑚ｨ -- 83

    /// <summary>  
    /// 收到重要訊息推播時觸發
    /// </summary>  
    private event Event.ImportantMessageNotiEventHandler ImportantMessageNoti2
    {
        add { CombineHandler(ref importantMessageNotiHandler, value); }
        remove { RemoveHandler(ref importantMessageNotiHandler, value); }
    }
    internal void RaiseImportantMessageNoti(TcpMessage.Gpb.ImportantMessageRequestType requestType, long tenantId, long chatroomId, string msg, long time)
    {
        // Shares the ImportantMessageEventHandlerArgs type with the push event, passing 0L for the
        // final creator value because this method takes none.
        object result = DelegateExpansion.CrossInvoke(importantMessageNotiHandler, this, new Event.ImportantMessageEventHandlerArgs(requestType, tenantId, chatroomId, msg, time, 0L), false);
    }

    #endregion

    #region 螂唯嫌螂輔,蠎瑚ｨ --

    /// <summary>  
    /// 收到刪除重要訊息時觸發
    /// </summary>  
    private event Event.DeleteImportantMessageByChatroomIdEventHandler DeleteImportantMessageByChatroomId2
    {
        add { CombineHandler(ref deleteImportantMessageByChatroomIdHandler, value); }
        remove { RemoveHandler(ref deleteImportantMessageByChatroomIdHandler, value); }
    }
    internal void RaiseDeleteImportantMessageByChatroomId(long tenantId)
    {
        object result = DelegateExpansion.CrossInvoke(deleteImportantMessageByChatroomIdHandler, this, new Event.DeleteImportantMessageByChatroomIdEventHandlerArgs(tenantId), false);
    }
    #endregion
    #region 螂唯嫌螂輔,蠎瑚ｨ --

    /// <summary>  
    /// 收到重要訊息傳送/收到失敗時觸發
    /// </summary>  
    private event Event.ImportantMsgRequestErrorEventHandler ImportantMsgRequestError2
    {
        add { CombineHandler(ref importantMsgRequestErrorHandler, value); }
        remove { RemoveHandler(ref importantMsgRequestErrorHandler, value); }
    }
    internal void RaiseImportantMsgRequestError(TcpResultCode tcpResult, System.Windows.Forms.Form form)
    {
        // The form is carried inside the args next to the TCP result code, so subscribers receive
        // both together.
        object result = DelegateExpansion.CrossInvoke(importantMsgRequestErrorHandler, this, new Event.ImportantMsgRequestErrorEventHandlerArgs(tcpResult, form), false);
    }

    #endregion

    #region 螂唯嫌螂輔,蠎瑚ｨ -- 蝪

    /// <summary>  
    /// 收到發起新增聯絡人時觸發
    /// </summary>  
    private static event Event.AddContactInitiatedEventHandler AddContactInitiated2
    {
        add { CombineHandler(ref addContactInitiatedHandler, value); }
        remove { RemoveHandler(ref addContactInitiatedHandler, value); }
    }
    /// <summary>
    /// Static, so there is no instance to use as sender and a fresh object is passed instead.
    /// </summary>
    internal static void RaiseAddContactInitiated(string webTenantId, long applicationId, bool isAutoAccpet)
    {
        object result = DelegateExpansion.CrossInvoke(addContactInitiatedHandler, new object(), new Event.AddContactEventHandlerArgs(webTenantId, applicationId, isAutoAccpet), false);
    }
    #endregion

    #region 螂唯嫌螂輔,蠎瑚ｨ --

    /// <summary>
    /// 收到新增聯絡人時觸發
    /// </summary>
    private event Event.ContactAddedEventHandler ContactAdded2
    {
        add { CombineHandler(ref contactAddedHandler, value); }
        remove { RemoveHandler(ref contactAddedHandler, value); }
    }
    internal void RaiseContactAdded(Entity.Contact Contact, string applicationUri, bool isAutoAccept, bool waitingMore)
    {
        // The log line stays valid for a null Contact or a null or empty applicationUri, writing
        // an empty string in place of each.
        AppLog.Debug("ContactAdded Event isAutoAccpet:{0} applicationUri:{1} {2}", new object[] { (isAutoAccept ? "true" : "false"), (string.IsNullOrEmpty(applicationUri) ? string.Empty : applicationUri), (Contact == null ? string.Empty : Contact._userID.ToString()) });
        // Sender is a new object rather than this, as in the copy, move and remove events.
        object result = DelegateExpansion.CrossInvoke(contactAddedHandler, new object(), new Event.ContactEventHandlerArgs(Contact, applicationUri, isAutoAccept, waitingMore), false);
    }
    #endregion

    #region 螂唯嫌螂輔,蠎瑚ｨ --

    /// <summary>
    /// 收到新增聯絡人被封鎖時觸發
    /// </summary>
    private event Event.ContactAddBlockedEventHandler ContactAddBlocked2
    {
        add { CombineHandler(ref contactAddBlockedHandler, value); }
        remove { RemoveHandler(ref contactAddBlockedHandler, value); }
    }
    internal void HandleContactsLoaded(bool isBlocked, List<Entity.Contact> ListContact)
    {
        // The args are constructed with no arguments, so subscribers learn only that the event
        // occurred.
        DelegateExpansion.CrossInvoke(contactAddBlockedHandler, this, new Event.ContactAddBlockedEventHandlerArgs(), false);
    }
    #endregion

    #region 螂唯嫌螂輔,蠎瑚ｨ --

    /// <summary>
    /// 收到聯絡人被複製時觸發
    /// </summary>
    private event Event.ContactCopiedEventHandler ContactCopied2
    {
        add { CombineHandler(ref contactCopiedHandler, value); }
        remove { RemoveHandler(ref contactCopiedHandler, value); }
    }
    internal void CopyContactsByIds(IEnumerable<long> contactIds, long oldGroupId, long newGroupId, bool isNotification)
    {
        // This query is deferred, so GetContact runs once per id only when RaiseContactCopied
        // calls ToList. An empty id sequence yields an empty list.
        var contacts = from o in contactIds select InfoStore.GroupAndContactStore.GetContact(o);

        var OldGroup = InfoStore.GroupAndContactStore.GetGroup(oldGroupId);
        var NewGroup = InfoStore.GroupAndContactStore.GetGroup(newGroupId);

        // The groups are looked up before the contacts, because the contact query has not executed
        // yet at this point.
        RaiseContactCopied(contacts, OldGroup, NewGroup, isNotification);
    }
    internal void RaiseContactCopied(IEnumerable<Model.IContact> contacts, Model.IGroup oldGroup, Model.IGroup newGroup, bool isNotification)
    {
        // ToList materialises the sequence before the args are built, so every handler sees the
        // same fixed list rather than re-running the lookup.
        object resuit = DelegateExpansion.CrossInvoke(contactCopiedHandler, new object(), new Event.ContactCopiedEventHandlerArgs(contacts.ToList(), oldGroup, newGroup, isNotification), false);
    }
    #endregion

    #region 螂唯嫌螂輔,蠎瑚ｨ --

    /// <summary>
    /// 收到 Contact Moved 訊息時觸發
    /// </summary>
    private event Event.ContactMovedEventHandler ContactMoved2
    {
        add { CombineHandler(ref contactMovedHandler, value); }
        remove { RemoveHandler(ref contactMovedHandler, value); }
    }
    internal void MoveContactsByIds(IEnumerable<long> contactIds, long oldGroupId, long newGroupId, bool isNotification)
    {
        // Same deferred lookup as in CopyContactsByIds; it executes inside RaiseContactMoved.
        var contacts = from o in contactIds select InfoStore.GroupAndContactStore.GetContact(o);

        var OldGroup = InfoStore.GroupAndContactStore.GetGroup(oldGroupId);
        var NewGroup = InfoStore.GroupAndContactStore.GetGroup(newGroupId);

        RaiseContactMoved(contacts, OldGroup, NewGroup, isNotification);
    }
    internal void RaiseContactMoved(IEnumerable<Model.IContact> contacts, Model.IGroup oldGroup, Model.IGroup newGroup, bool isNotification)
    {
        // Materialised with ToList before the handlers run, as in the copy event.
        object result = DelegateExpansion.CrossInvoke(contactMovedHandler, new object(), new Event.ContactMovedEventHandlerArgs(contacts.ToList(), oldGroup, newGroup, isNotification), false);
    }
    #endregion
    #region 螂唯嫌螂輔,蠎瑚ｨ -- 宀

    /// <summary>
    /// 收到刪除聯絡人時觸發
    /// </summary>
    private event Event.ContactRemovedEventHandler ContactRemoved2
    {
        add { CombineHandler(ref contactRemovedHandler, value); }
        remove { RemoveHandler(ref contactRemovedHandler, value); }
    }
    internal void RaiseContactRemoved(Entity.Contact Contact, bool isNotification)
    {
        // Reads Contact.Uri directly, so Contact must not be null here. It reuses the args type
        // from ContactAdded, placing isNotification in the third slot and false in the fourth.
        object result = DelegateExpansion.CrossInvoke(contactRemovedHandler, new object(), new Event.ContactEventHandlerArgs(Contact, Contact.Uri, isNotification, false), false);
    }
    #endregion

    #region 螂唯嫌螂輔,蠎瑚ｨ --

    /// <summary>  
    /// 重新整理時觸發
    /// </summary>  
    private static event EventHandler Refreshed
    {
        add { CombineHandler(ref refreshedHandler, value); }
        remove { RemoveHandler(ref refreshedHandler, value); }
    }
    /// <summary>
    /// Static like the event it raises, so it passes a new object as sender and EventArgs.Empty as
    /// the args, since there is no data to carry.
    /// </summary>
    internal static void RaiseRefreshed2()
    {
        DelegateExpansion.CrossInvoke(refreshedHandler, new object(), EventArgs.Empty, false);
    }

    #endregion
}

}
