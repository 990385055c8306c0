/*
 * Turns a bound DateTime into its short date string in the current thread culture, dropping the
 * time; it is for display only, as converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Custom_Controls.Licensing.LicensingModels
{
	public class TrimTimeOffDateConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ((DateTime)value).ToShortDateString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
