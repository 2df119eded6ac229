/*
 * Filter condition that holds while at most a given number of the unit's targets carry one of the
 * listed type identifiers. The identifiers are turned into string hash codes once, in the
 * constructor, and compared with each target's type hash.
 */
using System.Collections.Generic;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
	public class MaxCon : Condition
	{
		int[] _hashs;
		int _count;
		EvalTargetType _target;

		public MaxCon(string fid, int count, EvalTargetType target) : this(new string[] { fid }, count, target) { }
		public MaxCon(string[] fids, int count, EvalTargetType target)
		{
			_hashs = new int[fids.Length];
			for (int i = 0; i < fids.Length; i++)
				_hashs[i] = fids[i].GetHashCode();
			_count = count;
			_target = target;
		}

		public override bool eval(Unit unit)
		{
			int count = 0;
			List<Unit> target = unit.GetTargets(_target);
			foreach (Unit u in target)
			{
				int id = u.GetTypeHash();
				foreach (int hash in _hashs)
				{
					if (id == hash)
					{
						count++;
						// The break below counts each target once, even if its identifier is
						// listed twice. Example: with count 2, the third matching target returns
						// false.
						if (count > _count)
							return false;
						break;
					}
				}
			}
			return true;
		}

		public override List<IEvaluable> getChildren() { return new List<IEvaluable>(); }
	}
}
