/*
 * Finds shortest routes between NavPoint waypoints. RefreshGraph turns a point array into
 * GraphNode objects with one-way links weighted by straight-line distance. It must run before
 * FoundPath, which looks both points up in the map that RefreshGraph fills. FoundPath resets the
 * per-node search fields and runs Dijkstra, picking the nearest unvisited node by linear scan and
 * relaxing its links until no reachable node is left. The route is read back through lastNode
 * pointers and returned from source to destination, or as null when none exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class GraphLink
{
	public GraphNode linkedNode;
	public float distance;
}

/// <summary>
/// A nav point in the Dijkstra search: its distance from the source and the node it was reached from.
/// </summary>
internal class GraphNode
{
	public float curDistance;
	public bool visited;
	public NavPoint refPoint;
	public GraphNode lastNode;
	public GraphLink[] links;
}

public class PathFounder
{
	private GraphNode[] nodes;
	/// <summary>
	/// Maps each NavPoint to its node. Add throws if the same point appears twice in the array
	/// given to RefreshGraph.
	/// </summary>
	private Dictionary<NavPoint, GraphNode> nodesFounder = new Dictionary<NavPoint, GraphNode>();

	public void RefreshGraph(NavPoint[] points)
	{
		nodes = new GraphNode[points.Length];
		nodesFounder.Clear();
		
		for (var i = 0; i < points.Length; i++)
		{
			var newNode = new GraphNode();
			newNode.curDistance = 0.0f;
			newNode.visited = false;
			newNode.refPoint = points[i];
			newNode.lastNode = null;
			nodes[i] = newNode;
			nodesFounder.Add(points[i], newNode);
		}
		for (var i = 0; i < nodes.Length; i++)
		{
			var linkCount = points[i].navLinks.Length;
			var links = new GraphLink[linkCount];

			for (var j = 0; j < linkCount; j++)
			{
				var findPoint = points[i].navLinks[j];
				// This is a reference match. A link to a point outside the array leaves a null
				// slot in links, dropped before the sort.
				var indexOf = Array.FindIndex(points, point => point == findPoint);
				if(indexOf != -1)
				{
					var newLink = new GraphLink();
					newLink.linkedNode = nodes[indexOf];
					// The weight is the straight-line distance: points at (0,0,0) and (3,4,0) give
					// 5. A link is one-way unless the other point lists this one too.
					newLink.distance = Vector3.Distance(points[i].transform.position, findPoint.transform.position);
					links[j] = newLink;
				}
				else
				{
					Debug.LogWarning("Linked node not found in navigation points! Check links for node " + points[i].name);
				}
			}
			// Links are sorted nearest first.
			links = Array.FindAll(links, link => link != null);
			Array.Sort(links, (link, graphLink) =>
			{
				if (link.distance > graphLink.distance)
					return 1;
				if (link.distance < graphLink.distance)
					return -1;
				// Reached only when neither comparison above holds, so equal distances return 0.
				return link.distance.CompareTo(graphLink.distance);
			});
			
			nodes[i].links = links;
		}
	}

	public void FoundPath(NavPoint sourcePoint, NavPoint destinationPoint, out List<NavPoint> foundPath)
	{
		GraphNode sourceNode;
		GraphNode destinationNode;
		
		if(nodesFounder.TryGetValue(sourcePoint, out sourceNode) && nodesFounder.TryGetValue(destinationPoint, out destinationNode))
		{
			// Every search starts from float.MaxValue distances, so state left by an earlier
			// search cannot leak in. The source is then set to 0 so it is picked first.
			ClearGraph();
		
			sourceNode.curDistance = 0.0f;
		
			FoundByDejkstra(sourceNode, destinationNode, out foundPath);
		}
		else
		{
			Debug.LogWarning("Navigation graph not refreshed. Do it for found paths");
			foundPath = null;
		}
	}


	private void ClearGraph()
	{
		foreach (var node in nodes)
		{
			node.curDistance = float.MaxValue;
			node.visited = false;
			node.lastNode = null;
		}
	}

	private void FoundByDejkstra(GraphNode sourceNode, GraphNode destinationNode,out List<NavPoint> foundPath)
	{
		// Runs until no unvisited node has a distance below float.MaxValue, so it settles every
		// reachable node rather than stopping at the destination.
		for(;;)
		{
			var curNode = FoundNextNode();
			if (curNode != null)
			{
				UpdateNode(curNode);
			}
			else
			{
				break;
			}
		}

		foundPath = new List<NavPoint>();

		var refNode = destinationNode;
		// Example with links A→B 5, B→C 3 and A→C 10: C first gets 10 from A, then 8 via B. The
		// walk from C therefore yields C and B, then stops at A.
		while(refNode != null && refNode != sourceNode)
		{
			foundPath.Add(refNode.refPoint);
			refNode = refNode.lastNode;
		}

		// The walk back reaches the source only when a route exists. When source equals
		// destination the list is empty, and the path becomes just the source.
		if(refNode != sourceNode)
		{
			foundPath = null;
			Debug.Log("Path not found! Check links for nodes.");
			return;
		}

		foundPath.Add(sourceNode.refPoint);							
		foundPath.Reverse();
		Debug.Log("Path is found! Distance: " + destinationNode.curDistance);
	}

	private GraphNode FoundNextNode()
	{
		// The strict less-than skips nodes still at float.MaxValue and keeps the earliest node in
		// the array on ties.
		var minDistance = float.MaxValue;
		GraphNode curNode = null;
		foreach (var node in nodes)
		{
			if(node.visited == false && node.curDistance < minDistance)
			{
				curNode = node;
				minDistance = node.curDistance;
			}
		}
		return curNode;
	}

	private void UpdateNode(GraphNode node)
	{
		foreach (var link in node.links)
		{
			var newDistance = node.curDistance + link.distance;
			if(link.linkedNode.visited == false && link.linkedNode.curDistance > newDistance)
			{
				link.linkedNode.curDistance = newDistance;
				link.linkedNode.lastNode = node;
			}
		}
		// A node is marked only after its links are relaxed, and visited nodes are never updated
		// again, so its distance is final.
		node.visited = true;
	}
}
