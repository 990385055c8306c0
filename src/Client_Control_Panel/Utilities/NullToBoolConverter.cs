/*
 * A one-way converter that gives true for any non-null value and false for null. Converting back
 * throws NotSupportedException, so it fits only one-way bindings.
 */
using System;
using System.Windows.Data;

namespace Client_Control_Panel.Utilities
{
    public class NullToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
