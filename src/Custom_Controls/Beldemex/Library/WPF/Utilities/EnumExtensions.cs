/*
 * Gives an enum value's localised display name from a given resource manager, in the library's
 * resource culture, or its name wrapped in double brackets when no text is found.
 */
using System;
using System.Resources;
using System.Text;

namespace Beldemex.Library.WPF.Utilities
{
    public static class EnumExtensions
    {
        public static string GetDisplayName(this Enum e, ResourceManager resourceManager)
        {
            string result = resourceManager.GetString(e.ToString(), Properties.Resources.Culture);
            if (!string.IsNullOrWhiteSpace(result))
            {
                return result;
            }
            else
            {
                // Whitespace-only text also lands here; for example, a value named Red gives
                // "[[Red]]".
                return $"[[{e.ToString()}]]";
            }
        }
    }
}
