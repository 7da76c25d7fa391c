using System;
using System.Drawing;

namespace Morph.FSContracts {
    internal static class RectangleUtil
    {
        /// <summary>
        /// The rectangle between two corners given in either order.
        /// </summary>
        public static Rectangle FromEdges(int x1, int y1, int x2, int y2)
        {
            return Rectangle.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
        }
    }
}
