/*
 * Filter condition that holds once at least the given number of the unit's targets carry one of
 * the listed type identifiers, compared as string hash codes.
 */
using System.Collections.Generic;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
	public class MinCon : Condition
	{
		int[] _hashs;
		int _count;
		EvalTargetType _targetType;

		public MinCon(string fid, int count, EvalTargetType target) : this(new string[] { fid }, count, target) { }
		public MinCon(string[] fids, int count, EvalTargetType target)
		{
			_hashs = new int[fids.Length];
			for (int i = 0; i < fids.Length; i++)
				_hashs[i] = fids[i].GetHashCode();
			_count = count;
			_targetType = target;
		}

		public override bool eval(Unit unit)
		{
			int count = 0;
			List<Unit> target = unit.GetTargets(_targetType);
			foreach (Unit u in target)
			{
				int id = u.GetTypeHash();
				foreach (int hash in _hashs)
				{
					if (id == hash)
					{
						count++;
						// Returns as soon as the threshold is reached, so with count 2 it succeeds
						// on the second match without scanning the rest. If too few targets match,
						// the loop ends and the result is false.
						if (count >= _count)
							return true;
						break;
					}
				}
			}
			return false;
		}

		public override List<IEvaluable> getChildren() { return new List<IEvaluable>(); }
	}
}
