// Log texts of the contact and log-on operations (composite formats).
namespace evlaVo.Messenger.Utility.Log
{
    public static class CsResource
    {
        public const string MESSENGER_LOGON = "Messenger log on";
        public const string MESSENGER_REMOVE_CONTACTS = "Remove {0} contact(s)";
        public const string MESSENGER_REMOVE_CONTACTS_FORM_GROUP = "Remove {0} contact(s) from group {1}";
        public const string MESSENGER_NOT_FIND_VIP_USER = "VIP user {0} not found";
        public const string MESSENGER_NOT_FIND_KEYWORD = "Keyword {0} not found";
    }
}
