using System.Collections.Generic;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
	/// <summary>
	/// A node of the expression tree: a Condition, or an operator over other nodes.
	/// </summary>
	public abstract class Expression : IEvaluable
	{
		public abstract bool eval(Unit unit);

		public abstract List<IEvaluable> getChildren();
	}
}
