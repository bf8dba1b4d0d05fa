/*
 * Holds static purchase flags and a catalog table; Reset replaces the table with a 30-by-3 grid of
 * empty strings.
 */
using UnityEngine;

namespace Master
{
    public class UseIAP
    {
        public static bool isReady = false;
        public static bool isStart = false;
        public static string[,] catalogs = null;

        public static void Reset()
        {
            catalogs = new string[30, 3];

            for (int j = 0; j < 30; j++)
                for (int c = 0; c < 3; c++)
                    catalogs[j, c] = string.Empty;
        }
    }
}
