/*
 * Filter condition that passes when the targets matching any listed type are at least as many as
 * those matching none, so a tie passes, with identifiers compared as string hash codes.
 */
using System.Collections.Generic;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
	public class MostEqCon : Condition
	{
		int[] _hashs;
		EvalTargetType _targetType;

		public MostEqCon(string fid, EvalTargetType target) : this(new string[] { fid }, target) { }
		public MostEqCon(string[] fids, EvalTargetType target)
		{
			_hashs = new int[fids.Length];
			for (int i = 0; i < fids.Length; i++)
				_hashs[i] = fids[i].GetHashCode();
			_targetType = target;
		}

		public override bool eval(Unit unit)
		{
			int right = 0, wrong = 0;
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
				if (found)
					right++;
				else
					wrong++;
			}

			// Example: 2 matching and 2 other targets give true. An empty list gives false,
			// because right must be above zero.
			return right > 0 && right >= wrong;
		}

		public override List<IEvaluable> getChildren() { return new List<IEvaluable>(); }
	}
}
