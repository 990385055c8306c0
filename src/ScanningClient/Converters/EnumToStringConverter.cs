using System;
using System.Globalization;
using System.Windows.Data;
using Beldemex.Library.WPF.Utilities;

namespace ScanningClient.Converters
{
    /// <summary>
    /// Converter for converting from enums to their string resource translation.
    /// </summary>
    public class EnumToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts the provided enum to a string based on its resource attribute.
        /// </summary>
        /// <param name="value">The enum to convert.</param>
        /// <param name="targetType">The target type (String).</param>
        /// <param name="parameter">An optional parameter with which to do the conversion.</param>
        /// <param name="culture">An optional culture info that could be used when evaluating the conversion.</param>
        /// <returns>the resource string.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The text comes from the enum's resource attribute through this project's
            // ResourceManager. A null value throws here.
            return new EnumerationExtension(value.GetType(), Properties.Resources.ResourceManager).GetResourceString(value);
        }

        /// <summary>
        /// Should not be called.
        /// </summary>
        /// <param name="value">Not Used.</param>
        /// <param name="targetType">Not Used.</param>
        /// <param name="parameter">Not Used.</param>
        /// <param name="culture">Not Used.</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter only works one way, so a two-way binding that writes back will throw.
            throw new NotSupportedException();
        }
    }
}
