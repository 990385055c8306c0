namespace Beldemex.Library
{
    public class ByteSizing
    {
        /// <summary>
        /// Each member is 1024 times the one before, so Exabyte is 2^60 and still fits the long
        /// base type.
        /// </summary>
        public enum ByteSizes : long
        {
            [Abbreviation("B")]
            Byte = 1,
            [Abbreviation("KB")]
            Kilobyte = Byte * 1024,
            [Abbreviation("MB")]
            Megabyte = Kilobyte * 1024,
            [Abbreviation("GB")]
            Gigabyte = Megabyte * 1024,
            [Abbreviation("TB")]
            Terrabyte = Gigabyte * 1024,
            [Abbreviation("PB")]
            Petabyte = Terrabyte * 1024,
            [Abbreviation("EB")]
            Exabyte = Petabyte * 1024
        }

        /// <summary>
        /// Determines the biggest <see cref="ByteSizes"/> that the provided value 
        /// is bigger than.
        /// </summary>
        /// <param name="value">The value to compare against.</param>
        /// <returns>The biggest <see cref="ByteSizes"/> that the <paramref name="value"/>
        /// is more than.</returns>
        public static ByteSizes BiggestByteSize(long value)
        {
            // The checks use strict "greater than" and go from largest down, so exactly 1024 stays
            // in Byte ("1,024 B"). Zero and negative values also fall through to Byte.
            if (value > (long)ByteSizes.Exabyte)
            {
                return ByteSizes.Exabyte;
            }
            if (value > (long)ByteSizes.Petabyte)
            {
                return ByteSizes.Petabyte;
            }
            if (value > (long)ByteSizes.Terrabyte)
            {
                return ByteSizes.Terrabyte;
            }
            if (value > (long)ByteSizes.Gigabyte)
            {
                return ByteSizes.Gigabyte;
            }
            if (value > (long)ByteSizes.Megabyte)
            {
                return ByteSizes.Megabyte;
            }
            if (value > (long)ByteSizes.Kilobyte)
            {
                return ByteSizes.Kilobyte;
            }
            return ByteSizes.Byte;
        }

        /// <summary>
        /// Formats the bytes to a human readable format without decimals.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>A human readable format representing the byte value.</returns>
        public static string Abbreviate(long value) => Abbreviate(value, BiggestByteSize(value), 0);

        /// <summary>
        /// Formats the bytes to a human readable format with a specified number of decimals.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="decimals">The number of decimals to use.</param>
        /// <returns>A human readable format representing the byte value.</returns>
        public static string Abbreviate(long value, int decimals) => Abbreviate(value, BiggestByteSize(value), decimals);

        /// <summary>
        /// Formats the bytes to a human readable format with no decimals and specified <see cref="ByteSizes"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="size">The maximum byte size to use.</param>
        /// <returns>A human readable format representing the byte value.</returns>
        public static string Abbreviate(long value, ByteSizes size) => Abbreviate(value, size, 0);

        /// <summary>
        /// Formats the bytes to a human readable format with a specified number of decimals and
        /// specified <see cref="ByteSizes"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="size">The maximum byte size to use.</param>
        /// <param name="decimals">The number of decimals to use.</param>
        /// <returns>A human readable format representing the byte value.</returns>
        public static string Abbreviate(long value, ByteSizes size, int decimals)
        {
            // Floating-point division keeps the fraction, e.g. 1536 with Kilobyte and 1 decimal
            // gives 1.5, formatted as "1.5 KB".
            double v = (double)value / (long)size;

            // Doubled braces escape literal braces, so 2 decimals gives the format "{0:n2} {1}".
            // The "n" format adds group separators for the current culture.
            string format = $"{{0:n{decimals}}} {{1}}";

            return string.Format(format, v, AbbreviationAttribute.GetAttribute(size).Abbreviation);
        }
    }
}
