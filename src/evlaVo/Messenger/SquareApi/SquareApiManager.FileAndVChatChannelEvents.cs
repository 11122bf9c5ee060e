/*
 * Declares a group of private events on the manager: forward thumbnail download, file upload
 * start/success/failure, VChat and VChat V2 channel creation, VChat actor join, and VChat start,
 * cancel and end requests. Every event here uses custom add/remove accessors that route through
 * AddEventHandler or RemoveEventHandler, which update a delegate backing field with a
 * compare-and-swap loop instead of a lock. The internal Raise methods read that same backing field
 * and pass it to DelegateExpansion.CrossInvoke with the manager as sender, a freshly built args
 * object and false. So subscription and raising share only the backing fields, and no call order
 * is needed between them.
 */
namespace evlaVo.Messenger.SquareApi
{
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using System;
    using System.IO;
    using System.Threading;

    public partial class SquareApiManager : evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<SquareApiManager>, System.IDisposable
    {
        /// <summary>
        /// Adds a handler to a delegate field without a lock. Combine builds a new delegate, and
        /// CompareExchange stores it only if the field still holds the snapshot it was built from.
        /// For example, the field holds A, and two threads add B and C at once. One thread's swap
        /// succeeds and stores A+B. The other thread's CompareExchange returns A+B, which is not
        /// its snapshot A, so it loops and stores A+B+C. No subscription is lost.
        /// </summary>
        private static void AddEventHandler<T>(ref T handlerField, T value) where T : class
        {
            T current = handlerField;
            T previous;
            do
            {
                previous = current;
                // Combine with a null previous returns value alone, so the first subscriber works
                // on an empty field. A null value leaves previous unchanged.
                T combined = Delegate.Combine(previous as Delegate, value as Delegate) as T;
                // CompareExchange returns the field's value before the call. If it equals
                // previous, the swap happened and the loop exits. Otherwise the returned value
                // becomes the next snapshot.
                current = Interlocked.CompareExchange(ref handlerField, combined, previous);
            }
            while (current != previous);
        }

        /// <summary>
        /// Mirrors AddEventHandler but uses Delegate.Remove, under the same retry rule on a
        /// concurrent change.
        /// </summary>
        private static void RemoveEventHandler<T>(ref T handlerField, T value) where T : class
        {
            T current = handlerField;
            T previous;
            do
            {
                previous = current;
                // Remove drops only the last matching occurrence, so removing A from A+B+A leaves
                // A+B. Removing the only handler yields null and empties the field. A handler that
                // is not subscribed leaves the list unchanged, so the swap writes back the same
                // value and the loop ends.
                T remaining = Delegate.Remove(previous as Delegate, value as Delegate) as T;
                current = Interlocked.CompareExchange(ref handlerField, remaining, previous);
            }
            while (current != previous);
        }

        #region Event - ForwardThumbnailDownload
        /// <summary>
        /// Accessors pass the backing field by ref, so the CAS loop swaps the field itself rather
        /// than a copy.
        /// </summary>
        private event ForwardThumbnailDnldDoneEventHandler ForwardThumbnailDnldDone2
        {
            add { AddEventHandler(ref this.forwardThumbnailDnldDoneHandler, value); }
            remove { RemoveEventHandler(ref this.forwardThumbnailDnldDoneHandler, value); }
        }

        /// <summary>
        /// The handler field is read once here and handed over as a value. A subscribe or
        /// unsubscribe that lands after this read does not change which handlers this call passes
        /// on. The args object is built on every call, even when no handler is subscribed.
        /// </summary>
        internal void RaiseForwardThumbnailDnldDone(string item1, string item2, string item3)
        {
            DelegateExpansion.CrossInvoke(this.forwardThumbnailDnldDoneHandler, this, new ForwardThumbnailDnldEventHandlerArgs(item1, item2, item3), false);
        }
        #endregion


        #region Event - FileUpload
        private event FileUploadStartEventHandler FileUploadStart2
        {
            add { AddEventHandler(ref this.fileUploadStartHandler, value); }
            remove { RemoveEventHandler(ref this.fileUploadStartHandler, value); }
        }

        /// <summary>
        /// Like the other Raise methods, this wraps its arguments unchanged into a new args object
        /// for CrossInvoke.
        /// </summary>
        internal void RaiseFileUploadStart(string item1, long item2, System.IO.FileInfo item3)
        {
            DelegateExpansion.CrossInvoke(this.fileUploadStartHandler, this, new FileUploadStartEventHandlerArgs(item1, item2, item3), false);
        }

        private event FileUploadSucceedEventHandler FileUploadSucceed2
        {
            add { AddEventHandler(ref this.fileUploadSucceedHandler, value); }
            remove { RemoveEventHandler(ref this.fileUploadSucceedHandler, value); }
        }

        /// <summary>
        /// item7 defaults to an empty string, so callers with six values still raise the event with
        /// a non-null seventh argument.
        /// </summary>
        internal void RaiseFileUploadSucceed(string item1, long item2, string item3, System.IO.FileInfo item4, string item5, string item6, string item7 = "")
        {
            DelegateExpansion.CrossInvoke(this.fileUploadSucceedHandler, this, new FileUploadSucceedEventHandlerArgs(item1, item2, item3, item4, item5, item6, item7), false);
        }

        private event FileUploadFailEventHandler FileUploadFail2
        {
            add { AddEventHandler(ref this.fileUploadFailHandler, value); }
            remove { RemoveEventHandler(ref this.fileUploadFailHandler, value); }
        }

        internal void RaiseFileUploadFail(string item1, long item2, System.IO.FileInfo item3, string item4)
        {
            DelegateExpansion.CrossInvoke(this.fileUploadFailHandler, this, new FileUploadFailEventHandlerArgs(item1, item2, item3, item4), false);
        }
        #endregion


        #region Event - VChat Channel Creation
        private event CreateVChatChannelDoneEventHandler CreateVChatChannelDone2
        {
            add { AddEventHandler(ref this.createVChatChannelDoneHandler, value); }
            remove { RemoveEventHandler(ref this.createVChatChannelDoneHandler, value); }
        }

        /// <summary>
        /// The Done and Failed events for channel creation use separate backing fields. Subscribing
        /// to one has no effect on the other.
        /// </summary>
        internal void RaiseCreateVChatChannelDone(string item1, VIVChatChannelCreateResponseEntry item2, long item3)
        {
            DelegateExpansion.CrossInvoke(this.createVChatChannelDoneHandler, this, new CreateVChatChannelDoneEventArgs(item1, item2, item3), false);
        }

        private event CreateVChatChannelFailedEventHandler CreateVChatChannelFailed2
        {
            add { AddEventHandler(ref this.createVChatChannelFailedHandler, value); }
            remove { RemoveEventHandler(ref this.createVChatChannelFailedHandler, value); }
        }

        internal void RaiseCreateVChatChannelFailed(string item1, string item2)
        {
            DelegateExpansion.CrossInvoke(this.createVChatChannelFailedHandler, this, new CreateVChatChannelFailedEventArgs(item1, item2), false);
        }
        #endregion


        #region Event - VChat V2 Channel Creation
        private event CreateVChatV2ChannelDoneEventHandler CreateVChatV2ChannelDone2
        {
            add { AddEventHandler(ref this.createVChatV2ChannelDoneHandler, value); }
            remove { RemoveEventHandler(ref this.createVChatV2ChannelDoneHandler, value); }
        }

        /// <summary>
        /// The V2 events have their own fields and args types, apart from the non-V2 creation
        /// events above.
        /// </summary>
        internal void RaiseCreateVChatV2ChannelDone(string item1, VIVChatV2ChannelCreateResponseEntry item2, long item3)
        {
            DelegateExpansion.CrossInvoke(this.createVChatV2ChannelDoneHandler, this, new CreateVChatV2ChannelDoneEventArgs(item1, item2, item3), false);
        }

        private event CreateVChatV2ChannelFailedEventHandler CreateVChatV2ChannelFailed2
        {
            add { AddEventHandler(ref this.createVChatV2ChannelFailedHandler, value); }
            remove { RemoveEventHandler(ref this.createVChatV2ChannelFailedHandler, value); }
        }

        internal void RaiseCreateVChatV2ChannelFailed(string item1, string item2)
        {
            DelegateExpansion.CrossInvoke(this.createVChatV2ChannelFailedHandler, this, new CreateVChatV2ChannelFailedEventArgs(item1, item2), false);
        }
        #endregion


        #region Event - VChat Actor Join
        private event JoinVChatActorDoneEventHandler JoinVChatActorDone2
        {
            add { AddEventHandler(ref this.joinVChatActorDoneHandler, value); }
            remove { RemoveEventHandler(ref this.joinVChatActorDoneHandler, value); }
        }

        /// <summary>
        /// The response entry is passed to subscribers as given, with no check here.
        /// </summary>
        internal void RaiseJoinVChatActorDone(string item1, bool item2, VIVChatActorJoinResponseEntry item3)
        {
            DelegateExpansion.CrossInvoke(this.joinVChatActorDoneHandler, this, new JoinVChatActorDoneEventArgs(item1, item2, item3), false);
        }

        private event JoinVChatActorFailedEventHandler JoinVChatActorFailed2
        {
            add { AddEventHandler(ref this.joinVChatActorFailedHandler, value); }
            remove { RemoveEventHandler(ref this.joinVChatActorFailedHandler, value); }
        }

        internal void RaiseJoinVChatActorFailed(string item1, string item2)
        {
            DelegateExpansion.CrossInvoke(this.joinVChatActorFailedHandler, this, new JoinVChatActorFailedEventArgs(item1, item2), false);
        }
        #endregion


        #region VChat Room Additional Functions

        #region Event - VChat Start
        private event VChatStartRequestedEventHandler VChatStartRequested2
        {
            add { AddEventHandler(ref this.vChatStartRequestedHandler, value); }
            remove { RemoveEventHandler(ref this.vChatStartRequestedHandler, value); }
        }

        /// <summary>
        /// The five values go into VChatStartRequestedEventArgs in the same order they arrive.
        /// </summary>
        internal void RaiseVChatStartRequested(long item1, long item2, string item3, bool item4, bool item5)
        {
            DelegateExpansion.CrossInvoke(this.vChatStartRequestedHandler, this, new VChatStartRequestedEventArgs(item1, item2, item3, item4, item5), false);
        }
        #endregion

        #region Event - VChat Cancel
        private event VChatCancelRequestedEventHandler VChatCancelRequested2
        {
            add { AddEventHandler(ref this.vChatCancelRequestedHandler, value); }
            remove { RemoveEventHandler(ref this.vChatCancelRequestedHandler, value); }
        }

        internal void RaiseVChatCancelRequested(long item1, string item2)
        {
            DelegateExpansion.CrossInvoke(this.vChatCancelRequestedHandler, this, new VChatCancelRequestedEventArgs(item1, item2), false);
        }
        #endregion

        #region Event - VChat End
        private event VChatEndRequestedEventHandler VChatEndRequested2
        {
            add { AddEventHandler(ref this.vChatEndRequestedHandler, value); }
            remove { RemoveEventHandler(ref this.vChatEndRequestedHandler, value); }
        }

        /// <summary>
        /// The end request carries two long values and a string, placed into the args in parameter
        /// order.
        /// </summary>
        internal void RaiseVChatEndRequested(long item1, string item2, long item3)
        {
            DelegateExpansion.CrossInvoke(this.vChatEndRequestedHandler, this, new VChatEndRequestedEventArgs(item1, item2, item3), false);
        }
        #endregion

        #region Event - VChat End Failed
        /// <summary>
        /// Subscription goes through endFailedHandler with the same lock-free add and remove as the
        /// other events.
        /// </summary>
        private event VChatEndFailedEventHandler VChatEndFailed2
        {
            add { AddEventHandler(ref this.endFailedHandler, value); }
            remove { RemoveEventHandler(ref this.endFailedHandler, value); }
        }
        #endregion
        #endregion
    }
}
