using System;
using FEMur.Geometry;

var nodes = new SpatialPointMap<int>(0.001);
nodes.Add(new Point3(0, 0, 0), 1);
nodes.Add(new Point3(1, 0, 0), 2);
nodes.Add(new Point3(1, 1, 0), 3);

foreach (var query in new[] { new Point3(1.0004, -0.0003, 0), new Point3(5, 5, 5) })
{
    if (nodes.TryGetValue(query, out var node))
        Console.WriteLine($"({query.X}, {query.Y}, {query.Z}) -> node {node}");
    else
        Console.WriteLine($"({query.X}, {query.Y}, {query.Z}) -> no node within 0.001");
}
Console.WriteLine($"Count: {nodes.Count}");
