/*
 * Mutable data holder for one chat message, consumed through ISquareMessage. Every member is a
 * plain auto-property except Timestamp, which has no storage of its own and goes through SentTime,
 * so the message's time is kept in one place. Nothing is validated or derived on assignment;
 * whoever builds the message fills the fields in any order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Gpb = evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;


using evlaVo.Messenger.SquareApi.Manager;
using Google.ProtocolBuffers;
using System.Runtime.CompilerServices;
using evlaVo.Messenger.Utility.Log;

namespace evlaVo.Messenger.SquareApi.Entity
{
    public class Message : ISquareMessage
    {
        /// <summary>
        /// No field is initialised, so AckedUsers, OriginalMessage, Reactions and ReplyMessage stay
        /// null until a caller assigns them.
        /// </summary>
        public Message() { }

        /// <summary>
        /// Reads convert SentTime to Unix time in milliseconds, and writes replace SentTime through
        /// Util.Timestamp.TimestampToDateTime, so setting either Timestamp or SentTime changes
        /// both.
        /// </summary>
        public long Timestamp 
        {
            get
            {
                return Util.Timestamp.DateTimeToUnixTime(SentTime, Util.Timestamp.TimestampType.MiliSecond);
            }
            set
            {
                SentTime = Util.Timestamp.TimestampToDateTime(value);
            }
        }

        public long MessageId { get; set; }

        public string Content { get; set; }

        public Gpb.MsgType Type { get; set; }

        public string MediaType { get; set; }

        public string Url { get; set; }

        public string FileName { get; set; }

        public long Size { get; set; }
        
        public Model.IContact Sender { get; set; }

        public DateTime SentTime { get; set; }

        public bool Recalled { get; set; }
        
        public List<Model.IContact> AckedUsers { get; set; }

        public bool Acked { get; set; }
                
        public MessageDirection Direction { get; set; }

        public bool Success { get; set; }
        
        public bool IsDownloaded { get; set; }
        
        public string DownloadFullPath { get; set; }
        
        public bool IsOpenGraph { get; set; }
        
        public string OpenGraphTitle { get; set; }
        
        public string OpenGraphContent { get; set; }
        
        public long ReserveTime { get; set; }

        public long ChatroomId { get; set; }

        public string Caption { get; set; }

        public string ConvertedContent { get; set; }

        public int ViewType { get; set; }

        public ISquareMessage ReplyMessage { get; set; }
        
        public List<ISquareMessage> OriginalMessage { get; set; }

        public long AlarmTime { get; set; }

        public long RegistTime { get; set; }

        public Gpb.CpaasMsgType CpaasType { get; set; }

        public Int64 MsgKey { get; set; }

        public ObservableCollection<ReactionEntry> Reactions { get; set; }
    }
}
