/*
 * Holds five string keys for image variants: a set, detail and list thumbnails, and hover and
 * normal tab images.
 */
namespace Presence2
{
    internal class ImageKeys
    {
        internal const string SetKey = "set";
        internal const string DetailThumbKey    = "detail_thumb";
        internal const string ListThumbKey      = "list_thumb";
        internal const string HoverTabKey = "hover_tab";
        internal const string NormalTabKey = "normal_tab";
    }
}
