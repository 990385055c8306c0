using System;
using System.Globalization;
using System.Windows.Data;
using ScanningClient.Properties;

namespace ScanningClient.Converters
{
    /// <summary>
    /// Converter for changing an int converted to a string.
    /// </summary>
    public class MillisecondsToStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert an int to a string.
        /// </summary>
        /// <param name="value">The int value to be converted.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>A string of the number and a unit for the number.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int intValue = (int)value;
            string stringWithUnit;

            // Values below 1000 show as whole milliseconds. Larger values become seconds rounded
            // to one decimal place: 1549 shows as 1.5 seconds and 1550 as 1.6. Negative values
            // always take the millisecond branch.
            if (intValue < 1000)
            {
                stringWithUnit = intValue + " " + Resources.Milliseconds;
            }
            else
            {
                double numberOfSeconds = Math.Round(intValue / 1000.0, 1);

                // The number is formatted with the thread's current culture, not the culture
                // argument, so the decimal separator can differ.
                stringWithUnit = numberOfSeconds + " " + Resources.Seconds;
            }

            return stringWithUnit;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
