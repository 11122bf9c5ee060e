/*
 * Requests the disclaimer with a SessionInitRequest body; response handling comes entirely from
 * StoreBackedRequest with DisclaimerStore, as no handler is overridden.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2
{
	/// <summary>
	/// DisclaimerRequest 을 정의함 [disclaimer]
	/// </summary>
	internal class DisclaimerRequest : StoreBackedRequest<SessionInitRequest, DisclaimerResponseEntry, DisclaimerStore>
	{
		#region [내부 사용]

		#region [DisclaimerRequest]
		/// <summary>
		/// DisclaimerRequest 생성자
		/// </summary>
		internal DisclaimerRequest()
		{
			Mode = RequestKind.GetDisclaimer;
			Request = new SessionInitRequest();
		}
		#endregion

		#endregion
	}
}
