/*
 * Groups several values under each key by keeping a List per key in a Dictionary, and creates that
 * list the first time a key is added.
 */
using System.Collections.Generic;

namespace BrinoNo.Revit.SmartDimensions.Core
{
    public class MultiValueDictionary<TKey, TValue> : Dictionary<TKey, List<TValue>>
    {
        public void Add(TKey key, TValue value)
        {
            if (!ContainsKey(key))
                    Add(key, new List<TValue>());

            this[key].Add(value);
        }

        public List<TValue> GetValuesForKey(TKey key)
        {
            // Uses the dictionary indexer, so an unknown key throws KeyNotFoundException instead
            // of returning an empty list.
            return this[key];
        }

        public IEnumerable<TValue> GetAllValues()
        {
            foreach (var keyValPair in this)
                foreach (var val in keyValPair.Value)
                    yield return val;
        }
    }
}
