// Names of the fixed contact groups and the log labels of the request kinds.
namespace evlaVo.Messenger.Utility
{
    using System;

    public static class StringTable
    {
        public const string AllGroupName = "All";
        public const string FavoriteGroupName = "Favorites";
        public const string OtherGroupName = "Others";

        public static readonly EnumLabels Entries = new EnumLabels();

        // The label of a request kind is its name.
        public sealed class EnumLabels
        {
            public string this[Enum kind]
            {
                get { return kind == null ? string.Empty : kind.ToString(); }
            }
        }
    }
}
