using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache
{
    /// <summary>
    /// Values kept by key for the run of a tool; cleared when a tool starts.
    /// </summary>
    public static class CacheManager
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// The value kept under the key; when none is kept, the one the factory makes, kept from
        /// then on unless it is null.
        /// </summary>
        public static T Get<T>(string key, Func<T> factory)
        {
            if (_values.TryGetValue(key, out object value) && value is T kept)
                return kept;

            T made = factory();
            if (made != null)
                _values[key] = made;
            return made;
        }

        public static void Set(string key, object value)
        {
            _values[key] = value;
        }

        public static void Remove(string key)
        {
            _values.Remove(key);
        }

        public static void Clear()
        {
            _values.Clear();
        }
    }
}
