namespace Morph.CSContracts.Util {
    internal static class HelperUtil {
        public static bool IsOneOf<T>(T value, params T[] values) => System.Array.IndexOf(values, value) >= 0;

        public static void Swap<T>(ref T a, ref T b) {
            T temp = a;
            a = b;
            b = temp;
        }

        /// <summary>
        /// Picks the choice at the index; an index outside the choices gives the default.
        /// </summary>
        public static T Choose<T>(int index, T[] choices) => index >= 0 && index < choices.Length ? choices[index] : default(T);
    }
}
