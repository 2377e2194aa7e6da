/*
 * Keeps string key/value pairs and treats a List<KeyValue> as a small lookup table, searched in
 * order by GetItem. AddItem replaces the value of an existing key, while AddItemIfBothUnique skips
 * only exact key-and-value repeats, so one key can end up with several values. Both adders create
 * the list when given null through ref, and readers return null or false on a null list.
 */
using System;
using System.Collections.Generic;

namespace BrinoNo.ElementExtentions.StorageClasses
{
    [Serializable]
    public class KeyValue
    {
        public KeyValue() { }

        public KeyValue(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }
        public string Value { get; set; }

        public override string ToString() => Key + "=" + Value;

        /// <summary>
        /// Updates in place rather than appending, e.g. adding ("a","2") to [a=1] gives [a=2], not
        /// [a=1, a=2].
        /// </summary>
        public static void AddItem(ref List<KeyValue> list, string key, string value)
        {
            if (list == null) list = new List<KeyValue>();
            KeyValue item = GetItem(list, key);
            if (item != null) item.Value = value;
            else list.Add(new KeyValue(key, value));
        }

        public static void AddItemIfBothUnique(ref List<KeyValue> list, string key, string value)
        {
            if (list == null) list = new List<KeyValue>();
            // Only an exact key-and-value match blocks the add, so adding ("a","2") to [a=1] gives
            // [a=1, a=2].
            if (GetItem(list, key, value) == null) list.Add(new KeyValue(key, value));
        }

        public static KeyValue GetItem(List<KeyValue> list, string key)
        {
            if (list == null) return null;
            foreach (KeyValue item in list)
                if (item != null && item.Key == key) return item;
            return null;
        }

        public static KeyValue GetItem(List<KeyValue> list, string key, string value)
        {
            if (list == null) return null;
            foreach (KeyValue item in list)
                if (item != null && item.Key == key && item.Value == value) return item;
            return null;
        }

        public static bool GetItemValueAsBoolean(List<KeyValue> list, string key)
        {
            KeyValue item = GetItem(list, key);
            // True only when the key exists and its value parses as true ("true" or "True"); a
            // missing key, a null value or "yes" all give false.
            return item != null && bool.TryParse(item.Value, out bool result) && result;
        }

        public static bool AreValuesEquals(List<KeyValue> first, List<KeyValue> second)
        {
            // Two null lists count as equal; a null list never equals a non-null one.
            if (first == null || second == null) return first == second;
            if (first.Count != second.Count) return false;
            // Compares position by position, so [a=1, b=2] and [b=2, a=1] are unequal; null
            // entries at the same index count as equal.
            for (int i = 0; i < first.Count; i++) {
                if (first[i]?.Key != second[i]?.Key || first[i]?.Value != second[i]?.Value) return false;
            }
            return true;
        }
    }
}
