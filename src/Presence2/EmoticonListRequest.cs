/*
 * Requests the emoticon list and, when StoreBackedRequest's handling with EmoticonDownloadStore
 * reports data, forwards the entry to SquareApiManager together with the background flag given at
 * construction.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;

using evlaVo.Messenger.Utility.Helper.Pattern;

namespace Presence2
{
		/// <summary>
		/// EmoticonListRequest 을 정의함 [emoticon]
		/// </summary>
		internal class EmoticonListRequest : StoreBackedRequest<GetAppInfoRequest, GetEmoticonListResponseEntry, EmoticonDownloadStore>
		{
				#region [필드 및 속성 선언]

				/// <summary>
				/// Only passed through to HandleEmoticonListResponse; it does not change the
				/// request.
				/// </summary>
				private bool _isBackground;

				#endregion


				#region [내부 사용]
				#region [EmoticonListRequest]
				/// <summary>
				/// EmoticonListRequest 생성자
				/// </summary>
				internal EmoticonListRequest(bool isBackground)
				{
						Mode = RequestKind.GetEmoticonList;
						Request = new GetAppInfoRequest();
						_isBackground = isBackground;
				}
				#endregion

				protected override bool OnResult(GetEmoticonListResponseEntry message)
				{
						bool hasData = base.OnResult(message);

						// When the base reports no data, the manager is never called and false is
						// returned.
						if (hasData)
						{
								SingletonLazy<SquareApiManager>.Instance.HandleEmoticonListResponse(message, _isBackground);
								return true;
						}

						return false;
				}

		}
		#endregion
}
