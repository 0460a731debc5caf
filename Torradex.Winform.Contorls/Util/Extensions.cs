/*
 * Builds a typed list from a non-generic collection, keeping only the elements of the requested
 * type.
 */
namespace Torradex.Winform.Contorls.Util
{
    using System.Collections;
    using System.Collections.Generic;

    internal static class Extensions
    {
        internal static List<T> ToList<T>(this ICollection source)
        {
            var list = new List<T>();
            var enumerator = source.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // The is test also drops nulls, so the result can be shorter than source.Count.
                if (enumerator.Current is T)
                {
                    list.Add((T)enumerator.Current);
                }
            }
            return list;
        }
    }
}
