using System;
using System.Windows.Data;

namespace Client_Control_Panel.Utilities
{
    public class CacheMethodToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// The bool parameter chooses which code counts as checked: true checks when the value is
        /// 1, false checks when the value is 2.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var ret = false;
            if ((int)value == 1 && (bool)parameter ||
                (int)value == 2 && !(bool)parameter)
            {
                ret = true;
            }
            else if ((int)value == 2 && (bool)parameter)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Returns the code belonging to the button that was checked. A button being unchecked
        /// writes nothing, so it cannot overwrite the code of the one the user chose.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var ret = 2;

            if (!(bool)value)
            {
                return Binding.DoNothing;
            }

            if ((bool)parameter)
            {
                ret = 1;
            }
            else
            {
                ret = 2;
            }
            return ret;
        }
    }
}
