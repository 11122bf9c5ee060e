// A page of unread messages pushed by the server (18); the ack (19) carries the key of the next page.
namespace Presence2
{
    using Google.ProtocolBuffers;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;

    internal class ForwardUnreadMessageHandler : MessageHandlerBase<ForwardUnreadMessagePacket, ForwardUnreadMessageReplyPacket>
    {
        internal ForwardUnreadMessageHandler(ForwardUnreadMessage message, byte[] payload)
            : base(message.RequestId)
        {
            Request = new ForwardUnreadMessagePacket(message);
            Request.PayloadBytes = payload;
            Request.PayloadLength = payload.Length;
            Reply = new ForwardUnreadMessageReplyPacket(message.RequestId, message.NextPaginationKey);
        }

        /// <summary>
        /// The ack goes out first; storing follows in OnSent.
        /// </summary>
        public override void Prepare()
        {
            AckSender.SendAck(Id);
        }

        public override void OnSent()
        {
            ForwardUnreadMessage message = Request.Message;
            AppLog.Info("ForwardUnreadMessage {0}: {1} entries, {2} bytes", Id, message.InboxEntriesCount, Request.PayloadLength);

            foreach (InboxEntry entry in message.InboxEntriesList)
            {
                if (ChatMessageStore.CanIgnoreMessage(entry.MsgId, entry.MsgType, entry.ChatType))
                {
                    continue;
                }
                HandleInboxMessage(entry.ChatroomId, entry);
            }

            SquareApiManager.OnForwardUnreadMessage(message);

            // The last page has no key: the unread sync that GetAllUnreadSyncTask started is over.
            if (string.IsNullOrEmpty(message.NextPaginationKey))
            {
                SquareApiManager manager = SingletonLazy<SquareApiManager>.Instance;
                manager.RaiseRefreshed();
                manager.ResetEvent.Set();
            }
        }

        public override void SetPayload(IMessageLite payload)
        {
            Request.Message = (ForwardUnreadMessage)payload;
        }

        public override void OnFailed()
        {
        }

        protected override void HandleTextMessage(ref Session session, InboxEntry inboxEntry)
        {
            base.HandleTextMessage(ref session, inboxEntry);
            session.FireForwardUnreadMessageReceived(inboxEntry);
        }

        protected override void HandleMediaMessage(ref Session session, InboxEntry inboxEntry)
        {
            base.HandleMediaMessage(ref session, inboxEntry);
            HandleTextMessage(ref session, inboxEntry);
        }

        protected override void HandleNCustomMessage(ref Session session, InboxEntry inboxEntry)
        {
            base.HandleNCustomMessage(ref session, inboxEntry);
            HandleTextMessage(ref session, inboxEntry);
        }

        protected override void HandleOtherMessage(ref Session session, InboxEntry inboxEntry)
        {
            base.HandleOtherMessage(ref session, inboxEntry);
            HandleTextMessage(ref session, inboxEntry);
        }
    }
}
