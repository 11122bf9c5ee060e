/*
 * Holds the conversation user-list display preferences with their defaults.
 * ConversationUserSetting builds its ConversationUserListOption in its constructor, so a freshly
 * created setting has a non-null nested option until a caller assigns something else.
 */
namespace evlaVo.Messenger.SquareApi.Config
{
    public class ConversationUserSetting
    {
        public ConversationUserSetting()
        {
            this.ConversationUserList = new ConversationUserListOption();
        }
        public ConversationUserListOption ConversationUserList { get; set; }
    }

    public class ConversationUserListOption
    {
        public ConversationUserListOption()
        {
            this.IsViewSimple = false;
            this.IsBookMark = true;
            this.IsShowDepartment = false;
            this.IsShowDepartmentForSEM = true;
            this.IsWithGlobalName = true;
            this.IsSortByDefaultPresence = true;
            this.IsAllGroup = true;
            // Of the three name-display flags, only IsLocalAndGlobalName starts true; nothing here
            // enforces a single choice when they are changed later.
            this.IsLocalAndGlobalName = true;
            this.IsLocalName = false;
            this.IsGlobalName = false;
        }

        public bool IsViewSimple { get; set; }
        public bool IsBookMark { get; set; }
        public bool IsShowDepartment { get; set; }
        public bool IsShowDepartmentForSEM { get; set; }
        /// <summary>
        /// Not assigned in the constructor, so it starts at the bool default of false.
        /// </summary>
        public bool IsViewDepartment { get; set; }
        public bool IsWithGlobalName { get; set; }
        public bool IsLocalAndGlobalName { get; set; }
        public bool IsLocalName { get; set; }
        public bool IsGlobalName { get; set; }
        public bool IsSortByDefaultPresence { get; set; }
        public bool IsAllGroup { get; set; }
    }
}
