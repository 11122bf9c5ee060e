using System.Collections.Generic;
using System.Linq;
using httpRes = evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    // Avchat Area Code List Store 모델
    internal class ACCodeListStore : BaseHttpInfoStore<httpRes.VIVChatAcPhoneCodeListResponseEntry>
    {
        /// <summary>
        /// Static, so every instance shares one list; it starts empty rather than null.
        /// </summary>
        public static List<httpRes.PhoneCodeSet> CodeList = new List<httpRes.PhoneCodeSet>();

        // Http 결과의 Save() 구현부. 요청 결과값이 저장 됨.
        internal override void Save(httpRes.VIVChatAcPhoneCodeListResponseEntry resultEntry)
        {
            // Replaces the whole list on each save, so codes dropped by the server disappear.
            CodeList = resultEntry.PhoneCodeList.ToList();
        }
    }
}
