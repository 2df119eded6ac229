/*
 * Filter condition that holds when exactly one of the unit's targets carries one of the listed
 * type identifiers, compared as string hash codes.
 */
using System.Collections.Generic;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
	public class OneCon : Condition
	{
		int[] _hashs;
		EvalTargetType _targetType;

		public OneCon(string fid, EvalTargetType target) : this(new string[] { fid }, target) { }
		public OneCon(string[] fids, EvalTargetType target)
		{
			_hashs = new int[fids.Length];
			for (int i = 0; i < fids.Length; i++)
				_hashs[i] = fids[i].GetHashCode();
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
						// Returns false as soon as a second match appears. No match at all ends
						// with count 0, which gives false.
						if (count > 1)
							return false;
					}
				}
			}
			return count == 1;
		}

		public override List<IEvaluable> getChildren() { return new List<IEvaluable>(); }
	}
}
