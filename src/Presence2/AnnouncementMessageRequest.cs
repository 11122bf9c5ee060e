/*
 * Fetches one announcement message by its id and, when the response carries an entry, saves it to
 * AnnouncementMessageStore.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2
{
	/// <summary>
	/// AnnouncementMessageRequest 을 정의함 [announcement]
	/// </summary>
	internal class AnnouncementMessageRequest : ApiRequestBase<ResourceByIdRequest, AnnouncementMessageEntry>
	{
		#region [내부 사용]

		#region [AnnouncementMessageRequest]
		/// <summary>
		/// AnnouncementMessageRequest 생성자
		/// </summary>
		/// <param name="announcementId"></param>
		internal AnnouncementMessageRequest(long announcementId)
		{
			Mode = RequestKind.GetAnnouncementMessage;
			Request = new ResourceByIdRequest(announcementId);
		}
		#endregion

		protected override bool OnResult(AnnouncementMessageEntry message)
		{
			bool hasData = base.OnResult(message);

			// A null entry still counts as handled: true is returned and nothing is saved, so the
			// store keeps whatever it held before.
			if (message == null)
			{
				return true;
			}

			AnnouncementMessageStore.Save(message);
			return true;
		}

		#endregion
	}
}
