/*
 * Requests the server's current time and logs whether the reply reports success. SetPayload stores
 * the reply and sets ResultCode to SUCCESS without reading the reply's own code. It always signals
 * ResponseReady in its finally block, so a waiting caller is released even when the cast throws.
 */
using System;
using Google.ProtocolBuffers;

using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;


namespace Presence2
{
    internal class CurrentTimeHandler : TcpRequestBase<CurrentTimeRequest2, CurrentTimeResponse>
    {
        internal CurrentTimeHandler()
        {
            Request = new CurrentTimeRequest2(Id);
            
            Reply = new CurrentTimeResponse();
        }

        public override void SetPayload(IMessageLite payload)
        {
			try {
            Reply.Message = (CurrentTimeReply)payload;
            ResultCode = TcpResultCode.SUCCESS;
			}
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
            finally
            {
                ResponseReady.Set();
            }
        }

        public override void OnSent()
        {
			// The reply's own result code is checked here. Any exception raised while reading the
			// reply is caught and logged, not passed on.
			try {
            var result = Reply.Message.Result;
            var resultCode = (TcpResultCode)Reply.Message.Result.Code;
            if(resultCode == TcpResultCode.SUCCESS)
            {
                AppLog.Info(StringResources.ReadPrefixedString(165339));
            } else {
                AppLog.Info(StringResources.ReadPrefixedString(165402), (TcpResultCode)result.Code, result.Msg);
            }
			}catch(Exception ex)
			{
				AppLog.Error(ex.ToString());
			}
        }
    }
}
