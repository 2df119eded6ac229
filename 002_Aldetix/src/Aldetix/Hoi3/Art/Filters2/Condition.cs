namespace Aldetix.Hoi3.Art.Filters2
{
	/// <summary>
	/// A leaf of the expression tree: one keyword test such as form(div) or min(MEC,1).
	/// </summary>
	public abstract class Condition : Expression
	{
	}
}
