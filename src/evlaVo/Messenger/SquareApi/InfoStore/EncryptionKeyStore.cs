/*
 * Holds the two keys from the latest keys response in static fields shared by all callers. Save
 * overwrites both, taking the encryption key from SystemKey, and a null response leaves them
 * unchanged. Clear sets both to null.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Log;
using System.Security.Cryptography;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class EncryptionKeyStore : BaseHttpInfoStore<GetKeysResponseEntry>
    {
        public static string EncryptionKey;
        public static string ChannelAuthKey;
        internal static void Clear()
        {
            EncryptionKey = null;
            ChannelAuthKey = null;
        }
        internal override void Save(GetKeysResponseEntry resultEntry)
        {
            if (resultEntry == null)
            {
                return;
            }
            EncryptionKeyStore.ChannelAuthKey = resultEntry.ChannelAuthKey;
            EncryptionKeyStore.EncryptionKey = resultEntry.SystemKey;

        }
    }
}
