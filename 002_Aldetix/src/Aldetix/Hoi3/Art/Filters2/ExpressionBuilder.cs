using System;
using System.Globalization;
using Antlr.Runtime.Tree;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
	/// <summary>
	/// Turns the tree of Filters2Parser into IEvaluable objects. Plain keywords test the unit's
	/// elements by their unit type; the keywords ending in f test its sub-formations by the
	/// FilterId of the filter that classified them.
	/// </summary>
	internal static class ExpressionBuilder
	{
		/// <summary>
		/// node must come from a parse without errors. A count too large for an int throws
		/// OverflowException.
		/// </summary>
		internal static IEvaluable build(ITree node)
		{
			EvalTargetType element = EvalTargetType.Element;
			EvalTargetType unit = EvalTargetType.Unit;
			switch (node.Type)
			{
				case Filters2Parser.AND: return new AndExpression(build(node.GetChild(0)), build(node.GetChild(1)));
				case Filters2Parser.OR: return new OrExpression(build(node.GetChild(0)), build(node.GetChild(1)));
				case Filters2Parser.NOT: return new NotExpression(build(node.GetChild(0)));
				case Filters2Parser.FORM: return new FormCon(AssetLoader.FormationTypeByShortName[node.GetChild(0).Text]);
				case Filters2Parser.SIZE: return buildSize(node, element);
				case Filters2Parser.SIZEF: return buildSize(node, unit);
				case Filters2Parser.MIN: return new MinCon(ids(node, 1), count(node), element);
				case Filters2Parser.MINF: return new MinCon(ids(node, 1), count(node), unit);
				case Filters2Parser.MAX: return new MaxCon(ids(node, 1), count(node), element);
				case Filters2Parser.MAXF: return new MaxCon(ids(node, 1), count(node), unit);
				// none(x) is max(x,0).
				case Filters2Parser.NONE: return new MaxCon(ids(node, 0), 0, element);
				case Filters2Parser.NONEF: return new MaxCon(ids(node, 0), 0, unit);
				case Filters2Parser.ONE: return new OneCon(ids(node, 0), element);
				case Filters2Parser.ONEF: return new OneCon(ids(node, 0), unit);
				case Filters2Parser.ONLY: return new OnlyCon(ids(node, 0), element);
				case Filters2Parser.ONLYF: return new OnlyCon(ids(node, 0), unit);
				case Filters2Parser.MORE: return new MoreCon(node.GetChild(0).Text, node.GetChild(1).Text, element);
				case Filters2Parser.MOREF: return new MoreCon(node.GetChild(0).Text, node.GetChild(1).Text, unit);
				case Filters2Parser.MOREEQ: return new MoreEqCon(node.GetChild(0).Text, node.GetChild(1).Text, element);
				case Filters2Parser.MOREEQF: return new MoreEqCon(node.GetChild(0).Text, node.GetChild(1).Text, unit);
				case Filters2Parser.MOST: return new MostCon(ids(node, 0), element);
				case Filters2Parser.MOSTF: return new MostCon(ids(node, 0), unit);
				case Filters2Parser.MOSTEQ: return new MostEqCon(ids(node, 0), element);
				case Filters2Parser.MOSTEQF: return new MostEqCon(ids(node, 0), unit);
				case Filters2Parser.LEAST: return new LeastCon(ids(node, 0), element);
				case Filters2Parser.LEASTF: return new LeastCon(ids(node, 0), unit);
				case Filters2Parser.LEASTEQ: return new LeastEqCon(ids(node, 0), element);
				case Filters2Parser.LEASTEQF: return new LeastEqCon(ids(node, 0), unit);
				default: throw new ArgumentException("Unexpected node in filter expression: " + node.Text);
			}
		}

		/// <summary>
		/// size(n) means exactly n; size(m,n) means m to n, where n below 1 sets no upper bound.
		/// </summary>
		private static IEvaluable buildSize(ITree node, EvalTargetType target)
		{
			int min = int.Parse(node.GetChild(0).Text, CultureInfo.InvariantCulture);
			return new SizeCon(min, node.ChildCount > 1 ? count(node) : min, target);
		}

		/// <summary>
		/// The texts of all children but the last skipLast ones.
		/// </summary>
		private static string[] ids(ITree node, int skipLast)
		{
			string[] result = new string[node.ChildCount - skipLast];
			for (int i = 0; i < result.Length; i++)
				result[i] = node.GetChild(i).Text;
			return result;
		}

		/// <summary>
		/// The number in the last child.
		/// </summary>
		private static int count(ITree node)
		{
			return int.Parse(node.GetChild(node.ChildCount - 1).Text, CultureInfo.InvariantCulture);
		}
	}
}
