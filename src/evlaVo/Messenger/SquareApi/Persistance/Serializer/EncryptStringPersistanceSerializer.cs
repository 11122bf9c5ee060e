// Stores a string encrypted with the application's local key (Base64 text). Deserialize
// returns null for text that does not decrypt.
namespace evlaVo.Messenger.SquareApi.Persistance.Serializer
{
    using System;
    using evlaVo.Messenger.Utility.Encryption;
    using Presence2;

    public class EncryptStringPersistanceSerializer : IPersistanceSerializer
    {
        public object Serialize(object item)
        {
            return item == null ? null : EntryCrypto.Encrypt(Convert.ToString(item), Key.EvlaVo);
        }

        public object Deserialize(object value)
        {
            return value == null || value == DBNull.Value ? null : EntryCrypto.Decrypt(Convert.ToString(value), Key.EvlaVo);
        }
    }
}
