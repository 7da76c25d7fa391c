namespace Morph.CSContracts.Util {
    internal static class ContractsUtil {
        /// <summary>
        /// The count and the noun, plural unless the count is one: "1 file", "3 files".
        /// </summary>
        public static string QuantityString(int count, string noun) => count + " " + noun + (count == 1 ? string.Empty : "s");
    }
}
