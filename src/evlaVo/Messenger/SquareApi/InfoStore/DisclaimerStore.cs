/*
 * Keeps the last disclaimer response in one static field and builds an acceptance reply from it.
 * Save replaces the stored entry unless it is given null, and GetDisclaimer returns the stored
 * entry as it is.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Persistance;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class DisclaimerStore : BaseHttpInfoStore<DisclaimerResponseEntry>
    {
        private static DisclaimerResponseEntry _disclaimerStore = new DisclaimerResponseEntry();

        internal override void Save(DisclaimerResponseEntry resultEntry)
        {
            if (resultEntry == null)
            {
                return;
            }

            _disclaimerStore = new DisclaimerResponseEntry();
            _disclaimerStore = resultEntry;
        }

        internal static DisclaimerResponseEntry GetDisclaimer()
        {
            return _disclaimerStore;
        }

        /// <summary>
        /// Builds an acceptance with the stored DisclaimerID and four content items, Type "1" to
        /// "4", each accepted, because the loop bound 5 is exclusive. If no ID is stored,
        /// SquareApiManager is called first, and the ID copied is then read from the static field.
        /// </summary>
        internal static DisclaimerAccept SetDisclaimer()
        {
            DisclaimerAccept acceptDisclaimer = new DisclaimerAccept();

            if (string.IsNullOrEmpty(_disclaimerStore.DisclaimerID))
            {
                var disclaimer = evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<SquareApiManager>.Instance.GetDisclaimer();
            }

            acceptDisclaimer.DisclaimerID = _disclaimerStore.DisclaimerID;
            acceptDisclaimer.Content = new List<DisclaimerContentAccpet>();

            for (int i = 1; i < 5; i++)
            {
                acceptDisclaimer.Content.Add(new DisclaimerContentAccpet()
                {
                    Type = i.ToString(),
                    Accept = true
                });
            }

            return acceptDisclaimer;
        }
    }
}
