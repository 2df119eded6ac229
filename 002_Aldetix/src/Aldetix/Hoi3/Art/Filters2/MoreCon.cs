/*
 * Filter condition that holds when the unit's targets contain strictly more of the first type than
 * of the second, matched by string hash code.
 */
using System.Collections.Generic;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
	public class MoreCon : Condition
	{
		int _hashMore;
		int _hashLess;
		EvalTargetType _targetType;

		public MoreCon(string fidMore, string fidLess, EvalTargetType target)
		{
			_hashMore = fidMore.GetHashCode();
			_hashLess = fidLess.GetHashCode();
			_targetType = target;
		}

		public override bool eval(Unit unit)
		{
			int count = 0;
			List<Unit> target = unit.GetTargets(_targetType);
			foreach (Unit u in target)
			{
				int id = u.GetTypeHash();
				if (id == _hashMore)
					count++;
				if (id == _hashLess)
					count--;
			}

			// Example: 3 of the first type and 1 of the second give 2, so true. An empty target
			// list gives 0, so false.
			return count > 0;
		}

		public override List<IEvaluable> getChildren() { return new List<IEvaluable>(); }
	}
}
