/*
 * Turns an enum value into display text for a one-way binding. It looks the value's name up in a
 * replaceable resource manager and falls back to the raw name.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Windows.Data;
using Beldemex.Library.WPF.Properties;

namespace Beldemex.Library.WPF.Converters
{
    public class EnumToStringConverter : IValueConverter
    {
        private ResourceManager _resourceManager = Resources.ResourceManager;

        public ResourceManager ResourceManager
        {
            get { return _resourceManager; }
            set { _resourceManager = value; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This lookup uses the current UI culture, not the culture argument. The value must
            // not be null, because ToString is called on it.
            string localisedName = ResourceManager.GetString(value.ToString());
            if (string.IsNullOrEmpty(localisedName))
            {
                localisedName = value.ToString();
            }

            return localisedName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
