using System.Collections.Generic;

namespace Morph.CSContracts.Util {
    internal static class CollectionUtil {
        public static bool IsListNullOrEmpty<T>(ICollection<T> list) => list == null || list.Count == 0;

        /// <summary>
        /// True when both hold the same members in any order; two nulls are equal.
        /// </summary>
        public static bool AreSetsEqual<T>(IEnumerable<T> a, IEnumerable<T> b) {
            if (a == null || b == null) {
                return a == b;
            }
            return new HashSet<T>(a).SetEquals(b);
        }
    }
}
