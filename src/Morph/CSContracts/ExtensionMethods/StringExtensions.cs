using System;

namespace Morph.CSContracts.ExtensionMethods {
    internal static class StringExtensions {
        /// <summary>
        /// Whether the text holds the value, ignoring case.
        /// </summary>
        public static bool ContainsText(this string text, string value) =>
            text != null && text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
