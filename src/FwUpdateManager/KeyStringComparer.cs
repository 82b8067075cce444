/*
 * Orders strings so that runs of digits compare by numeric value and all other characters compare
 * one by one by their char code, so that "1.2.10" sorts after "1.2.9". Two strings that differ
 * only in leading zeros, such as "01" and "1", compare equal.
 */
using System.Collections.Generic;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// Orders release and archive keys by their version ("2026-A", "1.2.10" after "1.2.9"):
    /// digit runs compare by number, everything else by ordinal text.
    /// </summary>
    public class KeyStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            // A null string sorts before any non-null string, and two nulls compare equal.
            if (x == null || y == null)
                return string.CompareOrdinal(x, y);
            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int si = i, sj = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    // Both digit runs are consumed before they are compared. For "1.2.10" against
                    // "1.2.9", the runs 1 and 2 tie, then 10 against 9 gives a positive result.
                    int c = decimal.Parse(x.Substring(si, i - si)).CompareTo(decimal.Parse(y.Substring(sj, j - sj)));
                    if (c != 0)
                        return c;
                }
                else
                {
                    if (x[i] != y[j])
                        return x[i].CompareTo(y[j]);
                    i++;
                    j++;
                }
            }
            // When one string runs out, the string with less text left sorts first, so "1.2" comes
            // before "1.2.1".
            return (x.Length - i).CompareTo(y.Length - j);
        }
    }
}
