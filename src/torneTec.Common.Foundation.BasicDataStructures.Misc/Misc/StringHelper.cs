/*
 * Extension that shortens a string to its head and tail around a substitute; null and short
 * strings are returned unchanged.
 */
namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    public static class StringHelper
    {
        public static string LimitLength(this string s, int maxStartLength, int maxEndLength = 0, string substitute = "...")
        {
            if (s == null)
            {
                return s;
            }

            var maxLength = maxStartLength + maxEndLength + substitute.Length;

            if (s.Length <= maxLength)
            {
                return s;
            }

            // Example: a 20-character string with limits 5 and 3 exceeds 11, giving the first 5
            // characters, "..." and the last 3.
            return s.Substring(0, maxStartLength) + substitute + s.Substring(s.Length - maxEndLength);
        }
    }
}
