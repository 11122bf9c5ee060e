/*
 * Holds the event arguments for emoticon work: the fetched list of emoticon entries, a finished
 * file download, a finished preview-image download, and a deletion. The download and deletion
 * arguments identify the emoticon set only by its numeric set ID.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using evlaVo.Messenger.SquareApi.InfoStore;

namespace evlaVo.Messenger.SquareApi.Event
{
    public class GetEmoticonListDoneEventHandlerArgs : EventArgs
    {
        public IEnumerable<EmoticonInfoPersistanceEntry> Emoticons;

        internal GetEmoticonListDoneEventHandlerArgs(IEnumerable<EmoticonInfoPersistanceEntry> emoticons)
        {
            Emoticons = emoticons;
        }
    }

    public class EmoticonFileDownloadDoneEventHandlerArgs : EventArgs
    {
        /// <summary>
        /// Identifies which emoticon set's files finished downloading.
        /// </summary>
        public Int64 SetID;

        internal EmoticonFileDownloadDoneEventHandlerArgs(Int64 setID)
        {
            SetID = setID;
        }
    }

    public class EmoticonPreviewImageDownloadDoneEventHandlerArgs : EventArgs
    {
        /// <summary>
        /// The downloaded preview as a System.Drawing image, stored as given.
        /// </summary>
        public Image PreviewImg;

        internal EmoticonPreviewImageDownloadDoneEventHandlerArgs(Image previewImg)
        {
            PreviewImg = previewImg;
        }
    }

    public class DeleteEmoticonDoneEventHandlerArgs : EventArgs
    {
        /// <summary>
        /// Identifies the emoticon set that was deleted.
        /// </summary>
        public Int64 SetID;

        internal DeleteEmoticonDoneEventHandlerArgs(Int64 setID)
        {
            SetID = setID;
        }
    }

}
