/*
 * Defines the contract every filter condition follows: evaluate a unit, render a bracketed string,
 * copy itself and report validity. compileTerms is an optional precompute hook, and XmlInclude
 * lets XmlSerializer handle both subclasses.
 */
using System.Xml.Serialization;
using ART.HOI3;

namespace Aldetix.Hoi3.Art.Filters
{
    [XmlInclude(typeof(FormationCondition))]
    [XmlInclude(typeof(CompositionCondition))]
    public abstract class ConditionBase
    {
        internal abstract bool evaluate(Unit unit);
        internal abstract string getConditionString();
        internal abstract ConditionBase Copy();
        internal abstract bool isValid();

        protected ConditionBase()
        {
        }

        internal virtual void compileTerms()
        {
        }
    }
}
