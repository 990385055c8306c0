/*
 * Produces an unused name by adding a number to a default name. Among the current names that start
 * with the default, it takes the first digit run in each, or 0 if there is none, and appends the
 * maximum plus one in parentheses; when no names match, the default is returned unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Beldemex.Library
{
    public class DefaultNameGenerator
    {
        #region Private Members
        private readonly string _defaultName;
        #endregion

        #region Constructor
        public DefaultNameGenerator(string defaultName)
        {
            _defaultName = defaultName;
        }
        #endregion

        public string GetNextDefaultName(IEnumerable<string> currentNames)
        {
            string name = _defaultName;

            //ex: group
            IEnumerable<string> defaultNames = currentNames.Where(s => s.StartsWith(_defaultName));

            if (defaultNames.Count() > 0)
            {
                Regex rx = new Regex(@"\d+");

                //get the highest number OR 0
                int index = defaultNames.Max(x =>
                {
                    // For "Group" and "Group (2)" the values are 0 and 2, giving "Group (3)"; the
                    // first digit run anywhere counts, so "Group 5 (2)" yields 5.
                    var match = rx.Match(x);
                    if (!match.Success)
                    {
                        return 0;
                    }
                    return int.Parse(match.Value);
                });

                //increment the highest OR 0 index to make a unique name
                name += $" ({++index})";
            }

            return name;
        }
    }
}
