/*
 * Combines several bound values into one logical AND for a multi-binding, and treats any value
 * that is not a bool as false.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;
using Beldemex.Library.Logging;

namespace Beldemex.Library.WPF.Converters
{
    public class BooleanAndConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A single non-bool entry, such as null or an unset value, makes the result false. An
            // empty array reaches All, which gives true.
            if (values.Any(x => !(x is bool)))
                return false;

            return values.All(v => (bool)v);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
                // Sends the value back to the first source only; Binding.DoNothing leaves the
                // second source untouched.
                return new object[] { value, Binding.DoNothing };
        }
    }
}
