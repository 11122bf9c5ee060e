/*
 * Returns the current local file time plus an atomically incremented counter, so reads within one
 * tick still differ.
 */
namespace evlaVo.Messenger.SquareApi.Util
{
    using System;
    using System.Threading;

    public static class UniqueId
    {
        private static long counter;

        public static long Value
        {
            get
            {
                return System.DateTime.Now.ToFileTime() + Interlocked.Increment(ref UniqueId.counter);
            }
        }
    }
}
