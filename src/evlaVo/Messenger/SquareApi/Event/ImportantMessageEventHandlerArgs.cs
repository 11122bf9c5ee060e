using System;
using System.Windows.Forms;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

namespace evlaVo.Messenger.SquareApi.Event
{
    // Event data of the important (pinned) message events.

    /// <summary>
    /// RegistTime is 0 for alarm notifications, which carry no registration time.
    /// </summary>
    public class ImportantMessageEventHandlerArgs : EventArgs
    {
        internal ImportantMessageEventHandlerArgs(ImportantMessageRequestType requestType, long chatroomId, long msgId, string msgInfo, long alarmTime, long registTime)
        {
            RequestType = requestType;
            ChatroomId = chatroomId;
            MsgId = msgId;
            MsgInfo = msgInfo;
            AlarmTime = alarmTime;
            RegistTime = registTime;
        }

        public ImportantMessageRequestType RequestType { get; private set; }
        public long ChatroomId { get; private set; }
        public long MsgId { get; private set; }
        public string MsgInfo { get; private set; }
        public long AlarmTime { get; private set; }
        public long RegistTime { get; private set; }
    }

    /// <summary>
    /// Form is the window the failed request came from, so a handler can place its message there.
    /// </summary>
    public class ImportantMsgRequestErrorEventHandlerArgs : EventArgs
    {
        internal ImportantMsgRequestErrorEventHandlerArgs(TcpResultCode resultCode, Form form)
        {
            ResultCode = resultCode;
            Form = form;
        }

        public TcpResultCode ResultCode { get; private set; }
        public Form Form { get; private set; }
    }

    public class DeleteImportantMessageByChatroomIdEventHandlerArgs : EventArgs
    {
        internal DeleteImportantMessageByChatroomIdEventHandlerArgs(long chatroomId)
        {
            ChatroomId = chatroomId;
        }

        public long ChatroomId { get; private set; }
    }
}
