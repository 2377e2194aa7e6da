using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.CommonControls.UI.TreeConfiguration
{
    public static class TreeConfigurationSelectionViewModel
    {
        /// <summary>
        /// The name, or when it is taken the name followed by the first number that makes it free:
        /// "New" with "New" and "New 1" taken gives "New 2".
        /// </summary>
        public static string GetNonExestingName(string name, IEnumerable<string> existingNames)
        {
            var taken = new HashSet<string>(existingNames ?? Enumerable.Empty<string>());
            var unique = name;
            for (int i = 1; taken.Contains(unique); i++)
            {
                unique = name + " " + i;
            }
            return unique;
        }
    }
}
