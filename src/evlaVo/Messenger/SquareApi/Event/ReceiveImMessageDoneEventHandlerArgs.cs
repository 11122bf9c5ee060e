/*
 * Builds the arguments handed to listeners when a chat message is received. One constructor takes
 * fields that are already decoded and marks the message as plain text. The other unpacks a
 * received inbox entry and picks how to decode its body by message type: compressed text for
 * text-like and RTF types, a parsed media description for media, and empty content for
 * notifications. Sender, sent and reserved times, room title and keyword flag are set after the
 * type branch. The mention flag comes from comparing the entry's mentioned users with the
 * SelfContact user ID of the shared SquareApiManager instance.
 */
using System;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 메신저에서 메시지 수신시 발생되는 이벤트 핸들러에 전달되는 인자
    /// </summary>
    public class ReceiveImMessageDoneEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        #region 생성자.

        /// <summary>
        /// Used when content is already decoded, so Type is fixed to TEXT and Size to 0; URL,
        /// FileName, ReserveTime, MsgKey, CpaasType and IsMentioned keep their default values.
        /// </summary>
        public ReceiveImMessageDoneEventHandlerArgs(long msgID, string content, MessageType contentType, string remoteParticipant, long sentTime, bool success, string title, bool keywordNoti = false)
            : base(success)
        {
            Type = MsgType.TEXT;
            MediaType = string.Empty;
            MessageID = msgID;
            Content = content;
            ContentType = contentType;
            RemoteParticipant = remoteParticipant;
            MarkAsRead = false;
            SentTime = sentTime;
            Size = 0;
            ChatroomTitle = title;
            this.keywordNoti = keywordNoti;
        }

        /// <summary>
        /// 텍스트, RTF, 이미지 메시지 생성자
        /// </summary>
        public ReceiveImMessageDoneEventHandlerArgs(InboxEntry inboxEntry, MessageType contentType, string remoteParticipant, bool success, string title, bool keywordNoti = false)
            : base(success)
        {
            Type = inboxEntry.MsgType;
            MessageID = inboxEntry.MsgId;

            // Text-like types, including adaptive cards, carry a compressed body that
            // ZipHelper.UnZipMsg turns back into the content string.
            if (inboxEntry.MsgType == MsgType.TEXT || inboxEntry.MsgType == MsgType.NCUSTOM || inboxEntry.MsgType == MsgType.APP || inboxEntry.MsgType == MsgType.WELCOME
                || inboxEntry.MsgType == MsgType.ADAPTIVE_CARD || inboxEntry.MsgType == MsgType.UPDATED_ADAPTIVE_CARD)
            {
                Content = ZipHelper.UnZipMsg(inboxEntry.ChatMsg);
                MediaType = string.Empty;
                URL = string.Empty;
                FileName = string.Empty;
                Size = 0;
                // CpaasType is copied only when the entry has one; otherwise it keeps the enum's
                // default value.
                if (inboxEntry.HasCpaasMsgType)
                {
                    CpaasType = inboxEntry.CpaasMsgType;
                }
            }
            else if (inboxEntry.MsgType == MsgType.RTF)
            {
                // RTF is decompressed the same way as the text-like types, but no Cpaas type is
                // read for it.
                Content = ZipHelper.UnZipMsg(inboxEntry.ChatMsg);
                MediaType = string.Empty;
                URL = string.Empty;
                FileName = string.Empty;
                Size = 0;
            }
            else if (inboxEntry.MsgType == MsgType.MEDIA)
            {
                // Media bodies are not compressed; ChatMsg is parsed as a JSON media description,
                // and content, media type, URL and size come from its Media part.
                MediaChatMessageEntry entry = JSONString.ParseMediaMessage(inboxEntry.ChatMsg);
                Content = entry.Media.Text;
                MediaType = entry.Media.Type;
                URL = entry.Media.Url;
                Size = entry.Media.Size;
                // Emoticon media gets a composite path of set ID, emoticon name and file name, so
                // set 12, name "smile" and file "a.png" give "12/smile/a.png".
                if (MediaType == ".pro")
                {
                    FileName = string.Format("{0}/{1}/{2}", entry.Media.SetID, entry.Media.EmoticonName, entry.Media.FileName);
                }
                else
                {
                    // For other media, Info takes the place of the file name whenever it is
                    // non-empty.
                    FileName = string.IsNullOrEmpty(entry.Media.Info) ? entry.Media.FileName : entry.Media.Info;
                }
                
                if (inboxEntry.HasCpaasMsgType)
                {
                    CpaasType = inboxEntry.CpaasMsgType;
                }
            }
            else if (inboxEntry.MsgType == MsgType.NOTI)
            {
                // Notifications set only Content, so MediaType, URL and FileName stay null, as
                // they do for any type that matches no branch.
                Content = string.Empty;
            }

            // These fields are set for every message type, including types that match none of the
            // branches above.
            ContentType = contentType;
            RemoteParticipant = remoteParticipant;
            MarkAsRead = false;
            SentTime = inboxEntry.SentTime;
            ReserveTime = inboxEntry.ReservedTime;
            ChatroomTitle = title;
            this.keywordNoti = keywordNoti;

            // Without a message key, MsgKey stays 0.
            if (inboxEntry.HasMsgKey)
            {
                MsgKey = inboxEntry.MsgKey;
            }
            
            // The count check avoids searching an empty mention list; IsMentioned stays false
            // unless the SelfContact user ID is in the list.
            if(inboxEntry.MentionedUserIdsCount > 0){
            	if(inboxEntry.MentionedUserIdsList.Contains(SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID)){
            		IsMentioned = true;
            	}
            }
            
        }

        #endregion

        /// <summary>
        /// Message Type
        /// </summary>
        public MsgType Type { get; private set; }
        /// <summary>
        /// Media Type
        /// </summary>
        public string MediaType { get; private set; }
        /// <summary>
        /// URL
        /// </summary>
        public string URL { get; private set; }
        /// <summary>
        /// 파일명(Media Type이 Image나 Video일 경우 사용)
        /// </summary>
        public string FileName { get; private set; }
        /// <summary>
        /// 파일 size
        /// </summary>
        public long Size { get; private set; }
        /// <summary>
        /// 메시지 컨텐츠
        /// </summary>
        public string Content { get; private set; }
        /// <summary>
        /// 송신자 ID
        /// </summary>
        public string RemoteParticipant { get; private set; }
        /// <summary>
        /// 메시지 타입
        /// </summary>
        public MessageType ContentType { get; private set; }
        /// <summary>
        /// 대화에 참가한 모든 참가자가 읽었는가를 설정한다.
        /// </summary>
        public bool MarkAsRead { get; set; }
        /// <summary>
        /// 메시지 ID
        /// </summary>
        public long MessageID { get; private set; }
        /// <summary>
        /// 메시지 전송 시간(Seconds)
        /// </summary>
        public long SentTime { get; private set; }
        /// <summary>
        ///  메시지 예약 전송 시간(Seconds)
        /// </summary>
        public long ReserveTime { get; private set; }
        /// <summary>
        /// 알림 여부
        /// </summary>
        public bool keywordNoti { get; private set; }
        /// <summary>
        /// 나에게 멘션된 메시지인지 여부
        /// </summary>
        public bool IsMentioned { get; set; }

        /// <summary>
        /// CpaasMsgType
        /// </summary>
        public evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CpaasMsgType CpaasType { get; private set; }

        /// <summary>
        /// 대화방 제목
        /// </summary>
        public string ChatroomTitle { get; private set; }

        /// <summary>
        /// 메시지 키
        /// </summary>
        public long MsgKey { get; private set; }

    }
}
