// The texts of the project's resources that the code reads.
namespace evlaVo.Messenger.SquareApi.Properties
{
    internal static class Resources
    {
        // Push channel of a user's device: {0} user id, {1} device id.
        internal static string PushChannel
        {
            get { return "/push/{0}/{1}"; }
        }

        // The first skin (the default).
        internal static string View_SO_Name_0
        {
            get { return "Default"; }
        }

        // Hour and minute values of a reserved message time that is not set.
        internal static string Msg_URM_disableStartHour
        {
            get { return "--"; }
        }

        internal static string Msg_URM_disableStartMin
        {
            get { return "--"; }
        }

        internal static string Msg_URM_disableEndHour
        {
            get { return "--"; }
        }

        internal static string Msg_URM_disableEndMin
        {
            get { return "--"; }
        }
    }
}
