using System.Collections.Generic;

namespace QuateVik.Lib.Others
{
    /// <summary>
    /// Orders sheet numbers: runs of digits are compared by their value and the rest as text, so
    /// "A2" comes before "A10".
    /// </summary>
    public class SemiNumericComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            if (x == null || y == null) return string.CompareOrdinal(x, y);
            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                var digits = char.IsDigit(x[i]) && char.IsDigit(y[j]);
                var runX = Run(x, ref i, digits);
                var runY = Run(y, ref j, digits);
                if (digits)
                {
                    // Leading zeros aside, a longer run of digits is a larger number.
                    runX = runX.TrimStart('0');
                    runY = runY.TrimStart('0');
                    if (runX.Length != runY.Length) return runX.Length.CompareTo(runY.Length);
                }

                var result = string.CompareOrdinal(runX, runY);
                if (result != 0) return result;
            }

            return (x.Length - i).CompareTo(y.Length - j);
        }

        /// <summary>
        /// The run of digits, or of other characters, that starts at index, which moves past it.
        /// </summary>
        private static string Run(string text, ref int index, bool digits)
        {
            var start = index;
            while (index < text.Length && char.IsDigit(text[index]) == digits) index++;
            return text.Substring(start, index - start);
        }
    }
}
