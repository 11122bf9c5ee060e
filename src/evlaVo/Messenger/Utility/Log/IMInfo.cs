// Result data types of the IM (contact/chat) HTTP requests.
namespace evlaVo.Messenger.Utility.Log
{
    public static class IMInfo
    {
        // The reply carries its data in the response body.
        public const int N_EMM_RESULT_DATA_TYPE_RET_BODY = 1;
    }
}
