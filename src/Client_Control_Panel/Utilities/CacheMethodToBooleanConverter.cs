using System;
using System.Windows.Data;
using Beldemex.Library.RegistryAccess;

namespace Client_Control_Panel.Utilities
{
    public class CacheMethodToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// The bool parameter chooses which code counts as checked: true checks when the value is
        /// the registry cache (1), false checks when it is none (2).
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var ret = false;
            if ((int)value == Definitions.REG_CACHE_METHOD_REGISTRY && (bool)parameter ||
                (int)value == Definitions.REG_CACHE_METHOD_NONE && !(bool)parameter)
            {
                ret = true;
            }
            else if ((int)value == Definitions.REG_CACHE_METHOD_NONE && (bool)parameter)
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
            var ret = Definitions.REG_CACHE_METHOD_NONE;

            if (!(bool)value)
            {
                return Binding.DoNothing;
            }

            if ((bool)parameter)
            {
                ret = Definitions.REG_CACHE_METHOD_REGISTRY;
            }
            else
            {
                ret = Definitions.REG_CACHE_METHOD_NONE;
            }
            return ret;
        }
    }
}
