namespace Morph.FSContracts {
    /// <summary>
    /// Maps indices and values to pixels. Values run from min at the bottom (or left) edge to max at
    /// the top (or right) edge; an empty range maps everything to min.
    /// </summary>
    internal static class CoordinateMapper
    {
        public static double MapIndexToPosition(int index, int firstVisible, int start, double spacing)
        {
            return start + (index - firstVisible) * spacing + spacing / 2;
        }

        public static double MapValueToY(decimal value, decimal min, decimal max, int top, int height)
        {
            return top + height - Fraction(value, min, max) * height;
        }

        public static double MapValueToX(decimal value, decimal min, decimal max, int left, int width)
        {
            return left + Fraction(value, min, max) * width;
        }

        static double Fraction(decimal value, decimal min, decimal max)
        {
            return max == min ? 0 : (double)((value - min) / (max - min));
        }
    }
}
