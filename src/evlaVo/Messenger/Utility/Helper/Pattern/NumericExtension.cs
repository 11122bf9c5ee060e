// Database and JSON values read as plain types; null and DBNull read as 0, false or "".
namespace evlaVo.Messenger.Utility.Helper.Pattern
{
    using System;
    using System.Globalization;

    public static class NumericExtension
    {
        public static long AsLong(this object value)
        {
            if (value == null || value is DBNull)
            {
                return 0L;
            }

            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        public static string AsString(this object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        // Booleans, numbers (non-zero) and the texts "true", "1", "y" and "yes" read as true.
        public static bool AsBool(this object value)
        {
            if (value == null || value is DBNull)
            {
                return false;
            }

            if (value is bool)
            {
                return (bool)value;
            }

            string text = AsString(value).Trim();
            long number;
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number != 0;
            }

            return text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("y", StringComparison.OrdinalIgnoreCase)
                || text.Equals("yes", StringComparison.OrdinalIgnoreCase);
        }
    }
}
