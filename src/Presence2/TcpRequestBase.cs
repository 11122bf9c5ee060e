/*
 * Base for TCP requests that expect a reply. TrySend runs Prepare, then writes the request to the
 * server's secure stream. OnFailed disconnects when the result code says the device is not bound.
 * ResultCode, Response and the ResponseReady event are internal fields for other code to fill and
 * signal. Dispose closes the event at most once.
 */
using System;
using evlaVo.Messenger.SquareApi.Util;
using Google.ProtocolBuffers;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using System.Threading;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace Presence2 {
	internal abstract class TcpRequestBase<TRequest, TReply> : QueuedRequest<TRequest, TReply>, IDisposable where TRequest : IRequest where TReply : IReply {
		internal TcpResultCode ResultCode;
		internal Result Response;
		private bool disposed = false;
		internal ManualResetEvent ResponseReady = new ManualResetEvent(false);
		internal TcpRequestBase() : base(UniqueId.Value) { }
		public override void Prepare() { }
		public override bool TrySend(bool highPriority = false) {
			bool returnValue = true;
			Prepare();
			// With no secure stream, the request's entry is removed from AckSender, yet true is
			// still returned.
			if (ServerConnection.SecureStream == null) {
				AppLog.Info(StringResources.ReadPrefixedString(162052), new object[] { Id });
				AckSender.Remove(Id);
				return returnValue;
			}
			returnValue = this.Request.TryWriteTo(ServerConnection.SecureStream, highPriority);
			// A failed write also removes the pending AckSender entry for this Id.
			if (!returnValue) {
				AckSender.Remove(Id);
			}
			return returnValue;
		}
		public override void OnFailed() {
			if (this.ResultCode == TcpResultCode.NOT_BOUNDED_DEVICE) {
				AppLog.Info(StringResources.ReadPrefixedString(162169), new object[] { GetType().Name });
				SingletonLazy<SquareApiManager>.Instance.Disconnect(DisconnectCause.UNBOUNDED_DEVICE);
			}
		}
		public void Dispose() {
			try {
				DisposeCore(true);
				System.GC.SuppressFinalize(this);
			} catch { }
		}
		protected virtual void DisposeCore(bool disposing) {
			try {
				if (disposed) {
					return;
				}
				// The event is closed only on an explicit Dispose; the finalizer path skips it.
				if (disposing && ResponseReady != null) {
					ResponseReady.Close();
				}
				disposed = true;
			} catch { }
		}
		~TcpRequestBase() {
			DisposeCore(false);
		}
	}
}
