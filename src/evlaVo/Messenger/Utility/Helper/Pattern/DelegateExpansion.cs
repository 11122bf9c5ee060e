// Raises an event on each subscriber's own thread when the subscriber is a Control (ISynchronizeInvoke).
namespace evlaVo.Messenger.Utility.Helper.Pattern
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using evlaVo.Messenger.Utility.Log;

    public static class DelegateExpansion
    {
        // Calls every subscriber of handler with (sender, e). A subscriber whose target needs
        // invoking is called through Invoke when synchronous is true (waiting for it), else
        // posted with BeginInvoke. Returns the result of the last subscriber called synchronously.
        public static object CrossInvoke(this Delegate handler, object sender, object e, bool synchronous = false)
        {
            if (handler == null)
            {
                return null;
            }

            object result = null;
            foreach (Delegate subscriber in handler.GetInvocationList())
            {
                object[] args = { sender, e };
                ISynchronizeInvoke target = subscriber.Target as ISynchronizeInvoke;
                try
                {
                    if (target != null && target.InvokeRequired)
                    {
                        if (synchronous)
                        {
                            result = target.Invoke(subscriber, args);
                        }
                        else
                        {
                            target.BeginInvoke(subscriber, args);
                        }
                    }
                    else
                    {
                        result = subscriber.DynamicInvoke(args);
                    }
                }
                catch (TargetInvocationException ex)
                {
                    AppLog.Error("CrossInvoke {0}: {1}", subscriber.Method.Name, ex.InnerException);
                }
            }

            return result;
        }
    }
}
