using System;

namespace Morph.CSContracts.PluralProvider {
    internal static class PluralHelper {
        /// <summary>
        /// Picks from forms separated by '|' the one the rule gives for the count; a rule index past
        /// the forms gives the last form.
        /// </summary>
        public static string GetPlural(Func<int, int> rule, string forms, int count) {
            string[] parts = forms.Split('|');
            return parts[Math.Min(rule(count), parts.Length - 1)];
        }
    }
}
