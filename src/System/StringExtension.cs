// string.Contains(string, StringComparison), which .NET Framework 4.8 lacks.
namespace System
{
    public static class StringExtension
    {
        public static bool Contains(this string source, string value, StringComparison comparisonType)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return source.IndexOf(value, comparisonType) >= 0;
        }
    }
}
