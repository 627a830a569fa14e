/*
 * Checks a point map keyed within a tolerance: Add keeps every entry, lookups match on each axis
 * inclusively, misses give default, zero tolerance throws, and the first match found beats the
 * nearest.
 */
using System;
using FEMur.Geometry;
using Xunit;

namespace Geometry.Tests
{
    public class SpatialPointMapTests
    {
        [Fact]
        public void AddCountsEveryPointIncludingToleranceEqualOnes()
        {
            var map = new SpatialPointMap<string>();
            map.Add(new Point3(1, 2, 3), "a");
            map.Add(new Point3(1, 2, 3), "b");
            map.Add(new Point3(1.0005, 2, 3), "c");
            Assert.Equal(3, map.Count);
        }

        [Fact]
        public void LookupFindsToleranceEqualKeyAndMissGivesDefault()
        {
            var map = new SpatialPointMap<string>(0.25);
            map.Add(new Point3(1, 2, 3), "a");
            // 1.125 is 0.125 from 1, inside the 0.25 tolerance.
            Assert.True(map.TryGetValue(new Point3(1.125, 2, 3), out var hit));
            Assert.Equal("a", hit);
            Assert.True(map.ContainsKey(new Point3(1, 1.875, 3)));
            Assert.False(map.TryGetValue(new Point3(5, 5, 5), out var miss));
            // A miss leaves the out value at default, which is null for string.
            Assert.Null(miss);
            Assert.False(map.ContainsKey(new Point3(5, 5, 5)));
        }

        [Fact]
        public void NonPositiveToleranceIsRefused()
        {
            var e = Assert.Throws<ArgumentOutOfRangeException>(() => new SpatialPointMap<int>(0));
            Assert.Equal("tolerance", e.ParamName);
        }

        [Fact]
        public void EqualsWithToleranceChecksEachCoordinateInclusively()
        {
            var p = new Point3(1, 2, 3);
            // Each offset is exactly 0.25, so this passes only because the bound is inclusive.
            Assert.True(p.EqualsWithTolerance(new Point3(1.25, 1.75, 3.25), 0.25));
            // Z alone differs by 0.5, which is enough to fail the match.
            Assert.False(p.EqualsWithTolerance(new Point3(1, 2, 3.5), 0.25));
        }

        [Fact]
        public void NeighbouringCellsAreSearchedWithinTheToleranceOnly()
        {
            var map = new SpatialPointMap<string>(0.25);
            map.Add(new Point3(0.2, 0, 0), "next cell");
            map.Add(new Point3(-0.1, -1, 0), "across zero");
            map.Add(new Point3(0.05, 2, 0), "too far");
            map.Add(new Point3(0, 3, 0), "edge");
            // 0.3 is 0.1 from the stored 0.2.
            Assert.True(map.TryGetValue(new Point3(0.3, 0, 0), out var next));
            Assert.Equal("next cell", next);
            // -0.1 and 0.1 straddle zero yet differ by only 0.2.
            Assert.True(map.TryGetValue(new Point3(0.1, -1, 0), out var zero));
            Assert.Equal("across zero", zero);
            // 0.45 is 0.4 from 0.05, beyond the tolerance.
            Assert.False(map.ContainsKey(new Point3(0.45, 2, 0)));
            // All three axes differ by exactly 0.25 at once.
            Assert.True(map.TryGetValue(new Point3(0.25, 3.25, -0.25), out var edge));
            Assert.Equal("edge", edge);
        }

        [Fact]
        public void FirstMatchInScanOrderWinsOverTheNearest()
        {
            var map = new SpatialPointMap<string>(0.25);
            map.Add(new Point3(0.55, 0, 0), "nearest");
            map.Add(new Point3(0.3, 0, 0), "lower cell");
            // Both stored points lie within 0.25; the expected result is the one 0.2 away, not the
            // one 0.05 away.
            Assert.True(map.TryGetValue(new Point3(0.5, 0, 0), out var value));
            Assert.Equal("lower cell", value);
        }
    }
}
