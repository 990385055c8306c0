/*
 * Maps a restriction code to a checked state and back. Force reads as true, and every other code,
 * Deny included, reads as false. Writing back gives Force for true and Deny for false, so no other
 * code can come out of it.
 */
using System;
using System.Windows.Data;
using Beldemex.Library.RegistryAccess;

namespace Client_Control_Panel.Utilities
{
    public class RestrictionToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var ret = false;
            // Unboxing throws when the value is null or is not an int.
            if ((int)value == Restrictions.Force)
            {
                ret = true;
            }
            else if ((int)value == Restrictions.Deny)
            {
                ret = false;
            }
            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var ret = 0;
            if ((bool)value)
            {
                ret = Restrictions.Force;
            }
            else
            {
                ret = Restrictions.Deny;
            }
            return ret;
        }
    }
}
