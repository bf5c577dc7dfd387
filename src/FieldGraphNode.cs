/*
 * Stores plots in a quadtree over the ground plane, keyed by grid x and y. One shared static root
 * replaces itself with a larger root whenever a lookup or insert falls outside it. Each node has
 * an integer side length (scale) and a centre, and scale-1 leaves hold one Plot and stamp their
 * centre onto it. FieldCreator sets a root of scale 2 centred at (0.5, 0.5), so integer
 * coordinates land on leaf centres: (0, 0) and (1, 1) become the centres of two of its four
 * scale-1 children.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldGraphNode {
	
	private static FieldGraphNode ROOT;
	
	/// <summary>
	/// TL and TR are the halves with the smaller y, and BL and BR the halves with the larger y.
	/// </summary>
	public enum Dir { TL, TR, BL, BR }
	
	private FieldGraphNode[] children;
	/// <summary>
	/// Side length, halved at each level by CreateChild and doubled by ExpandRoot.
	/// </summary>
	private int scale;
	private float x;
	private float y;
	private Plot data;

	public FieldGraphNode (int scale, float x, float y) {
		this.scale = scale;
		this.x = x;
		this.y = y;
		children = new FieldGraphNode[4];
	}

	// Static methods!

	// Returns the root.
	public static FieldGraphNode Root () {
		return ROOT;
	}

	public static void SetRoot (FieldGraphNode r) {
		ROOT = r;
	}

	// Returns the plot stored at the given position.
	public Plot GetNode (float px, float py) {
		// Only the root checks bounds, and the bounds are inclusive. scale / 2 is integer
		// division, which is exact for the even scales a root has here. A query outside the bounds
		// grows the root, so GetNode can change the tree.
		if (this == ROOT) {
			if (px < x - scale / 2 || px > x + scale / 2 || py < y - scale / 2 || py > y + scale / 2) {
				ExpandRoot(px, py);

				return ROOT.GetNode(px, py);
			}
		}

		if (scale == 1) {
			return data;
		}

		FieldGraphNode target;
		if (py < y) {
			if (px < x) {
				target = GetChild(FieldGraphNode.Dir.TL);
			}
			else {
				target = GetChild(FieldGraphNode.Dir.TR);
			}
		}
		else {
			if (px < x) {
				target = GetChild(FieldGraphNode.Dir.BL);
			}
			else {
				target = GetChild(FieldGraphNode.Dir.BR);
			}
		}

		// A missing child means nothing was ever inserted in that quadrant, so the lookup returns
		// null.
		if (target == null) {
			// There's high probability this is out of bounds.
			return null;
		}

		return target.GetNode(px, py);
	}

	/// <summary>
	/// Defaults onlyIfEmpty to true.
	/// </summary>
	public void AddNode (float px, float py, Plot p) {
		AddNode(px, py, p, true);
	}

	public void AddNode (float px, float py, Plot p, bool onlyIfEmpty) {
		if (this == ROOT) {
			if (px < x - scale / 2 || px > x + scale / 2 || py < y - scale / 2 || py > y + scale / 2) {
				ExpandRoot(px, py);

				// Continues through the three-argument overload, so after an expansion onlyIfEmpty
				// is true whatever the caller passed.
				ROOT.AddNode(px, py, p);
				return;
			}
		}

		if (scale == 1) {
			// In a single-node situation, we don't need to create new children.
			if (!onlyIfEmpty || data == null) {
				data = p;
				data.X = x;
				data.Y = y;
			}
			return;
		}

		if (py < y) {
			if (px < x) {
				AlwaysGetChild(FieldGraphNode.Dir.TL).AddNode(px, py, p, onlyIfEmpty);
			}
			else {
				AlwaysGetChild(FieldGraphNode.Dir.TR).AddNode(px, py, p, onlyIfEmpty);
			}
		}
		else {
			if (px < x) {
				AlwaysGetChild(FieldGraphNode.Dir.BL).AddNode(px, py, p, onlyIfEmpty);
			}
			else {
				AlwaysGetChild(FieldGraphNode.Dir.BR).AddNode(px, py, p, onlyIfEmpty);
			}
		}
	}

	private FieldGraphNode GetChild (FieldGraphNode.Dir n) {
		return children[(int)n];
	}

	private FieldGraphNode AlwaysGetChild (FieldGraphNode.Dir n) {
		if (children[(int)n] == null) {
			CreateChild(n);
		}

		return children[(int)n];
	}

	private void CreateChild(FieldGraphNode.Dir n) {
		if (scale == 1) {
			Debug.LogError("Trying to create a child on a leaf node.");
		}
		float nsc = (scale / 2f);
		if (n == FieldGraphNode.Dir.TL) {
			children[(int)n] = new FieldGraphNode((int)nsc, x - (nsc / 2f), y - (nsc / 2f));
		}
		else if (n == FieldGraphNode.Dir.TR) {
			children[(int)n] = new FieldGraphNode((int)nsc, x + (nsc / 2f), y - (nsc / 2f));
		}
		else if (n == FieldGraphNode.Dir.BL) {
			children[(int)n] = new FieldGraphNode((int)nsc, x - (nsc / 2f), y + (nsc / 2f));
		}
		else if (n == FieldGraphNode.Dir.BR) {
			children[(int)n] = new FieldGraphNode((int)nsc, x + (nsc / 2f), y + (nsc / 2f));
		}
	}

	/// <summary>
	/// For example, with a root of scale 2 centred at (0.5, 0.5) and the point (3, 0.5), the new
	/// root has scale 4 and centre (1.5, 1.5) and covers -0.5 to 3.5. The old root becomes its TL
	/// child, exactly where CreateChild would put it. Each call doubles the root once, and GetNode
	/// and AddNode repeat it until the point fits.
	/// </summary>
	private void ExpandRoot (float px, float py) {
		float rx, ry;
		FieldGraphNode.Dir putHere;
		if (py < y) {
			if (px < x) {
				rx = x - scale / 2;
				ry = y - scale / 2;
				putHere = FieldGraphNode.Dir.BR;
			}
			else {
				rx = x + scale / 2;
				ry = y - scale / 2;
				putHere = FieldGraphNode.Dir.BL;
			}
		}
		else {
			if (px < x) {
				rx = x - scale / 2;
				ry = y + scale / 2;
				putHere = FieldGraphNode.Dir.TR;
			}
			else {
				rx = x + scale / 2;
				ry = y + scale / 2;
				putHere = FieldGraphNode.Dir.TL;
			}
		}

		FieldGraphNode newRoot = new FieldGraphNode(scale * 2, rx, ry);
		newRoot.children[(int)putHere] = this;

		ROOT = newRoot;
	}

	public void Draw () {
		// The colour is 1/scale, so leaves are drawn yellow and larger nodes darker.
		Debug.DrawLine(new Vector3(x - (scale / 2f), 2, y - (scale / 2f)), new Vector3(x - (scale / 2f), 2, y + (scale / 2f)), new Color(1.0f / (float)scale, 1.0f / (float)scale, 0));
		Debug.DrawLine(new Vector3(x + (scale / 2f), 2, y - (scale / 2f)), new Vector3(x + (scale / 2f), 2, y + (scale / 2f)), new Color(1.0f / (float)scale, 1.0f / (float)scale, 0));
		Debug.DrawLine(new Vector3(x - (scale / 2f), 2, y - (scale / 2f)), new Vector3(x + (scale / 2f), 2, y - (scale / 2f)), new Color(1.0f / (float)scale, 1.0f / (float)scale, 0));
		Debug.DrawLine(new Vector3(x - (scale / 2f), 2, y + (scale / 2f)), new Vector3(x + (scale / 2f), 2, y + (scale / 2f)), new Color(1.0f / (float)scale, 1.0f / (float)scale, 0));
		foreach (FieldGraphNode child in children) {
			if (child != null) {
				child.Draw();
			}
		}
	}
	
	
	/// <summary>
	/// Walks depth-first in TL, TR, BL, BR order, skipping empty children and null plots. Defining
	/// GetEnumerator lets foreach run directly over a node.
	/// </summary>
	public IEnumerator<Plot> GetEnumerator () {
        if (scale == 1) {
			yield return data;
		}
		else {
			foreach (FieldGraphNode child in children) {
				if (child != null) {
					foreach (Plot p in child) {
						if (p != null) {
							yield return p;
						}
					}
				}
			}
		}
	}
}
