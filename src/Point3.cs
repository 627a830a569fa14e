using System;

namespace FEMur.Geometry
{
    /// <summary>
    /// An immutable point in 3-D space. Plain equality (and hashing) is exact, field by field.
    /// </summary>
    public readonly struct Point3
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public Point3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Returns whether each coordinate differs from the one of <paramref name="other"/> by at
        /// most <paramref name="tolerance"/>.
        /// </summary>
        public bool EqualsWithTolerance(Point3 other, double tolerance)
        {
            return Math.Abs(X - other.X) <= tolerance
                && Math.Abs(Y - other.Y) <= tolerance
                && Math.Abs(Z - other.Z) <= tolerance;
        }
    }
}
