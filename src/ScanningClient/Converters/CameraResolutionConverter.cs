using System;
using System.Globalization;
using System.Windows.Data;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.Converters
{
    /// <summary>
    /// Converter used to map from CameraResolution values into ints and vice versa.
    /// </summary>
    public class CameraResolutionConverter : IValueConverter
    {
        /// <summary>
        /// Converts from a CameraResolution value into an int.
        /// </summary>
        /// <param name="value">The CameraResolution value.</param>
        /// <param name="targetType">The target type to convert to (int).</param>
        /// <param name="parameter">An optional parameter with which to do the conversion.</param>
        /// <param name="culture">An optional culture info that could be used when evaluating the conversion.</param>
        /// <returns>The CameraResolution value as an int.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This unboxes the enum to int and throws if value is null or not backed by an int.
            return (int)value;
        }

        /// <summary>
        /// Converts from an int type into a CameraResolution value.
        /// </summary>
        /// <param name="value">The int value.</param>
        /// <param name="targetType">The target type (CameraResolution value).</param>
        /// <param name="parameter">An optional parameter with which to do the conversion.</param>
        /// <param name="culture">An optional culture info that could be used when evaluating the conversion.</param>
        /// <returns>The int value as a CameraResolution value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index;
            // The TryParse result is ignored, so text that does not parse becomes 0. Numbers with
            // no defined CameraResolution member are still cast to the enum.
            int.TryParse(value.ToString(), out index);

            return (CameraResolution)index;
        }
    }
}
