using System.Collections.Generic;

/// <summary>
/// Shortest paths over the road graph. Edges are directed from nodeA to nodeB and weighted by
/// cost; the per-search state lives on the nodes (AggregateCost, EdgeWithLowestCost, Visited,
/// Deadend), so Reset must run before each search.
/// </summary>
public class DijkstrasAlgorithm
{
	public List<Node> listOfNodes = new List<Node>();
	public List<Edge> listOfEdges = new List<Edge>();
	public Node SourceVertex;

	public void Reset()
	{
		foreach (Node node in listOfNodes)
		{
			node.AggregateCost = Node.INFINITY;
			node.EdgeWithLowestCost = null;
			node.Visited = false;
			node.Deadend = false;
		}
	}

	/// <summary>
	/// Settles every node reachable from SourceVertex with its lowest summed cost and the edge
	/// it is reached by. A node without an edge leading on is marked Deadend. False without a
	/// SourceVertex.
	/// </summary>
	public bool CalculateShortestPath()
	{
		if (SourceVertex == null)
		{
			return false;
		}
		SourceVertex.AggregateCost = 0;

		while (true)
		{
			// The unvisited node with the lowest known cost; INFINITY (-1) means not reached yet.
			Node current = null;
			foreach (Node node in listOfNodes)
			{
				if (!node.Visited && node.AggregateCost != Node.INFINITY && (current == null || node.AggregateCost < current.AggregateCost))
				{
					current = node;
				}
			}
			if (current == null)
			{
				break;
			}
			current.Visited = true;

			bool hasWayOn = false;
			foreach (Edge edge in listOfEdges)
			{
				if (edge.nodeA != current)
				{
					continue;
				}
				hasWayOn = true;
				Node other = edge.nodeB;
				if (other.Visited)
				{
					continue;
				}
				int cost = current.AggregateCost + edge.cost;
				if (other.AggregateCost == Node.INFINITY || cost < other.AggregateCost)
				{
					other.AggregateCost = cost;
					other.EdgeWithLowestCost = edge;
				}
			}
			if (!hasWayOn)
			{
				current.Deadend = true;
			}
		}
		return true;
	}

	/// <summary>
	/// The nodes from SourceVertex to target in order; empty when target was not reached.
	/// </summary>
	public List<Node> RetrieveShortestPath(Node target)
	{
		List<Node> path = new List<Node>();
		if (target == null || target.AggregateCost == Node.INFINITY)
		{
			return path;
		}
		Node node = target;
		while (node != null)
		{
			path.Add(node);
			if (node == SourceVertex || node.EdgeWithLowestCost == null)
			{
				break;
			}
			node = node.EdgeWithLowestCost.nodeA;
		}
		path.Reverse();
		return path;
	}
}
