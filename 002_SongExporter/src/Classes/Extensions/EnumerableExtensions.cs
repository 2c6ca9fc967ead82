using System;
using System.Collections.Generic;

namespace OsuPlayerPlus.Classes.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Keeps the first item of each key, in the order of the source.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            foreach (var item in source)
                if (seen.Add(keySelector(item)))
                    yield return item;
        }
    }
}
