using System;

namespace Infrastructure.Extensions
{
    public static class DoubleExtensions
    {
        /// <summary>Tolerance below which a computed double counts as zero.</summary>
        public const double ZeroTolerance = 1E-10;

        /// <summary>Whether the value is zero within the tolerance (rounding left over from arithmetic).</summary>
        public static bool IsZero(this double value)
        {
            return Math.Abs(value) < ZeroTolerance;
        }
    }
}
