/*
 * Implements the TCP handlers for presence traffic: a server echo that probes connectivity, an
 * incoming typing notice that raises composing or idle events on a chatroom, and requests to
 * subscribe to or unsubscribe from a chatroom's typing status. Each constructor builds its request
 * payload and, where a reply is expected, an empty reply holder. SetPayload then stores the
 * decoded protobuf message and sets ResultCode. The echo handler shares the static
 * ServerConnection.ConnectionEnabled flag with the connection: a received echo reply sets it and
 * the next echo send clears it. A send that follows no reply therefore falls back to checking the
 * socket state.
 */
using Google.ProtocolBuffers;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.TcpMessage;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility;
using System;
using Gpb = evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using Entity = evlaVo.Messenger.SquareApi.Entity;
using Model = evlaVo.Messenger.SquareApi.Model;
using InfoStore = evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2
{
    using Log = evlaVo.Messenger.Utility.Log;
    internal class ServerEchoHandler : TcpRequestBase<ServerEchoRequest, ServerEchoReplyHolder>
    {        
        internal ServerEchoHandler() : base()
        {
            Request = new ServerEchoRequest(Id);
            Reply = new ServerEchoReplyHolder();
        }

        public override void SetPayload(IMessageLite message)
        {
            // Marks the server as answering; TrySend consumes this flag, so each echo reply
            // permits exactly one later send without a socket-state check.
            ServerConnection.ConnectionEnabled = true;
            Reply.Message = (Gpb.ServerEchoReply)message;
            // The echo reply carries no result code here, so any reply that arrives is treated as
            // success.
            ResultCode = TcpResultCode.SUCCESS;
        }

        public override bool TrySend(bool highPriority = false)
        {
            // The previous echo was answered: clear the flag before sending, so that if this echo
            // gets no reply the next attempt goes through the TCP state check below.
            if (ServerConnection.ConnectionEnabled == true)
            {
                ServerConnection.ConnectionEnabled = false;
                return base.TrySend(highPriority);
            }
            // No reply since the last echo: if the socket is not Established, flag the network as
            // down and skip sending. Otherwise the echo is sent anyway.
            if (ServerConnection.GetTcpState() != System.Net.NetworkInformation.TcpState.Established)
            {
                ServerConnection.NetworkDown = true;
                return false;
            }
            return base.TrySend(highPriority);
            
        }

        public override void OnSent()
        {
        }
    }    

    internal class TypingUpdatedHandler : TcpNoReplyRequestBase<TypingUpdatedPayload>
    {
        public TypingUpdatedHandler(Gpb.TypingUpdated proto) : base(proto.RequestId)
        {
            Request = new TypingUpdatedPayload(proto);
        }

        public override void Prepare()
        {
            // Clears stacked typing status for this request's Id before the notice is processed.
            ChatroomSessionManager.ClearStackTypingStatus(Id);
        }

        public override void SetPayload(IMessageLite message)
        {
            Request.Message = (Gpb.TypingUpdated)message;
        }

        public override void OnFailed()
        {
        }

        /// <summary>
        /// As a no-reply request, the notice is handled here. It looks up the chatroom and then the
        /// sender, and it logs and stops if either one is missing, so no event fires for unknown
        /// rooms or participants.
        /// </summary>
        public override void OnSent()
        {
            Gpb.TypingUpdated proto = Request.Message;
            long chatroomId = proto.ChatroomId;
            long sender = proto.Sender;
            string strState = proto.State;

            Gpb.IsTypingContentType type = proto.ContentType;
            int refresh = proto.Refresh;

            Entity.Session chatroom = InfoStore.ChatroomStore.FindSession(chatroomId);
            if (chatroom == null)
            {
                Log.AppLog.Info("UpdateTypingStatusProtocol.OnReply - chatroom-{0} was NOT found.", chatroomId);
                return;
            }

            Model.IParticipant Participant = null;
            if (chatroom.HasParticipant(sender))
            {
                Participant = chatroom.FindParticipant(sender);
            }
            else
            {
                Log.AppLog.Info("UpdateTypingStatusProtocol.OnReply - chatroom-{0} sender-{1} was NOT found.", chatroomId, sender);
                return;
            }

            Log.AppLog.Debug("UpdateTypingStatusProtocol.OnReply - {0}-{1}, state-{2}", chatroomId, sender, strState);

            // The state is matched case-insensitively: composing raises a composing event and
            // paused raises an idle event, while any other state raises nothing. The content type
            // is passed on as its enum name.
            if (string.Compare(strState, TcpMessageConstants.ActionComposing, true) == 0)
            {
                chatroom.FireParticipantComposing(Participant.Contact.Uri, type.ToString());
            }
            else if (string.Compare(strState, TcpMessageConstants.ActionPaused, true) == 0)
            {
                chatroom.FireParticipantIdle(Participant.Contact.Uri, type.ToString());
            }
        }
    }

    internal class SubscribeTypingStatusHandler : TcpRequestBase<SubscribeTypingStatusRequest, SubscribeTypingStatusReplyHolder>
    {
        internal SubscribeTypingStatusHandler(long chatroomId) : base()
        {
            Request = new SubscribeTypingStatusRequest(Id, chatroomId);
            Reply = new SubscribeTypingStatusReplyHolder();
        }

        public override void SetPayload(IMessageLite message)
        {
            Reply.Message = (Gpb.SubscribeTypingStatusReply)message;
            // Casts the server's numeric result code to TcpResultCode, so the request outcome
            // reflects what the server reported rather than a fixed success.
            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
        }

        public override void OnSent()
        {
            TcpResultCode nRet = (TcpResultCode)Reply.Message.Result.Code;
        }
    }

    internal class UnsubscribeTypingStatusHandler : TcpRequestBase<UnsubscribeTypingStatusRequest, UnsubscribeTypingStatusReplyHolder>
    {
        internal UnsubscribeTypingStatusHandler(long chatroomId) : base()
        {
            Request = new UnsubscribeTypingStatusRequest(Id, chatroomId);
            Reply = new UnsubscribeTypingStatusReplyHolder();
        }

        public override void SetPayload(IMessageLite message)
        {
            Reply.Message = (Gpb.UnsubscribeTypingStatusReply)message;
            // As with subscribing, the outcome comes from the server's result code in the reply.
            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
        }

        public override void OnSent()
        {
            TcpResultCode nRet = (TcpResultCode)Reply.Message.Result.Code;
        }
    }
}
