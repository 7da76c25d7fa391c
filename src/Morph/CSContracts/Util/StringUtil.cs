using System;

namespace Morph.CSContracts.Util {
    internal static class StringUtil {
        /// <summary>
        /// Drops count characters from the left; a shorter text gives an empty string.
        /// </summary>
        public static string RemoveLeft(string text, int count) => text.Length <= count ? string.Empty : text.Substring(count);

        public static bool AreStringsEqualCaseInsensitive(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        public static bool StringContainsCaseInsensitive(string text, string value) =>
            text != null && text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// Cuts a text longer than maxLength to maxLength characters, the last of them "...".
        /// </summary>
        public static string AbbreviateWithEllipsis(string text, int maxLength) {
            if (text == null || text.Length <= maxLength) {
                return text;
            }
            return maxLength <= 3 ? text.Substring(0, maxLength) : text.Substring(0, maxLength - 3) + "...";
        }
    }
}
