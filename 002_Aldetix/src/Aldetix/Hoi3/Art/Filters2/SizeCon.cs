/*
 * Filter condition on the number of targets: the count must be at least the minimum and, when the
 * maximum is 1 or more, at most the maximum.
 */
using System.Collections.Generic;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
	public class SizeCon : Condition
	{
		int _min;
		int _max;
		EvalTargetType _targetType;

		public SizeCon(int min, int max, EvalTargetType target)
		{
			_min = min;
			_max = max;
			_targetType = target;
		}


		public override bool eval(Unit unit)
		{
			List<Unit> target = unit.GetTargets(_targetType);
			// Example: min 2 and max 0 accept any count of 2 or more.
			return target.Count >= _min && (target.Count <= _max || _max < 1);
		}

		public override List<IEvaluable> getChildren() { return new List<IEvaluable>(); }
	}
}
