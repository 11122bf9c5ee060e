/*
 * Declares a chat message: id, content and type, media and file details, sender and sent time,
 * recall and ack state with the acking users, and direction. It also holds open-graph data,
 * reservation and alarm times, reply and original messages, and an observable collection of
 * reactions.
 */
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi.Model
{
    public interface ISquareMessage
    {
        #region Properties

        long MessageId { get; }
        string Content { get; }
        MsgType Type { get; }
        CpaasMsgType CpaasType { get; }
        string MediaType { get; }
        string Url { get; }
        string FileName { get; }
        long Size { get; }
        IContact Sender { get; }
        DateTime SentTime { get; }
        bool Recalled { get; }
        List<IContact> AckedUsers { get; }
        bool Acked { get; }
        /// <summary>
        /// Direction is a MessageDirection, where In and RECEIVED share 0 and Out and SENT share 1.
        /// </summary>
        MessageDirection Direction { get; }
        bool Success { get; }

        /// <summary>
        /// The download and open-graph fields are settable; every other member is read-only.
        /// </summary>
        bool IsDownloaded { get; set; }
        string DownloadFullPath { get; set; }
        bool IsOpenGraph { get; set; }
        string OpenGraphTitle { get; set; }
        string OpenGraphContent { get; set; }
        long ReserveTime { get; }
        long ChatroomId { get; }
        string Caption {get;}
        string ConvertedContent { get; }
        int ViewType {get;}
        ISquareMessage ReplyMessage { get; }
        List<ISquareMessage> OriginalMessage { get; }
        long AlarmTime { get; }
        long RegistTime { get; }
        long MsgKey { get; }
        /// <summary>
        /// Reactions is an ObservableCollection, so it raises CollectionChanged when items are
        /// added or removed.
        /// </summary>
        ObservableCollection<ReactionEntry> Reactions { get; }

        #endregion
    }
}
