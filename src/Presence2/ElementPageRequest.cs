/*
 * Fetches one page of a poll's receiver list and raises RespondentPollDone on SquareApiManager
 * with the converted endpoint ids of that page plus the paging totals.
 */
using System.Collections.Generic;
using System.Net;

using evlaVo.Messenger.Utility.Helper.Pattern;

using evlaVo.Messenger.SquareApi;

namespace Presence2
{
	/// <summary>
	/// ElementPageRequest 을 정의함 [poll]
	/// </summary>
	internal class ElementPageRequest : ApiRequestBase<SearchRequest, ElementPageEntry>
	{
		#region [필드 및 속성 선언]

		/// <summary>
		/// Kept so the result event can be tagged with the sender it was requested for.
		/// </summary>
		private string _senderKey = string.Empty;

		#endregion

		#region [내부 사용]

		#region [ElementPageRequest]
		/// <summary>
		/// ElementPageRequest 생성자
		/// </summary>
		/// <param name="srvyId"></param>
		/// <param name="cnvtNo"></param>
		/// <param name="cnvtEpid"></param>
		/// <param name="senderKey"></param>
		/// <param name="page"></param>
		internal ElementPageRequest(string srvyId, string cnvtNo, string cnvtEpid, string senderKey, int page)
		{
			Mode = RequestKind.GetPollReceiverList;
			Request = new SearchRequest(srvyId, cnvtNo, cnvtEpid, senderKey, page);

			this._senderKey = senderKey;

		}

		protected override bool OnResult(ElementPageEntry message)
		{
			// A 204 response ends handling with true and raises no event, so listeners hear
			// nothing for an empty page.
			if (this.StatusCode == HttpStatusCode.NoContent)
			{
				return true;
			}

			// Keeps the server's element order; a page of three elements yields a list of three
			// cnvtEpid values.
			List<string> convertedEpidList = new List<string>();
			foreach (ElementPageEntry.element element in message.elements)
			{
				convertedEpidList.Add(element.cnvtEpid);
			}

			SingletonLazy<SquareApiManager>.Instance.RaiseRespondentPollDone(this._senderKey, message.totalElements, convertedEpidList, message.pageNumber, message.totalPages);

			return true;
		}
		#endregion

		#endregion
	}
}
