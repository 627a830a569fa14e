using System;
using System.Collections.Generic;

namespace FEMur.Geometry
{
    /// <summary>
    /// A point-keyed map that matches incoming points against stored keys by
    /// <see cref="Point3.EqualsWithTolerance(Point3, double)"/> within a positive
    /// tolerance.
    ///
    /// <para>Unlike <c>Dictionary&lt;Point3, TValue&gt;</c>, which relies on exact
    /// <see cref="Point3"/> hash + equality, this structure locates candidate
    /// matches through a uniform spatial grid whose cell size is the tolerance
    /// itself.  Two tolerance-equal points can lie in different grid cells, so
    /// every query searches the 27 grid cells in the 3×3×3 neighbourhood around
    /// a point's own cell.</para>
    /// </summary>
    public class SpatialPointMap<TValue>
    {
        private readonly double _tolerance;
        private readonly double _cellSize;
        private readonly Dictionary<(long, long, long), List<KeyValuePair<Point3, TValue>>> _cells;

        public SpatialPointMap(double tolerance = 0.001)
        {
            if (tolerance <= 0)
                throw new ArgumentOutOfRangeException(nameof(tolerance), "tolerance must be positive.");
            _tolerance = tolerance;
            // The cell size equals the tolerance. So if a match means each coordinate differs by
            // at most the tolerance, a matching key lies at most one cell away on every axis, and
            // the 3×3×3 scan finds it.
            _cellSize = tolerance;
            _cells = new Dictionary<(long, long, long), List<KeyValuePair<Point3, TValue>>>();
        }

        /// <summary>Number of points stored.</summary>
        public int Count
        {
            get
            {
                // This walks every bucket on each call, so its cost grows with the number of
                // occupied cells.
                int count = 0;
                foreach (var bucket in _cells.Values)
                    count += bucket.Count;
                return count;
            }
        }

        /// <summary>
        /// Floor, rather than a plain cast, keeps cells uniform across zero. With a tolerance of
        /// 0.001, X = -0.0005 maps to cell -1; truncation would put it in cell 0 together with X =
        /// 0.0005.
        /// </summary>
        private (long, long, long) CellOf(Point3 p) => (
            (long)Math.Floor(p.X / _cellSize),
            (long)Math.Floor(p.Y / _cellSize),
            (long)Math.Floor(p.Z / _cellSize));

        /// <summary>
        /// Returns the value stored under a tolerance-equal point, or <c>false</c>
        /// if none. If multiple stored points are within tolerance of the lookup
        /// point, the first one found in the (dx→dy→dz) cell scan order wins, not
        /// necessarily the nearest.
        /// </summary>
        public bool TryGetValue(Point3 point, out TValue value)
        {
            var (cx, cy, cz) = CellOf(point);
            for (long dx = -1; dx <= 1; dx++)
            for (long dy = -1; dy <= 1; dy++)
            for (long dz = -1; dz <= 1; dz++)
            {
                if (_cells.TryGetValue((cx + dx, cy + dy, cz + dz), out var bucket))
                {
                    foreach (var kv in bucket)
                    {
                        // This returns the first match in scan order, not the nearest stored
                        // point.
                        if (point.EqualsWithTolerance(kv.Key, _tolerance))
                        {
                            value = kv.Value;
                            return true;
                        }
                    }
                }
            }

            // On a miss, value is set to the default of TValue, so callers must check the result.
            value = default;
            return false;
        }

        /// <summary>
        /// Returns whether a tolerance-equal key is present in this map.
        /// </summary>
        public bool ContainsKey(Point3 point)
        {
            return TryGetValue(point, out _);
        }

        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="point"/> in the
        /// grid cell that contains the point.
        /// </summary>
        public void Add(Point3 point, TValue value)
        {
            // No existing key is looked up before adding. Tolerance-equal or identical points are
            // all kept, and Count includes each of them.
            var cell = CellOf(point);
            if (!_cells.TryGetValue(cell, out var home))
            {
                home = new List<KeyValuePair<Point3, TValue>>();
                _cells[cell] = home;
            }
            home.Add(new KeyValuePair<Point3, TValue>(point, value));
        }
    }
}
