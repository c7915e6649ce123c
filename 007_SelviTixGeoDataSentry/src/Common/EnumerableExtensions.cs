using System;
using System.Collections.Generic;
using System.Linq;

namespace SelviTix.GeoData.Sentry.Common
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// Cuts the items into consecutive lists of at most size items, in order.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> SplitList<T>(this IEnumerable<T> items, int size)
        {
            var list = items.ToList();
            for (var i = 0; i < list.Count; i += size)
            {
                yield return list.GetRange(i, Math.Min(size, list.Count - i));
            }
        }
    }
}
