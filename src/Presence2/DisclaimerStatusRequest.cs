/*
 * Sends the disclaimer-accept call and, like DisclaimerRequest, leaves all response handling to
 * StoreBackedRequest with DisclaimerStore, so both requests feed the same store type.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2
{
	/// <summary>
	/// DisclaimerStatusRequest 을 정의함 [disclaimer]
	/// </summary>
	internal class DisclaimerStatusRequest : StoreBackedRequest<DisclaimerAcceptRequest, DisclaimerResponseEntry, DisclaimerStore>
	{
		#region [내부 사용]

		#region [DisclaimerStatusRequest]
		/// <summary>
		/// DisclaimerStatusRequest 생성자
		/// </summary>
		internal DisclaimerStatusRequest()
		{
			Mode = RequestKind.AcceptDisclaimer;
			Request = new DisclaimerAcceptRequest();
		}
		#endregion

		#endregion
	}
}
