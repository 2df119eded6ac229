/*
 * Condition that passes when a unit's Formation equals the FormationType fixed at construction. A
 * static helper walks an IEvaluable tree depth-first and collects every FormCon it meets.
 */
using Aldetix.Hoi3.Art.Core;

namespace Aldetix.Hoi3.Art.Filters2
{
    public class FormCon : Condition
    {
        private readonly FormationType _formation;

        public FormCon(FormationType formation)
        {
            _formation = formation;
        }

        #region Overrides of Condition

        public override bool eval(App.Unit unit)
        {
            return unit.Formation == _formation;
        }

        /// <summary>
        /// Visits each node before its children and skips null children. The root itself must not
        /// be null, since getChildren is called on it.
        /// </summary>
        internal static void findFormCons(IEvaluable _evalExpr, ref System.Collections.Generic.List<FormCon> formCons)
        {
            if (_evalExpr is FormCon)
            {
                formCons.Add((FormCon) _evalExpr);
            }

            foreach (var child in _evalExpr.getChildren())
            {
                if (child != null)
                {
                    findFormCons(child, ref formCons);
                }
            }
        }

        public FormationType Formation
        {
            get { return _formation; }
        }

        /// <summary>
        /// A fresh empty list each call makes FormCon a leaf, which ends the findFormCons recursion
        /// here.
        /// </summary>
        public override System.Collections.Generic.List<IEvaluable> getChildren()
        {
            return new System.Collections.Generic.List<IEvaluable>();
        }

        #endregion
    }
}
