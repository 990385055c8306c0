/*
 * Formats byte counts as readable sizes in the current culture: DecimalByteSize divides by 1000
 * and uses single-letter suffixes, and BinaryByteSize divides by 1024 and uses two-letter ones.
 * The shorter overloads default to a maximum factor of 8 and zero decimal places.
 */
using System;
using System.Globalization;
using System.Text;

namespace Beldemex.Library
{
    public static class Utility
    {
        static string[] iecByteSizeSuffixes = { "B  ", "KiB", "MiB", "GiB", "TiB", "PiB", "EiB", "ZiB", "YiB" };
        static string[] byteSizeSuffixes = { "B ", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
        static string[] bitSizeSuffixes = { "b", "K", "M", "G", "T", "P", "E", "Z", "Y" };

        public static string DecimalByteSize(ulong bytes)
        {
            return DecimalByteSize(bytes, 8);
        }

        public static string DecimalByteSize(ulong bytes, int maxFactor)
        {
            return DecimalByteSize(bytes, maxFactor, 0);
        }

        /// <summary>
        /// The loop only picks the suffix, stopping at maxFactor; the shown value is recomputed
        /// from the full count so it keeps its fraction. Example: 1,234,567 with two digits gives
        /// factor 2, Round(1.234567, 2) = 1.23 and "1.23 M".
        /// </summary>
        public static string DecimalByteSize(ulong bytes, int maxFactor, int significantDigits)
        {
            if (maxFactor > bitSizeSuffixes.Length)
                throw new ArgumentOutOfRangeException("maxFactor");

            int factor = 0;
            var size = bytes;
            var displayFactor = bitSizeSuffixes[factor];

            while (size >= 1000 && factor < maxFactor)
            {
                size = size / 1000;
                displayFactor = bitSizeSuffixes[++factor];
            }

            var displaySize = Math.Round(bytes / Math.Pow(1000, factor), significantDigits);

            // One zero is appended after the decimal point for each significant digit, so 0 shows
            // no fractional digits; 5,000,000 bytes with maxFactor 1 stops at "K" and shows the
            // grouped value 5,000.
            var format = new StringBuilder("{0:#,##0.");

            for (int x = 0; x < significantDigits; ++x)
                format.Append("0");

            format.Append("} {1}");

            return string.Format(CultureInfo.CurrentCulture, format.ToString(), displaySize, displayFactor);
        }

        public static string BinaryByteSize(ulong bytes)
        {
            return BinaryByteSize(bytes, 8);
        }

        public static string BinaryByteSize(ulong bytes, int maxFactor)
        {
            return BinaryByteSize(bytes, maxFactor, 0);
        }

        public static string BinaryByteSize(ulong bytes, int maxFactor, int significantDigits)
        {
            if (maxFactor > byteSizeSuffixes.Length)
                throw new ArgumentOutOfRangeException("maxFactor");

            int factor = 0;
            var size = bytes;
            var displayFactor = byteSizeSuffixes[factor];

            // Example: 1536 bytes with one digit passes the loop once, giving "KB", and 1536 /
            // 1024 = 1.5 is shown as "1.5 KB".
            while (size >= 1024 && factor < maxFactor)
            {
                size = size / 1024;
                displayFactor = byteSizeSuffixes[++factor];
            }

            var displaySize = Math.Round(bytes / Math.Pow(1024, factor), significantDigits);

            var format = new StringBuilder("{0:#,##0.");

            for (int x = 0; x < significantDigits; ++x)
                format.Append("0");

            format.Append("} {1}");

            return string.Format(CultureInfo.CurrentCulture, format.ToString(), displaySize, displayFactor);
        }
    }
}
