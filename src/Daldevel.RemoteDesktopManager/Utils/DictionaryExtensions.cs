using System.Collections.Generic;

namespace Daldevel.Utils
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Copies every entry of source; a key already in target takes the value from source.
        /// </summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> target, IDictionary<TKey, TValue> source)
        {
            foreach (var pair in source)
            {
                target[pair.Key] = pair.Value;
            }
        }
    }
}
