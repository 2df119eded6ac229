/*
 * Filter expression that negates its single child term, which getChildren exposes for tree walks.
 */
using System.Collections.Generic;
using App;


namespace Aldetix.Hoi3.Art.Filters2
{
	public class NotExpression : Expression
	{
		IEvaluable _term;

		public NotExpression(IEvaluable term)
		{
			_term = term;
		}

		public override bool eval(Unit unit) { return !_term.eval(unit); }

		public override List<IEvaluable> getChildren() { return new List<IEvaluable>(new IEvaluable[] { _term }); }
	}
}
