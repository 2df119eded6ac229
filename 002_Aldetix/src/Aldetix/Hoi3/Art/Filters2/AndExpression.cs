using System.Collections.Generic;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
	/// <summary>
	/// Short-circuits: the second term is not evaluated when the first fails.
	/// </summary>
	public class AndExpression : BinaryExpression
	{
		public AndExpression(IEvaluable term1, IEvaluable term2)
		{
			_term1 = term1;
			_term2 = term2;
		}

		public override bool eval(Unit unit) { return _term1.eval(unit) && _term2.eval(unit); }

		public override List<IEvaluable> getChildren() { return new List<IEvaluable>(new IEvaluable[] { _term1, _term2 }); }
	}
}
