// Fixed key names for locally encrypted values.
namespace evlaVo.Messenger.Utility.Encryption
{
    public static class Key
    {
        // Key of the values the application stores for itself (config file entries).
        public const string EvlaVo = "evlaVo.Messenger";
    }
}
