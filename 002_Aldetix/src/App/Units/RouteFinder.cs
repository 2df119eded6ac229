using System.Collections;
using System.Collections.Generic;

namespace App.Units {
	/// <summary>
	/// A node of a route search: the cost of the steps so far (the weight), an estimate of the
	/// rest (the subtree value) and the node the search is heading for (the linked node).
	/// </summary>
	abstract class WeightedNode {
		private WeightedNode parent;
		private WeightedNode linked;
		private double weight;
		private double subtreeValue;

		protected WeightedNode(WeightedNode parent, WeightedNode linked, double weight) {
			this.parent = parent;
			this.linked = linked;
			this.weight = weight;
		}

		internal WeightedNode GetParent() { return parent; }
		internal WeightedNode GetLinkedNode() { return linked; }
		internal void SetLinkedNode(WeightedNode node) { linked = node; }
		internal double GetWeight() { return weight; }
		internal void SetWeight(double value) { weight = value; }
		internal double GetSubtreeValue() { return subtreeValue; }
		protected void SetSubtreeValue(double value) { subtreeValue = value; }

		public abstract bool IsCompatible(WeightedNode other);
		/// <summary>Sets the estimate of the remaining cost.</summary>
		public abstract void Recalculate();
		public abstract void CollectChildren(ArrayList children);
	}

	/// <summary>
	/// Finds the cheapest route from a start node to a goal node (A*): each step costs 1 and the
	/// nodes' own estimate guides the search.
	/// </summary>
	class RouteFinder {
		private readonly List<WeightedNode> route = new List<WeightedNode>();

		internal void calculate(WeightedNode start, WeightedNode goal) {
			route.Clear();
			List<WeightedNode> open = new List<WeightedNode> { start };
			List<WeightedNode> closed = new List<WeightedNode>();
			start.Recalculate();
			ArrayList children = new ArrayList();
			while (open.Count > 0) {
				WeightedNode current = open[0];
				foreach (WeightedNode node in open) {
					if (node.GetWeight() + node.GetSubtreeValue() < current.GetWeight() + current.GetSubtreeValue()) {
						current = node;
					}
				}
				if (current.IsCompatible(goal)) {
					for (WeightedNode node = current; node != null; node = node.GetParent()) {
						route.Insert(0, node);
					}
					return;
				}
				open.Remove(current);
				closed.Add(current);
				current.CollectChildren(children);
				foreach (WeightedNode child in children) {
					child.SetWeight(current.GetWeight() + 1);
					if (closed.Exists(node => node.IsCompatible(child))) {
						continue;
					}
					int index = open.FindIndex(node => node.IsCompatible(child));
					if (index < 0) {
						child.Recalculate();
						open.Add(child);
					} else if (child.GetWeight() < open[index].GetWeight()) {
						child.Recalculate();
						open[index] = child;
					}
				}
			}
		}

		/// <summary>The nodes of the route found, from the start to the goal; empty when there is none.</summary>
		internal List<WeightedNode> getNodes() {
			return route;
		}
	}
}
