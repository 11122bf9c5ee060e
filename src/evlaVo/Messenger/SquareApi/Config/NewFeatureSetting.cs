/*
 * Keeps a feature flag in a static dictionary shared by every instance, so a change made through
 * any object shows up in all of them.
 */
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi.Config
{
    public class NewFeatureSetting
    {
        public NewFeatureSetting()
        {
            // Since the store is static, each new instance resets the shared flag to false for all
            // existing objects.
            UsedReservationMessage = false;
        }

        /// <summary>
        /// The key must match the property's string, or the getter throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, bool> FeaturesInPlusBtn = new Dictionary<string, bool>
        {
            {"UsedReservationMessage", false}
        };

        public bool UsedReservationMessage
        {
            get
            {
                return FeaturesInPlusBtn["UsedReservationMessage"];
            }

            set
            {
                FeaturesInPlusBtn["UsedReservationMessage"] = value;
            }
        }
    }
}
