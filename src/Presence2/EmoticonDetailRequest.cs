/*
 * Fetches one emoticon's detail by id and lets StoreBackedRequest handle it with
 * EmoticonDetailDownlaodStore after stamping the requested id onto the entry.
 */
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2
{
    /// <summary>
    /// EmoticonDetailRequest 을 정의함 [emoticon]
    /// </summary>
    internal class EmoticonDetailRequest : StoreBackedRequest<GetByIdRequest, EmoticonDetailEntry2, EmoticonDetailDownlaodStore>
    {
		#region [필드 및 속성 선언]

		private long _emoticonId;

		#endregion


		#region [내부 사용]

		#region [EmoticonDetailRequest]
		/// <summary>
		/// EmoticonDetailRequest 생성자
		/// </summary>
		internal EmoticonDetailRequest(long emoticonId)
		{
			_emoticonId = emoticonId;
			Mode = RequestKind.GetEmoticonDetail;
			Request = new GetByIdRequest(emoticonId);
		}

		protected override bool OnResult(EmoticonDetailEntry2 message)
		{
			// Set before the base call so the handled entry carries the id this request was built
			// with.
			message.EmoticonId = _emoticonId;
			return base.OnResult(message);
		}
		#endregion

		#endregion
	}
}
