/*
 * Formats counts for display. FormatNumber abbreviates with k and M suffixes, keeps fewer decimals
 * as the magnitude grows, and falls back to grouped digits below 10,000. FormatNumberDecimal only
 * groups digits. The int and long overloads follow the same rules. The thresholds test the
 * absolute value, so negatives keep their sign. The patterns use current-culture separators.
 */
using UnityEngine;

namespace Utility
{
    public class StringHelper
    {
        public static string FormatNumber(int num)
        {
            int temp = Mathf.Abs(num);
            if (temp >= 100000000)
            {
                // For example, 123,456,789 gives "123.5M".
                return (num / 1000000.0).ToString("0.#M");
            }
            else if (temp >= 1000000)
            {
                // For example, 2,345,678 gives "2.35M".
                return (num / 1000000.0).ToString("0.##M");
            }
            else if (temp >= 100000)
            {
                // For example, 123,456 gives "123.5k".
                return (num / 1000.0).ToString("0.#k");
            }
            else if (temp >= 10000)
            {
                // For example, 12,340 gives "12.34k".
                return (num / 1000.0).ToString("0.##k");
            }
            // For example, 9,999 gives "9,999".
            return num.ToString("#,0");
        }

        public static string FormatNumber(long num)
        {
            long temp = (long)Mathf.Abs(num);
            if (temp >= 100000000)
            {
                return (num / 1000000.0).ToString("0.#M");
            }
            else if (temp >= 1000000)
            {
                return (num / 1000000.0).ToString("0.##M");
            }
            else if (temp >= 100000)
            {
                return (num / 1000.0).ToString("0.#k");
            }
            else if (temp >= 10000)
            {
                return (num / 1000.0).ToString("0.##k");
            }
            return num.ToString("#,0");
        }

        public static string FormatNumberDecimal(int num)
        {
            // The "#,##" pattern prints nothing for zero, so zero is returned as "0" here; 1234567
            // gives "1,234,567".
            if (num == 0)
                return "0";

            const string encoding = "#,##";
            return num.ToString(encoding);
        }

        public static string FormatNumberDecimal(long num)
        {
            if (num == 0)
                return "0";

            const string encoding = "#,##";
            return num.ToString(encoding);
        }
    }
}
