using System;
using System.Collections.Generic;
using Ac.Products;

namespace BrinoNo.Revit.Extentions.Nlm
{
    /// <summary>
    /// Package-level licence facts the add-in menus and commands ask for.
    /// </summary>
    public static class Nl
    {
        private static readonly Dictionary<string, DateTime> _lastActivity = new Dictionary<string, DateTime>();

        /// <summary>
        /// True when the package holds one component only, so the add-in is sold on its own and
        /// carries its own About entry.
        /// </summary>
        public static bool IsSingle(Package package)
        {
            return package?.Components != null && package.Components.Count == 1;
        }

        /// <summary>
        /// Marks the package as in use now; an idle network seat is counted from this moment.
        /// </summary>
        public static void ResetTimer(Package package)
        {
            lock (_lastActivity)
                _lastActivity[Key(package)] = DateTime.Now;
        }

        public static DateTime? LastActivity(Package package)
        {
            lock (_lastActivity)
                return _lastActivity.TryGetValue(Key(package), out DateTime time) ? time : (DateTime?)null;
        }

        private static string Key(Package package) => package?.Definition?.Id ?? package?.DisplayName ?? string.Empty;
    }
}
