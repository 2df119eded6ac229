/*
 * Matches a unit whose formation type is any of those listed; an empty list matches nothing.
 * addFormation keeps the list free of duplicates. getConditionString renders the list as
 * "[form:division,corps]" using the enum names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aldetix.Hoi3.Art.Core;
using ART.HOI3;

namespace Aldetix.Hoi3.Art.Filters
{
    public class FormationCondition : ConditionBase
    {
        public List<FormationType> terms = new List<FormationType>();

        public FormationCondition()
        {
        }

        public void addFormation(FormationType formationType)
        {
            if (!terms.Contains(formationType))
            {
                terms.Add(formationType);
            }
        }

        public void removeFormation(FormationType formationType)
        {
            terms.Remove(formationType);
        }

        internal override bool evaluate(Unit unit)
        {
            foreach (FormationType ut in terms)
            {
                if (unit.GetFormationType() == ut)
                {
                    return true;
                }
            }
            return false;
        }

        internal override string getConditionString()
        {
            string ret = "[form:";
            for (int i = 0; i < terms.Count; i++)
            {
                // The last name gets no trailing comma, and an empty list gives "[form:]".
                ret += (i < terms.Count - 1) ? terms[i] + "," : terms[i].ToString();
            }
            ret += "]";
            return ret;
        }

        internal override ConditionBase Copy()
        {
            FormationCondition condition = new FormationCondition();
            foreach (FormationType ut in terms)
            {
                condition.terms.Add(ut);
            }
            return condition;
        }

        internal bool containsFormation(FormationType formation)
        {
            foreach (FormationType ut in terms)
            {
                if (ut == formation)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Air is tested before sea, so a list holding both air and navy types reports air. Any
        /// other list reports land.
        /// </summary>
        internal Domain getDomain()
        {
            if (containsFormation(FormationType.air) || containsFormation(FormationType.wing))
                return Domain.air;

            if (containsFormation(FormationType.navy) || containsFormation(FormationType.ship))
                return Domain.sea;

            return Domain.land;
        }

        /// <summary>
        /// Returns true if regiment, wing or ship is listed, even when larger formations are listed
        /// too.
        /// </summary>
        internal bool isElementCondition()
        {
            if (terms.Contains(FormationType.regiment)
                || terms.Contains(FormationType.wing)
                || terms.Contains(FormationType.ship))
                return true;

            return false;
        }

        /// <summary>
        /// Formation terms are never rejected, so this condition never marks a filter invalid.
        /// </summary>
        internal override bool isValid()
        {
            return true;
        }
    }
}
