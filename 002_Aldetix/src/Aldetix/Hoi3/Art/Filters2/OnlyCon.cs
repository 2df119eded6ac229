/*
 * Filter condition that holds when every target of the unit carries one of the listed type
 * identifiers, compared as string hash codes.
 */
using System.Collections.Generic;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
	public class OnlyCon : Condition
	{
		int[] _hashs;
		EvalTargetType _targetType;

		public OnlyCon(string fid, EvalTargetType target) : this(new string[] { fid }, target) { }
		public OnlyCon(string[] fids, EvalTargetType target)
		{
			_hashs = new int[fids.Length];
			for (int i = 0; i < fids.Length; i++)
				_hashs[i] = fids[i].GetHashCode();
			_targetType = target;
		}

		public override bool eval(Unit unit)
		{
			List<Unit> target = unit.GetTargets(_targetType);
			foreach (Unit u in target)
			{
				int id = u.GetTypeHash();
				bool found = false;
				foreach (int hash in _hashs)
					if (id == hash)
					{
						found = true;
						break;
					}
				// The first unmatched target decides false. An empty target list never enters the
				// loop and yields true.
				if (!found)
					return false;
			}
			return true;
		}

		public override List<IEvaluable> getChildren() { return new List<IEvaluable>(); }
	}
}
