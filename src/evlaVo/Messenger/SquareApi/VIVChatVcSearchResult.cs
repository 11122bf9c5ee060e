/*
 * Wraps a list of VCDeviceEntry search results; the constructor is internal and leaves the list
 * empty.
 */
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi
{
    public class VIVChatVcSearchResult
    {

        public List<VCDeviceEntry> SearchResultList = new List<VCDeviceEntry>();


        internal VIVChatVcSearchResult()
        {
           
        }
    }
}
