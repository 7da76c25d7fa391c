using System;

namespace Morph.CSContracts.PluralProvider {
    internal static class PluralRules {
        /// <summary>
        /// The rule of the texts' language (English): form 0 for one, form 1 for any other count.
        /// </summary>
        public static Func<int, int> GetCurrentRule() => count => count == 1 ? 0 : 1;
    }
}
