namespace Aldetix.Hoi3.Art.Filters2
{
    /// <summary>
    /// Same as LeastCon except that matches may equal the non-matches.
    /// </summary>
    public class LeastEqCon : Condition
    {
        private readonly int[] _hashs;
        private readonly EvalTargetType _targetType;

        public LeastEqCon(string fid, EvalTargetType target)
            : this(new[] {fid}, target)
        {
        }

        /// <summary>
        /// Throws if the array or any element in it is null. With an empty array, eval always
        /// returns false.
        /// </summary>
        public LeastEqCon(string[] fids, EvalTargetType target)
        {
            _hashs = new int[fids.Length];

            for (int i = 0; i < fids.Length; i++) {
                _hashs[i] = fids[i].GetHashCode();
            }

            _targetType = target;
        }

        #region Overrides of Condition

        public override bool eval(App.Unit unit)
        {
            int matches = 0;
            int nonMatches = 0;

            var targetUnits = unit.GetTargets(_targetType);

            foreach (var memberUnit in targetUnits)
            {
                // get hash
                int memberHash = memberUnit.GetTypeHash();

                // compare; a member that matches none of the ids adds to nonMatches
                bool found = false;
                foreach (var hash in _hashs) {
                    if (memberHash == hash) {
                        found = true;
                        break;
                    }
                }

                if (found)
                    ++matches;
                else
                    ++nonMatches;
            }

            // Differs from LeastCon only in using <=, so a tie such as 2 matches against 2
            // non-matches passes.
            return matches > 0 && matches <= nonMatches;
        }

        public override System.Collections.Generic.List<IEvaluable> getChildren()
        {
            return new System.Collections.Generic.List<IEvaluable>();
        }

        #endregion
    }
}
