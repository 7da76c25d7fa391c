using System;

namespace Morph.CSContracts.Util {
    internal static class NumberUtil {
        public static bool IsBetween<T>(T value, T low, T high, bool includeLow, bool includeHigh) where T : IComparable<T> {
            int toLow = value.CompareTo(low);
            int toHigh = value.CompareTo(high);
            return (includeLow ? toLow >= 0 : toLow > 0) && (includeHigh ? toHigh <= 0 : toHigh < 0);
        }

        public static bool IsWholeNumber(double value) => !double.IsInfinity(value) && Math.Floor(value) == value;
    }
}
