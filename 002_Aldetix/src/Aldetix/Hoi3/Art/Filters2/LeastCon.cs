/*
 * Condition that inspects a unit's targets of one EvalTargetType. It counts those whose type hash
 * equals the hash of any given id and those that match none. eval passes only when the match count
 * is nonzero and also below the non-match count.
 */
namespace Aldetix.Hoi3.Art.Filters2
{
    public class LeastCon : Condition
    {
        private readonly int[] _hashs;
        private readonly EvalTargetType _targetType;

        public LeastCon(string fid, EvalTargetType target)
            : this(new[] {fid}, target)
        {
        }

        public LeastCon(string[] fids, EvalTargetType target)
        {
            _hashs = new int[fids.Length];

            for (int i = 0; i < fids.Length; i++)
            {
                // Ids are kept only as string hash codes and compared with GetTypeHash. A null id
                // throws here, and duplicate ids change nothing because the inner search stops at
                // the first hit.
                _hashs[i] = fids[i].GetHashCode();
            }

            _targetType = target;
        }

        #region Overrides of Condition

        public override bool eval(App.Unit unit)
        {
            var matches = 0;
            int nonMatches = 0;

            var targetUnits = unit.GetTargets(_targetType);

            foreach (var memberUnit in targetUnits)
            {
                // get hash
                var memberHash = memberUnit.GetTypeHash();

                // compare; a member that matches none of the ids adds to nonMatches
                bool found = false;
                foreach (var hash in _hashs)
                {
                    if (memberHash == hash)
                    {
                        found = true;
                        break;
                    }
                }

                // For example, five targets with two matches give 2 < 3 and pass, while three
                // matches give 3 < 2 and fail.
                if (found)
                    ++matches;
                else
                    ++nonMatches;
            }

            // Needs at least one match, and strictly fewer matches than members that match none.
            // Zero members give false.
            return matches > 0 && matches < nonMatches;
        }

        public override System.Collections.Generic.List<IEvaluable> getChildren()
        {
            return new System.Collections.Generic.List<IEvaluable>();
        }

        #endregion
    }
}
