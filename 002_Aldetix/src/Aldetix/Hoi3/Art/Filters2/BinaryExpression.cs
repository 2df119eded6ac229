namespace Aldetix.Hoi3.Art.Filters2
{
	/// <summary>
	/// An operator with two terms, set by the constructor of the subclass.
	/// </summary>
	public abstract class BinaryExpression : Expression
	{
		protected IEvaluable _term1;
		protected IEvaluable _term2;
	}
}
