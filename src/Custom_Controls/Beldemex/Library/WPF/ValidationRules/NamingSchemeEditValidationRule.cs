/*
 * Rejects naming scheme text that contains any of the listed punctuation characters and returns a
 * localised error message.
 */
using System.Globalization;
using System.Windows.Controls;
using Beldemex.Library.WPF.Properties;

namespace Beldemex.Library.WPF.ValidationRules
{
    public class NamingSchemeEditValidationRule : ValidationRule
    {
        //add the charcters you want to filter on
        private static readonly char[] invalidPunctuation = new[] { '!', '\\', ',' };

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = ValidationResult.ValidResult;

            string input = value.ToString();
            // One forbidden character anywhere fails: "a,b" is invalid and "ab" is valid. The
            // value must not be null, because ToString is called on it.
            if (input.IndexOfAny(invalidPunctuation) != -1)
            {
                result = new ValidationResult(false, Resources.InvalidNamingScheme);
            }

            return result;
        }
    }
}
