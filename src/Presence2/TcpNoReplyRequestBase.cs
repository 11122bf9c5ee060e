/*
 * Base for TCP requests that expect no reply. TrySend writes nothing itself; it only runs OnSent
 * and reports success.
 */
using evlaVo.Messenger.SquareApi;

namespace Presence2 {
	internal abstract class TcpNoReplyRequestBase<TRequest> : QueuedRequest<TRequest> where TRequest : IRequest {
		internal TcpNoReplyRequestBase(long uid) : base(uid) {}
		public override bool TrySend(bool highPriority = false) {
			OnSent();
			return true;
		}
		public override void OnSent() {}
	}
}
