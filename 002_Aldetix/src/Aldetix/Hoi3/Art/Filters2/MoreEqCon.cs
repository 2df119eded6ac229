/*
 * Filter condition that holds when the unit's targets contain at least as many of the first type
 * as of the second, matched by string hash code.
 */
using System.Collections.Generic;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
	public class MoreEqCon : Condition
	{
		int _hashMore;
		int _hashLess;
		EvalTargetType _targetType;

		public MoreEqCon(string fidMore, string fidLess, EvalTargetType target)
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

			// Equal counts, including an empty target list, give 0 and so true.
			return count >= 0;
		}

		public override List<IEvaluable> getChildren() { return new List<IEvaluable>(); }
	}
}
