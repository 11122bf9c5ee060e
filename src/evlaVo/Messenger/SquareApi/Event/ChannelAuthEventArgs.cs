/*
 * Carries only whether channel authentication succeeded.
 */
using System;

namespace evlaVo.Messenger.SquareApi.Event
{
    public class ChannelAuthEventArgs : EventArgs
    {
        public bool Success;

        internal ChannelAuthEventArgs(bool success)
        {
            Success = success;
        }
    }
}
