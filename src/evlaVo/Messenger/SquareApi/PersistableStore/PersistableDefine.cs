// Tables of the contact stores.
namespace evlaVo.Messenger.SquareApi.PersistableStore
{
    internal static class PersistableDefine
    {
        // Address-book contacts and the user's own contact.
        public const string CONTACT_TABLE_NAME = "Contact";

        // Temporary contacts met in chats but not in the address book.
        public const string VIRTUAL_CONTACT_TABLE_NAME = "VirtualContact";
    }
}
