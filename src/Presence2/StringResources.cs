// Stand-in for the project's hidden string table, whose data is not in the tree.
// Every look-up answers "s" followed by its id (invariant decimal): both sides of a
// conversation that compare such strings still agree, and no text is recovered.
namespace Presence2
{
    using System.Globalization;

    internal static class StringResources
    {
        internal static string ReadPrefixedString(int id)
        {
            return "s" + id.ToString(CultureInfo.InvariantCulture);
        }

        internal static string GetString2(int id)
        {
            return "s" + id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
