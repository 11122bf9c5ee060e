namespace Presence2
{
    using System;
    using System.Net;

    /// <summary>
    /// Reads the error text that ApiRequestBase hands to HandleErrorBody. When no HTTP response came
    /// back, that text is the name of the WebExceptionStatus; these helpers recognise it. Several
    /// names exist because the handlers call the same checks under different names.
    /// </summary>
    internal static class NetworkErrorClassifier
    {
        internal static bool IsNetworkError(string message)
        {
            WebExceptionStatus status;
            return TryGetStatus(message, out status);
        }

        internal static bool IsConnectionError(string message) => IsNetworkError(message);

        internal static bool IsWebException(string message) => IsNetworkError(message);

        internal static bool IsWebError(string message) => IsNetworkError(message);

        /// <summary>
        /// True when the text names one of the given statuses.
        /// </summary>
        internal static bool HasStatus(string message, params WebExceptionStatus[] statuses)
        {
            WebExceptionStatus status;
            return TryGetStatus(message, out status) && Array.IndexOf(statuses, status) >= 0;
        }

        internal static bool CheckExceptionProgress(string message, params WebExceptionStatus[] statuses) => HasStatus(message, statuses);

        internal static bool IsContain(string message, params WebExceptionStatus[] statuses) => HasStatus(message, statuses);

        // Only an exact status name counts, so numbers and response bodies are never taken for one.
        private static bool TryGetStatus(string message, out WebExceptionStatus status)
        {
            status = WebExceptionStatus.Success;
            return message != null
                && Array.IndexOf(Enum.GetNames(typeof(WebExceptionStatus)), message) >= 0
                && Enum.TryParse(message, out status)
                && status != WebExceptionStatus.Success;
        }
    }
}
