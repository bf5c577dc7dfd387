/*
 * Finds a route between two world positions over the FieldCreator grid of plots and hands it out
 * one plot at a time. The constructor snaps both positions to their nearest plots and runs an
 * A*-style search in FindPath. It then walks the result's back links to fill a stack that Next
 * pops in start-to-end order. Costs come from GroundRules through each plot, plus a diagonal
 * surcharge and optional random jitter. EndPlot, Length and Vis read the stored result.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathfinder {

	private Stack<Plot> path;
	GroundRules rules;
	private Plot targetPlot;

	public Pathfinder(FieldCreator field, GroundRules rules, Vector3 startPos, Vector3 endPos) : this(field, rules, startPos, endPos, 10000) {
	}

	/// <summary>
	/// maxDepth caps how many plots are closed; the overload above passes 10000.
	/// </summary>
	public Pathfinder(FieldCreator field, GroundRules rules, Vector3 startPos, Vector3 endPos, int maxDepth) {
		Plot startPlot = field.NearestPlot(startPos);
		Plot endPlot = field.NearestPlot(endPos);
		this.rules = rules;
		path = new Stack<Plot>();
		if (endPlot == null) {
			Debug.LogWarning ("Could not find a path to a nonexistant node.");
			return;
		}
		// Walking back from the found node pushes plots so the start ends on top. The start plot
		// itself is skipped unless start and end match. Meeting a plot that Traversible rejects
		// clears everything pushed so far, so the route stops just before the blocked plot closest
		// to the start.
		for (Node n = FindPath(field, startPlot, endPlot, maxDepth); n != null; n = n.bestPrev) {
			Plot p = field.GetPlot(n.x, n.y);
			if (p != startPlot || startPlot == endPlot) {
				if (p.Traversible(rules)) {
					path.Push(p);
				} else {
					path.Clear();
				}
			}
		}
		// An empty stack makes Next return null straight away.
		if (path.Count == 0) {
			Debug.Log ("Zero length path!!");
		}
		targetPlot = endPlot;
	}

	public Plot Next() {
		if (path.Count > 0) {
			return path.Pop();
		}
		return null;
	}

	public Plot EndPlot() {
		return targetPlot;
	}

	public int Length() {
		return path.Count;
	}

	public void Vis() {
		foreach (Plot p in path) {
			Debug.DrawLine(new Vector3(p.X-0.15f,0,p.Y), new Vector3(p.X, 0, p.Y-0.15f), Color.yellow);
			Debug.DrawLine(new Vector3(p.X-0.15f,0,p.Y), new Vector3(p.X, 0, p.Y+0.15f), Color.yellow);
			Debug.DrawLine(new Vector3(p.X+0.15f,0,p.Y), new Vector3(p.X, 0, p.Y-0.15f), Color.yellow);
			Debug.DrawLine(new Vector3(p.X+0.15f,0,p.Y), new Vector3(p.X, 0, p.Y+0.15f), Color.yellow);
		}
		
		Debug.DrawLine (targetPlot.position-new Vector3(-0.25f,0,-0.25f), targetPlot.position-new Vector3(0.25f,0,-0.25f), Color.cyan);
		Debug.DrawLine (targetPlot.position-new Vector3(0.25f,0,-0.25f), targetPlot.position-new Vector3(0.25f,0,0.25f), Color.cyan);
		Debug.DrawLine (targetPlot.position-new Vector3(0.25f,0,0.25f), targetPlot.position-new Vector3(-0.25f,0,0.25f), Color.cyan);
		Debug.DrawLine (targetPlot.position-new Vector3(-0.25f,0,0.25f), targetPlot.position-new Vector3(-0.25f,0,-0.25f), Color.cyan);
	}

	private class Node {
		public float x;
		public float y;
		public float hCost;
		public float bestCost;
		public Node bestPrev;

		public float TotalCost() {
			return bestCost + hCost;
		}
	}

	private class NodeSort : IComparer<Node> {

		public int Compare(Node a, Node b) {
			if (a.TotalCost() < b.TotalCost()) return 1;
			if (a.TotalCost() > b.TotalCost()) return -1;
			else return 0;
		}
	}

	private Node FindPath(FieldCreator field, Plot startPlot, Plot endPlot, int maxDepth) {
		Dictionary<Plot, Node> open = new Dictionary<Plot, Node>();
		Dictionary<Plot, Node> closed = new Dictionary<Plot, Node>();
		Node start = new Node();
		start.x = startPlot.X;
		start.y = startPlot.Y;
		start.bestCost = 0;
		start.hCost = H(start, endPlot.X, endPlot.Y);
		start.bestPrev = null;
		open.Add (startPlot, start);

		Vector2[] neighbors = { 
			new Vector2(-1,-1), new Vector2(0,-1), new Vector2(1,-1),
			new Vector2(-1,0), new Vector2(1,0),
			new Vector2(-1,1), new Vector2(0,1), new Vector2(1,1)
		};

		// The open set is scanned linearly for the lowest TotalCost; on ties the first entry seen
		// stays.
		while (open.Count > 0) {
			Node n = null;
			Plot pn = null;
			foreach (KeyValuePair<Plot,Node> n2 in open) {
				if (n == null) {
					n = n2.Value;
					pn = n2.Key;
				}
				if (n.TotalCost() > n2.Value.TotalCost()) {
					n = n2.Value;
					pn = n2.Key;
				}
			}
			open.Remove(pn);
			closed.Add(pn, n);
			// At the depth cap the node closed last is returned, which need not be near the
			// target.
			if (pn == endPlot || closed.Count >= maxDepth) {
				return n;
			}
			foreach (Vector2 v in neighbors) {
				float x = n.x + v.x;
				float y = n.y + v.y;
				Plot candidate = field.GetPlot(x, y);
				if (candidate == null) {
					continue;
				}
				if (closed.ContainsKey(candidate)) {
					continue;
				}
				// Straight steps add nothing and diagonal ones add 4, before plot cost, jitter and
				// the cost so far. Plots that Traversible rejects get 10000 more, so they are
				// taken only when no cheaper route reaches the target.
				float travelCost = v.x == 0 || v.y == 0 ? 0 : 4;
				travelCost += candidate.TravelCost(rules);
				travelCost += Random.Range (0, rules.maxRandomCost);
				travelCost += n.bestCost;
				if (!candidate.Traversible(rules)) {
					travelCost += 10000;
				}
				if (!open.ContainsKey(candidate)) {
					Node nn = new Node();
					nn.x = x; nn.y = y;
					nn.hCost = H(nn, endPlot.X, endPlot.Y);
					nn.bestCost = travelCost;
					nn.bestPrev = n;
					open.Add(candidate, nn);					
				}
				else {
					if (travelCost < open[candidate].bestCost) {
						open[candidate].bestCost = travelCost;
						open[candidate].bestPrev = n;
					}
				}
			}
		}
		Debug.LogWarning("Could not find a path to mouse cursor.");
		return null;
	}

	/// <summary>
	/// Diagonal-distance estimate scaled by 10: dx 3 and dy 5 give 3*1.4 + 2 = 6.2, so 62.
	/// </summary>
	private float H(Node n, float tx, float ty) {
		float xd = Mathf.Abs(tx - n.x);
		float yd = Mathf.Abs(ty - n.y);
		float ad = Mathf.Abs (xd-yd);
		float ret;
		if (xd < yd) {
			ret = xd*1.4f+ad;
		} else {
			ret = yd*1.4f+ad;
		}
		return ret*10f;
	}
}
