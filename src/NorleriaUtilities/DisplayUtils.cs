using System;

namespace NorleriaUtilities
{
    /// <summary>
    /// Helpers for display ranges.
    /// </summary>
    public static class DisplayUtils
    {
        /// <summary>
        /// Widens a range of zero width, so that it can be divided by.
        /// </summary>
        public static void SetMinimalWidth(ref double Left, ref double Right)
        {
            if (Left == Right)
            {
                double Half = Math.Max(Math.Abs(Left) * 1e-6, 1e-9);
                Left -= Half;
                Right += Half;
            }
        }
    }
}
