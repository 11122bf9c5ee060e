/*
 * Keeps the service desk list from the latest response in a static field, replacing any earlier
 * list; a null response leaves the field unchanged.
 */
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class ServicedeskInfoStore : BaseHttpInfoStore<ServicedeskInfoResponseEntry>
    {
        public static IEnumerable<ServicedeskEntry> ServicedeskInfos;

        internal override void Save(ServicedeskInfoResponseEntry resultEntry)
        {
            if (resultEntry == null)
                return;

            ServicedeskInfos = resultEntry.Servicedesk;
        }
    }
}
