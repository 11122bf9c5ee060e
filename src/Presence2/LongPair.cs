namespace Presence2
{
    /// <summary>
    /// An immutable pair of values, e.g. a message ID and its sent time.
    /// </summary>
    internal sealed class LongPair<TFirst, TSecond>
    {
        internal LongPair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        internal TFirst First { get; private set; }
        internal TSecond Second { get; private set; }
    }
}
