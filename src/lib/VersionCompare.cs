/*
 * Compares dotted version strings part by part and returns true when the first is later than or
 * equal to the second.
 */
using System;

namespace lib
{
    public class VersionCompare
    {
        public static bool IsVersionLater(string v1, string v2)
        {
            string[] vStr1 = v1.Split('.');
            string[] vStr2 = v2.Split('.');

            int maxELength = Math.Max(vStr1.Length, vStr2.Length);

            int[] n1 = new int[maxELength];
            int[] n2 = new int[maxELength];

            Array.Clear(n1, 0, maxELength);
            Array.Clear(n2, 0, maxELength);

            int n = 0;

            foreach (string v in vStr1)
            {
                // A part that is not a number becomes -999 and is skipped when comparing. Missing
                // trailing parts stay 0, so "1.2" equals "1.2.0".
                if (!System.Int32.TryParse(v, out n1[n]))
                    n1[n] = -999;


                n++;
            }

            n = 0;

            foreach (string v in vStr2)
            {
                if (!System.Int32.TryParse(v, out n2[n]))
                    n2[n] = -999;


                n++;
            }

            // The first differing numeric part decides: "1.2.10" against "1.2.9" compares 10 with
            // 9 and returns true. Equal versions also return true.
            for (int i = 0; i < maxELength; i++)
            {
                if (n1[i] == -999 || n2[i] == -999)
                    continue;

                if (n1[i] < n2[i]) return false;
                if (n1[i] > n2[i]) return true;
            }

            return true;
        }
    }
}
