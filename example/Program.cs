/*
 * Stores three numbered nodes in a tolerance-based point map, then prints which node, if any,
 * matches a near-miss point and a distant one.
 */
using System;
using FEMur.Geometry;

const double tolerance = 0.001;
var nodes = new SpatialPointMap<int>(tolerance);
nodes.Add(new Point3(0, 0, 0), 1);
nodes.Add(new Point3(1, 0, 0), 2);
nodes.Add(new Point3(1, 1, 0), 3);

foreach (var query in new[] { new Point3(1.0004, -0.0003, 0), new Point3(5, 5, 5) })
{
    var found = nodes.TryGetValue(query, out var node) ? $"node {node}" : $"no node within {tolerance}";
    Console.WriteLine($"({query.X}, {query.Y}, {query.Z}) -> {found}");
}
Console.WriteLine($"Count: {nodes.Count}");
