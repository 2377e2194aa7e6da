// Stand-in for the maker's Ac.Mui.Localization: looks strings up in the MUI resources that the loaded assemblies embed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Ac.Mui
{
    public static class Localization
    {
        private const string MuiResourceSuffix = "MuiResource.resources";
        private static readonly Dictionary<Assembly, List<ResourceManager>> _managers = new Dictionary<Assembly, List<ResourceManager>>();

        public static string Language { get; set; } = "en";

        public static bool DebugMode { get; set; }

        public static string GetString(string key)
        {
            return GetString(key, key);
        }

        public static string GetString(string key, string defaultValue)
        {
            if (string.IsNullOrEmpty(key))
                return defaultValue;
            CultureInfo culture = GetCulture();
            foreach (ResourceManager manager in GetManagers())
            {
                string value = manager.GetString(key, culture);
                if (value != null)
                    return DebugMode ? "[" + value + "]" : value;
            }
            return defaultValue;
        }

        public static string GetString(string key, params object[] args)
        {
            string format = GetString(key);
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        public static void SetControlsText(System.Windows.Forms.Control control)
        {
            if (control == null)
                return;
            if (!string.IsNullOrEmpty(control.Name))
                control.Text = GetString(control.Name, control.Text);
            foreach (System.Windows.Forms.Control child in control.Controls)
                SetControlsText(child);
        }

        private static CultureInfo GetCulture()
        {
            try { return string.IsNullOrEmpty(Language) ? CultureInfo.InvariantCulture : new CultureInfo(Language); }
            catch (CultureNotFoundException) { return CultureInfo.InvariantCulture; }
        }

        private static IEnumerable<ResourceManager> GetManagers()
        {
            lock (_managers)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly.IsDynamic || _managers.ContainsKey(assembly))
                        continue;
                    string[] names;
                    try { names = assembly.GetManifestResourceNames(); }
                    catch (NotSupportedException) { names = new string[0]; }
                    _managers[assembly] = names.Where(n => n.EndsWith(MuiResourceSuffix, StringComparison.Ordinal))
                        .Select(n => new ResourceManager(n.Substring(0, n.Length - ".resources".Length), assembly)).ToList();
                }
                return _managers.Values.SelectMany(m => m).ToList();
            }
        }
    }
}
