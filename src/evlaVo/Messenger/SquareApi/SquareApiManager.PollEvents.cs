/*!
* \file   SquareApiManager.PollEvents.cs
* \brief  SquareApiManager를 구현한 클래스 내용
*/
using System;
using System.Runtime.CompilerServices;
using System.Threading;

using evlaVo.Messenger.Utility.Helper.Pattern;

using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Event;

namespace evlaVo.Messenger.SquareApi
{
    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        ///<summary>설문 완료시 발생하는 이벤트. 이벤트 핸들러:CreatePollDoneEventHandler</summary>
        private event CreatePollDoneEventHandler CreatePollDone2
        {
            // The add accessor changes the shared delegate field without a lock. It reads a
            // snapshot, builds a new combined delegate from it, and stores that delegate only if
            // the field still holds the snapshot. Example: the field is null and two threads add A
            // and B; both read null, B is stored first, A's exchange returns B, and the loop
            // rereads B and stores B+A, so neither subscription is lost.
            add
            {
                CreatePollDoneEventHandler current;
                // Delegate.Combine leaves current unchanged and returns a new delegate; when
                // current is null it returns value itself. CompareExchange returns what the field
                // held before the call, so any result other than current means another thread
                // changed it and this pass must retry.
                do { current = createPollDoneHandler; }
                while (Interlocked.CompareExchange(ref createPollDoneHandler, (CreatePollDoneEventHandler)Delegate.Combine(current, value), current) != current);
            }
            // Removal uses the same compare-and-swap retry, so it cannot overwrite a handler that
            // another thread added between the read and the write.
            remove
            {
                CreatePollDoneEventHandler current;
                // Delegate.Remove drops the last occurrence of value's invocation list, so a
                // handler added twice needs two removals. Removing the only handler yields null.
                // Removing a handler that is not subscribed yields current itself, so the exchange
                // succeeds and the field keeps its value.
                do { current = createPollDoneHandler; }
                while (Interlocked.CompareExchange(ref createPollDoneHandler, (CreatePollDoneEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// Sender is always this manager instance; the four identifiers go into the event arguments
		/// unchanged and in the same order.
		/// </summary>
		internal void RaiseCreatePollDone(string resultCode, string pollId, string requestorId, string messageId)
		{
            // The field is read once as an argument here, and delegates are immutable, so
            // CrossInvoke gets a fixed snapshot. A handler added or removed while this call runs
            // takes effect only from the next raise.
            DelegateExpansion.CrossInvoke(createPollDoneHandler, this, new CreatePollDoneEventHandlerArgs(resultCode, pollId, requestorId, messageId), false);
		}

        ///<summary>설문 최대 갯수 초과시 발생하는 이벤트. 이벤트 핸들러:CreatePollMaximumCountFailEventHandlerArgs</summary>
        private event CreatePollMaximumCountFail CreatePollMaximumCountFail2
        {
            // This is the same lock-free subscription loop used for poll creation, applied to the
            // maximum-count failure field; only the field and the delegate type differ.
            add
            {
                CreatePollMaximumCountFail current;
                // Under contention the loop can run several times, and each pass rebuilds the
                // combined delegate from the latest field value, never from an older one.
                do { current = createPollMaximumCountFailHandler; }
                while (Interlocked.CompareExchange(ref createPollMaximumCountFailHandler, (CreatePollMaximumCountFail)Delegate.Combine(current, value), current) != current);
            }
            remove
            {
                CreatePollMaximumCountFail current;
                // With the field holding A+B, removing A stores B; removing an unknown C stores
                // A+B again, leaving subscribers as they were.
                do { current = createPollMaximumCountFailHandler; }
                while (Interlocked.CompareExchange(ref createPollMaximumCountFailHandler, (CreatePollMaximumCountFail)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// Handlers of this failure receive only the message id; no result code or poll id is
		/// passed.
		/// </summary>
		internal void RaiseCreatePollMaximumCountFail(string messageId)
		{
            DelegateExpansion.CrossInvoke(createPollMaximumCountFailHandler, this, new CreatePollMaximumCountFailEventHandlerArgs(messageId), false);
		}

        ///<summary>설문 종료 발생하는 이벤트. 이벤트 핸들러:EndPollDoneEventHandlerArgs</summary>
        private event EndPollDoneEventHandler EndPollDone2
        {
            // Subscribing the same handler twice adds it twice to the invocation list, so it is
            // called twice per raise.
            add
            {
                EndPollDoneEventHandler current;
                do { current = endPollDoneHandler; }
                while (Interlocked.CompareExchange(ref endPollDoneHandler, (EndPollDoneEventHandler)Delegate.Combine(current, value), current) != current);
            }
            remove
            {
                EndPollDoneEventHandler current;
                do { current = endPollDoneHandler; }
                while (Interlocked.CompareExchange(ref endPollDoneHandler, (EndPollDoneEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// The poll-end event carries only the result code and the poll id.
		/// </summary>
		internal void RaiseEndPollDone(string resultCode, string pollId)
		{
            DelegateExpansion.CrossInvoke(endPollDoneHandler, this, new EndPollDoneEventHandlerArgs(resultCode, pollId), false);
		}

        ///<summary>설문 삭제시 발생하는 이벤트. 이벤트 핸들러:DeletePollDoneEventHandlerArgs</summary>
        private event DeletePollDoneEventHandler DeletePollDone2
        {
            // Every update to this field goes through the exchange loop, so concurrent add and
            // remove calls keep a consistent invocation list.
            add
            {
                DeletePollDoneEventHandler current;
                do { current = deletePollDoneHandler; }
                while (Interlocked.CompareExchange(ref deletePollDoneHandler, (DeletePollDoneEventHandler)Delegate.Combine(current, value), current) != current);
            }
            remove
            {
                DeletePollDoneEventHandler current;
                do { current = deletePollDoneHandler; }
                while (Interlocked.CompareExchange(ref deletePollDoneHandler, (DeletePollDoneEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// The poll-deletion event carries the result code, the poll id and a message id.
		/// </summary>
		internal void RaiseDeletePollDone(string resultCode, string pollId, string messageId)
		{
            DelegateExpansion.CrossInvoke(deletePollDoneHandler, this, new DeletePollDoneEventHandlerArgs(resultCode, pollId, messageId), false);
		}

        ///<summary>설문 응답 발생하는 이벤트. 이벤트 핸들러:RespondentPollDoneEventHandlerArgs</summary>
        private event RespondentPollDoneEventHandler RespondentPollDone2
        {
            add
            {
                RespondentPollDoneEventHandler current;
                do { current = respondentPollDoneHandler; }
                while (Interlocked.CompareExchange(ref respondentPollDoneHandler, (RespondentPollDoneEventHandler)Delegate.Combine(current, value), current) != current);
            }
            // Delegate.Remove leaves the field null once the last subscriber is gone, rather than
            // an empty delegate.
            remove
            {
                RespondentPollDoneEventHandler current;
                do { current = respondentPollDoneHandler; }
                while (Interlocked.CompareExchange(ref respondentPollDoneHandler, (RespondentPollDoneEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// The poll id, size, answer list and the two totals are passed through in the order the
		/// argument constructor takes them. The method itself does no counting or checking, so any
		/// link between pSize and the list length is up to the caller.
		/// </summary>
		internal void RaiseRespondentPollDone(String pPollId, int pSize, System.Collections.Generic.List<String> pAnswerList, int pTotalCnt, int pTotalSelect)
		{
            DelegateExpansion.CrossInvoke(respondentPollDoneHandler, this, new RespondentPollDoneEventHandlerArgs(pPollId,  pSize, pAnswerList, pTotalCnt, pTotalSelect), false);
		}

        ///<summary>설문 항목 추가시 발생하는 이벤트. 이벤트 핸들러:AddRespPollDoneEventHandlerArgs</summary>
        private event AddRespPollDoneEventHandler AddRespPollDone2
        {
            add
            {
                AddRespPollDoneEventHandler current;
                do { current = addRespPollDoneHandler; }
                while (Interlocked.CompareExchange(ref addRespPollDoneHandler, (AddRespPollDoneEventHandler)Delegate.Combine(current, value), current) != current);
            }
            // Removal cannot drop handlers that another thread added concurrently, because a
            // changed field makes the exchange fail and the loop retry.
            remove
            {
                AddRespPollDoneEventHandler current;
                do { current = addRespPollDoneHandler; }
                while (Interlocked.CompareExchange(ref addRespPollDoneHandler, (AddRespPollDoneEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// The event for an added poll item carries only the result code and the message id.
		/// </summary>
		internal void RaiseAddRespPollDone(string resultCode, string messageId)
		{
            DelegateExpansion.CrossInvoke(addRespPollDoneHandler, this, new AddRespPollDoneEventHandlerArgs(resultCode, messageId), false);
		}

        ///<summary>설문 응답 수정하는 시점에 발생하는 이벤트. 이벤트 핸들러:ResponsePollDoneEventHandlerArgs</summary>
        private event ResponsePollDoneEventHandler ResponsePollDone2
        {
            add
            {
                ResponsePollDoneEventHandler current;
                do { current = responsePollDoneHandler; }
                while (Interlocked.CompareExchange(ref responsePollDoneHandler, (ResponsePollDoneEventHandler)Delegate.Combine(current, value), current) != current);
            }
            remove
            {
                ResponsePollDoneEventHandler current;
                do { current = responsePollDoneHandler; }
                while (Interlocked.CompareExchange(ref responsePollDoneHandler, (ResponsePollDoneEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// The event for an edited poll response carries the poll id and the message id, with no
		/// result code.
		/// </summary>
		internal void RaiseResponsePollDone(string pollId, string messageId)
		{
            DelegateExpansion.CrossInvoke(responsePollDoneHandler, this, new ResponsePollDoneEventHandlerArgs(pollId, messageId), false);
		}

        ///<summary>다른 단말에서 보낸 설문 종료. 이벤트 핸들러:ClosePollListByOpeningEventHandlerArgs</summary>
        private event ClosePollListByOpeningEventHandler ClosePollListByOpening2
        {
            add
            {
                ClosePollListByOpeningEventHandler current;
                do { current = closePollListByOpeningHandler; }
                while (Interlocked.CompareExchange(ref closePollListByOpeningHandler, (ClosePollListByOpeningEventHandler)Delegate.Combine(current, value), current) != current);
            }
            remove
            {
                ClosePollListByOpeningEventHandler current;
                do { current = closePollListByOpeningHandler; }
                while (Interlocked.CompareExchange(ref closePollListByOpeningHandler, (ClosePollListByOpeningEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// Handlers receive only the id of the poll closed from another device; nothing else is
		/// passed.
		/// </summary>
		internal void RaiseClosePollListByOpening(string pollId)
		{
            DelegateExpansion.CrossInvoke(closePollListByOpeningHandler, this, new ClosePollListByOpeningEventHandlerArgs(pollId), false);
		}

        ///<summary>설문 실패시 발생하는 이벤트. 이벤트 핸들러:PollFailedEventHandlerArgs</summary>
        private event PollFailedEventHandler PollFailed2
        {
            add
            {
                PollFailedEventHandler current;
                do { current = pollFailedHandler; }
                while (Interlocked.CompareExchange(ref pollFailedHandler, (PollFailedEventHandler)Delegate.Combine(current, value), current) != current);
            }
            // The removal loop ends only when the field still holds the snapshot it read, so the
            // stored result always comes from the latest list.
            remove
            {
                PollFailedEventHandler current;
                do { current = pollFailedHandler; }
                while (Interlocked.CompareExchange(ref pollFailedHandler, (PollFailedEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// The order here is the message id first and then the result code, the reverse of the
		/// other raise methods, where the result code comes first. Both are strings, so a swapped
		/// positional call would still compile.
		/// </summary>
		internal void RaisePollFailed(string messageId, string resultCode)
		{
            DelegateExpansion.CrossInvoke(pollFailedHandler, this, new PollFailedEventHandlerArgs(messageId, resultCode), false);
		}

        ///<summary>방만들기 완료시 발생하는 이벤트. 이벤트 핸들러:CreateWCDoneEventHandlerArgs</summary>
        private event CreateWCEventHandler CreateWc
        {
            // This event follows the same subscription pattern, this time for the completion of
            // room creation.
            add
            {
                CreateWCEventHandler current;
                do { current = createWcHandler; }
                while (Interlocked.CompareExchange(ref createWcHandler, (CreateWCEventHandler)Delegate.Combine(current, value), current) != current);
            }
            remove
            {
                CreateWCEventHandler current;
                do { current = createWcHandler; }
                while (Interlocked.CompareExchange(ref createWcHandler, (CreateWCEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// Handlers receive the new room's id and the message id tied to the request.
		/// </summary>
		internal void RaiseCreateWc(string roomId, string messageId)
		{
            DelegateExpansion.CrossInvoke(createWcHandler, this, new CreateWCDoneEventHandlerArgs(roomId, messageId), false);
		}

        ///<summary>방만들기 수락발생하는 이벤트. 이벤트 핸들러:RequestACDoneEventHandlerArgs</summary>
        private event RequestACEventHandler RequestAc
        {
            add
            {
                RequestACEventHandler current;
                do { current = requestAcHandler; }
                while (Interlocked.CompareExchange(ref requestAcHandler, (RequestACEventHandler)Delegate.Combine(current, value), current) != current);
            }
            remove
            {
                RequestACEventHandler current;
                do { current = requestAcHandler; }
                while (Interlocked.CompareExchange(ref requestAcHandler, (RequestACEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// The approve flag tells handlers whether the room request was accepted or refused; the
		/// room id names which room.
		/// </summary>
		internal void RaiseRequestAc(string roomId, bool approve)
		{
            DelegateExpansion.CrossInvoke(requestAcHandler, this, new RequestACDoneEventHandlerArgs(roomId, approve), false);
		}

        ///<summary>원터치 파일공유 시작 이벤트. 이벤트 핸들러:StartFileForwardbyContactEventHandlerArgs</summary>
        private event StartFileForwardbyContactEventHandler StartFileForwardbyContact2
        {
            // This field is for file sharing started from a contact selection. A separate field
            // handles file sharing started from a conversation, so each has its own subscribers.
            add
            {
                StartFileForwardbyContactEventHandler current;
                do { current = startFileForwardbyContactHandler; }
                while (Interlocked.CompareExchange(ref startFileForwardbyContactHandler, (StartFileForwardbyContactEventHandler)Delegate.Combine(current, value), current) != current);
            }
            remove
            {
                StartFileForwardbyContactEventHandler current;
                do { current = startFileForwardbyContactHandler; }
                while (Interlocked.CompareExchange(ref startFileForwardbyContactHandler, (StartFileForwardbyContactEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// The contacts sequence is passed on without being enumerated here, so a lazy sequence is
		/// evaluated only where the arguments or handlers read it. The file size is a long, so
		/// sizes over the int range are carried intact.
		/// </summary>
		internal void RaiseStartFileForwardbyContact(System.Collections.Generic.IEnumerable<IContact> contacts, string roomID, string userId, string filePath, long fileSize, string fileId, string messageID, string retryFlag)
		{
            DelegateExpansion.CrossInvoke(startFileForwardbyContactHandler, this, new StartFileForwardbyContactEventHandlerArgs(contacts, roomID, userId, filePath, fileSize, fileId, messageID, retryFlag), false);
		}

        ///<summary>원터치 파일공유 시작 이벤트. 이벤트 핸들러:StartFileForwardbyConversationEventHandlerArgs</summary>
        private event StartFileForwardbyConversationEventHandler StartFileForwardbyConversation2
        {
            add
            {
                StartFileForwardbyConversationEventHandler current;
                do { current = startFileForwardbyConversationHandler; }
                while (Interlocked.CompareExchange(ref startFileForwardbyConversationHandler, (StartFileForwardbyConversationEventHandler)Delegate.Combine(current, value), current) != current);
            }
            remove
            {
                StartFileForwardbyConversationEventHandler current;
                do { current = startFileForwardbyConversationHandler; }
                while (Interlocked.CompareExchange(ref startFileForwardbyConversationHandler, (StartFileForwardbyConversationEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// The parameter list matches the contact-based version except that a single session
		/// replaces the contact sequence. A raise on either method reaches only the subscribers of
		/// its own field.
		/// </summary>
		internal void RaiseStartFileForwardbyConversation(ISession session, string roomID, string userId, string filePath, long fileSize, string fileId, string messageID, string retryFlag)
		{
            DelegateExpansion.CrossInvoke(startFileForwardbyConversationHandler, this, new StartFileForwardbyConversationEventHandlerArgs(session, roomID, userId, filePath, fileSize, fileId, messageID, retryFlag), false);
		}

        ///<summary>파일 복사 실패했을때 발생하는 이벤트. 이벤트 핸들러:FileCopyFailedEventHandlerArgs</summary>
        private event FileCopyFailedEventHandler FileCopyFailed2
        {
            add
            {
                FileCopyFailedEventHandler current;
                do { current = fileCopyFailedHandler; }
                while (Interlocked.CompareExchange(ref fileCopyFailedHandler, (FileCopyFailedEventHandler)Delegate.Combine(current, value), current) != current);
            }
            // Removal is handled the same way as for every other event in the class: a
            // compare-and-swap retry on the handler field.
            remove
            {
                FileCopyFailedEventHandler current;
                do { current = fileCopyFailedHandler; }
                while (Interlocked.CompareExchange(ref fileCopyFailedHandler, (FileCopyFailedEventHandler)Delegate.Remove(current, value), current) != current);
            }
        }
		/// <summary>
		/// The multiFile flag, the file path and the room id go to the event arguments unchanged.
		/// </summary>
		internal void RaiseFileCopyFailed(bool multiFile, string filePath, string roomId)
		{
            DelegateExpansion.CrossInvoke(fileCopyFailedHandler, this, new FileCopyFailedEventHandlerArgs(multiFile, filePath, roomId), false);
		}
	}
}
