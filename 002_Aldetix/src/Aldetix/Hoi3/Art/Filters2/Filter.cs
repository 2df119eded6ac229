using System.Collections.Generic;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
    /// <summary>
    /// Turns a number into its numeral text.
    /// </summary>
    public delegate string GenerateNumeral(int number);
    public enum EvalTargetType { Unit, Element }
    /// <summary>
    /// Unknown is value 0, so it is the default before a filter has been checked.
    /// </summary>
    public enum FilterValidity { Unknown, Ok, InvalidExpression, DuplicateId }

    /// <summary>
    /// A filter node that tests a unit. getChildren exposes the nodes it contains.
    /// </summary>
    public interface IEvaluable
    {
        bool eval(Unit unit);
        List<IEvaluable> getChildren();
    }
}
