/*
 * Decides whether a unit's direct or merged children fit a size range and per-unit-type count
 * limits. addTermsFromString parses a "[comp:min,max...]" string into terms and registers unknown
 * type abbreviations in Hoi3DB as it goes. compileTerms then folds the terms into the mins and
 * maxs arrays, which are indexed like Hoi3DB.unitTypes, and evaluate tallies the children by type
 * and checks each tally against those arrays. compileTerms must run after all parsing and before
 * evaluate, because the arrays are sized from the unit type count at compile time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using ART.HOI3;

namespace Aldetix.Hoi3.Art.Filters
{
    public class CompositionCondition : ConditionBase
    {
        /// <summary>
        /// These are inclusive bounds on the number of children. maxSize is also the ceiling that
        /// compileTerms clamps every per-type min and max to.
        /// </summary>
        public int minSize;
        public int maxSize;
        /// <summary>
        /// getConditionString writes these prefixes, but addTermsFromString compares against the
        /// literal '+', '#' and '-'. Changing a prefix here breaks the round trip.
        /// </summary>
        public static char MustChar = '+';
        public static char CanChar = '#';
        public static char NotChar = '-';

        public List<CompositionConditionTerm> terms = new List<CompositionConditionTerm>();

        /// <summary>
        /// All three arrays are indexed by unit type index. compileTerms builds mins and maxs, and
        /// evaluate rebuilds counts on every call.
        /// </summary>
        internal int[] counts;
        internal int[] mins;
        internal int[] maxs;

        public CompositionCondition()
        {
            minSize = 1;
            maxSize = 5;
        }

        internal override void compileTerms()
        {
            // Every type starts at min 0 and max maxSize. The passes below then adjust these in a
            // fixed order: can, then not, then must.
            mins = new int[Hoi3DB.unitTypes.Count];
            maxs = new int[Hoi3DB.unitTypes.Count];

            int i;
            for (i = 0; i < maxs.Length; ++i)
            {
                maxs[i] = maxSize;
            }

            int maxCanCount = 0;
            foreach (CompositionConditionTerm term in terms)
            {
                if (term.Can && term.Count > maxCanCount)
                {
                    maxCanCount = term.Count;
                }
            }
            // If there are "can" terms for any type, we need to subtract the largest "can" count from all
            // the maxes. This is because only one unit per element can be of a "can" unit type, ie. an
            // element can have perhaps 0 or 1 support regiments and also 0 or 1 armor regiments.
            {
                int j;
            
            if (maxCanCount > 0)
            {
                for (j = 0; j < maxs.Length; ++j)
                {
                    maxs[j] -= maxCanCount;
                    if (maxs[j] < 0)
                        maxs[j] = 0;
                }
            }
            }
            {
                // Each can term restores its own type's allowance, capped at maxSize. With
                // "2,5+1POL#5INF#5MIL#5GAR", the largest can count is 5, which zeroes every max;
                // INF, MIL and GAR then get 5 back.
                foreach (CompositionConditionTerm term in terms)
                if (term.Can)
                {
                    maxs[term.unitType] += term.Count;
                    if (maxs[term.unitType] > maxSize)
                    {
                        maxs[term.unitType] = maxSize;
                    }
                }
            }
            {
                // Not terms lower their type's max, floored at 0. With size 5, -5ARM leaves ARM a
                // max of 0, which forbids it.
                foreach (CompositionConditionTerm term in terms)
                {
                    if (term.Not)
                    {
                        maxs[term.unitType] -= term.Count;
                        if (maxs[term.unitType] < 0)
                        {
                            maxs[term.unitType] = 0;
                        }
                    }
                }
            }
            {
                // Must terms run last and raise both min and max by the count, capped at maxSize.
                // In the POL example above, POL's max was 0, so +1POL gives min 1 and max 1,
                // meaning exactly one. In "2,5+1INF", INF's max of 5+1 is clamped back to 5.
                foreach (CompositionConditionTerm term in terms)
                {
                    if (term.Must)
                    {
                        mins[term.unitType] += term.Count;
                        if (mins[term.unitType] > maxSize)
                        {
                            mins[term.unitType] = maxSize;
                        }
                        maxs[term.unitType] += term.Count;
                        if (maxs[term.unitType] > maxSize)
                        {
                            maxs[term.unitType] = maxSize;
                        }
                    }
                }
            }
        }

        public void addTermsFromString(string termStr)
        {
            // The groups are min size, max size and the remaining term text. An empty or
            // non-matching string falls back to sizes 1 and 5 and adds no terms. New terms are
            // appended to any terms already present.
            Regex regex = new Regex(@"\[comp:([0-9]*),([0-9]*)(.*)\]");
            Match m = regex.Match(termStr);
            minSize = (m.Groups[1].Value.Length > 0) ? Int32.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : 1;
            maxSize = (m.Groups[2].Value.Length > 0) ? Int32.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) : 5;
            // Each term is a prefix ('+' must, '#' can, '-' not), a count and an uppercase
            // abbreviation, as in "#36DD". A '!' prefix matches but sets no flag, so CleanUpTerms
            // treats that term as empty. The count digits must be present for Int32.Parse to
            // succeed.
            Regex termRegex = new Regex(@"([+#\-!])([0-9]*)([A-Z]*)");
            MatchCollection matches = termRegex.Matches(m.Groups[3].Value);
            foreach (Match m2 in matches)
            {
                char prefix = m2.Groups[1].Value[0];
                int count = Int32.Parse(m2.Groups[2].Value, CultureInfo.InvariantCulture);
                string unitTypeStr = m2.Groups[3].Value;
                int unitTypeIndex;
                // An unknown abbreviation becomes a new unit type at the end of Hoi3DB.unitTypes.
                // It is registered under this string in both maps, so later parses reuse its
                // index.
                if (!Hoi3DB.unitTypeMapExt.TryGetValue(unitTypeStr, out unitTypeIndex))
                {
                    var tmpUnitType = UnitType.fromString(unitTypeStr);
                    UnitType newUnitType = new UnitType(ref tmpUnitType);
                    Hoi3DB.unitTypes.Add(newUnitType);
                    unitTypeIndex = Hoi3DB.unitTypes.Count - 1;
                    Hoi3DB.unitTypeMap.Add(unitTypeStr, unitTypeIndex);
                    Hoi3DB.unitTypeMapExt.Add(unitTypeStr, unitTypeIndex);
                    Art.ArtLog.GetLog().Warn("Filter contains undefined element type (" + unitTypeStr + ")");
                }
                terms.Add(new CompositionConditionTerm(unitTypeIndex, prefix == '+', prefix == '#', prefix == '-', count));
            }
        }

        internal override bool evaluate(Unit unit)
        {
            List<Unit> unitChildren;
            if (!unit.HasMergedChildren)
                unitChildren = unit.Children;
            else
                unitChildren = unit.GetMergedChildren();

            // The size check comes first. A condition with no terms passes without touching the
            // compiled arrays.
            if (unitChildren.Count < minSize || unitChildren.Count > maxSize) return false;
            if (terms.Count == 0) return true;

            // Initialize counts
            counts = new int[mins.Length];
            // Count units by type (for each child of the unit)
            foreach (Unit unitChild in unitChildren)
            {
                // Each child's Type is used directly as an index, so it must be below the type
                // count that compileTerms saw.
                counts[unitChild.Type]++;
            }

            // Check counts against mins and maxes
            int i;
            // Types that no term mentions are checked too: they have min 0 and whatever max the
            // passes left. A single out-of-range tally fails the whole condition.
            for (i = 0; i < counts.Length; ++i)
            {
                if (counts[i] > maxs[i] || counts[i] < mins[i])
                {
                    return false;
                }
            }

            return true;
        }

        internal override string getConditionString()
        {
            // Writes the format that addTermsFromString reads, such as "[comp:2,5+1INF-5GAR]". A
            // term with several flags gets the first of must, can, not; a term with no flag gets
            // no prefix.
            string str = "[comp:";
            str += minSize + "," + maxSize;
            foreach (CompositionConditionTerm term in terms)
            {
                if (term.Must)
                {
                    str += MustChar;
                }
                else if (term.Can)
                {
                    str += CanChar;
                }
                else if (term.Not)
                {
                    str += NotChar;
                }
                str += term.Count;
                str += Hoi3DB.unitTypes[term.unitType].abbreviation;
            }
            str += "]";
            return str;
        }

        internal override ConditionBase Copy()
        {
            // The compiled arrays are not copied, so the copy needs compileTerms before evaluate.
            // The constructor also turns a count of 0 or less into 1.
            CompositionCondition condition = new CompositionCondition();
            condition.minSize = this.minSize;
            condition.maxSize = this.maxSize;
            foreach (CompositionConditionTerm term in terms)
            {
                condition.terms.Add(new CompositionConditionTerm(term.unitType, term.Must, term.Can, term.Not, term.Count));
            }
            return condition;
        }

        internal void CleanUpTerms()
        {
            // Remove empty terms
            for (int i=terms.Count - 1; i >= 0; i--)
            {
                // Walking backward keeps RemoveAt from shifting entries that have not been visited
                // yet.
                if (terms[i].isEmpty())
                    terms.RemoveAt(i);
            }

            // Join identical terms (ie. 2CAV,2CAV becomes 4CAV)
            Dictionary<string, CompositionConditionTerm> termsDict = new Dictionary<string, CompositionConditionTerm>();
            bool modifiedDictionary = false;
            foreach (CompositionConditionTerm term in terms)
            {
                // The key joins type index, Must, Can and Count, so only terms that agree on all
                // four merge. Two +2CAV terms become one +4CAV, but +2CAV and +3CAV stay apart.
                // The first term's object is kept and its Count grows in place.
                string hash =
                    term.unitType.ToString(CultureInfo.InvariantCulture)
                    + term.Must
                    + term.Can
                    + term.Count;
                CompositionConditionTerm existingTerm;
                if (termsDict.TryGetValue(hash, out existingTerm))
                {
                    termsDict.Remove(hash);
                    existingTerm.Count = existingTerm.Count + term.Count;
                    termsDict.Add(hash, existingTerm);

                    modifiedDictionary = true;
                }
                else
                {
                    termsDict.Add(hash, term);
                }
            }

            // The list is replaced only when a merge happened.
            if (modifiedDictionary)
                terms = new List<CompositionConditionTerm>(termsDict.Values);
        }

        internal override bool isValid()
        {
            bool valid = true;
            foreach (CompositionConditionTerm term in terms)
            {
                // Fails as soon as any term's unit type has an icon value of -1.
                if (Hoi3DB.unitTypes[term.unitType].icon == -1.0f)
                {
                    valid = false;
                    break;
                }
            }
            return valid;
        }

        internal bool containsUnitType(int ut)
        {
            foreach (CompositionConditionTerm term in terms)
            {
                if (term.unitType == ut)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// One rule for a unit type index. The flags are independent booleans, and compileTerms applies
    /// each set flag in its own pass. A default-constructed term is a must term with count 1.
    /// </summary>
    public class CompositionConditionTerm
    {
        internal int unitType;
        private bool must = true;
        private bool can;
        private bool not;
        private int count = 1;

        public CompositionConditionTerm()
        {
            count = 1;
        }

        public CompositionConditionTerm(int ut)
        {
            unitType = ut;
            count = 1;
        }
        public CompositionConditionTerm(int ut, bool must, bool can, bool not, int count)
        {
            unitType = ut;
            this.must = must;
            this.can = can;
            this.not = not;
            // Only this constructor clamps the count to at least 1; the Count setter accepts any
            // value.
            Count = (count > 0) ? count : 1;
        }

        /// <summary>
        /// Reads and writes the type by its abbrTr text. Setting an unknown text appends a new unit
        /// type and registers it under abbrTr in unitTypeMap and under abbreviation in
        /// unitTypeMapExt.
        /// </summary>
        public string UnitType
        {
            get { return Hoi3DB.unitTypes[unitType].abbrTr; }
            set
            {
                int tmpUnitType;
                if (Hoi3DB.unitTypeMap.TryGetValue(value, out tmpUnitType))
                {
                    unitType = tmpUnitType;
                }
                else
                {
                    var tmpUnitType2 = ART.HOI3.UnitType.fromString(value);
                    ART.HOI3.UnitType newUnitType = new ART.HOI3.UnitType(ref tmpUnitType2);
                    Hoi3DB.unitTypes.Add(newUnitType);
                    unitType = Hoi3DB.unitTypes.Count - 1;
                    Hoi3DB.unitTypeMap.Add(newUnitType.abbrTr, unitType);
                    Hoi3DB.unitTypeMapExt.Add(newUnitType.abbreviation, unitType);
                    Art.ArtLog.GetLog().Warn("Filter contains undefined element type (" + value + ")");
                }
            }
        }

        public bool Must
        {
            get { return must; }
            set { must = value; }
        }
        public bool Can
        {
            get { return can; }
            set { can = value; }
        }
        public bool Not
        {
            get { return not; }
            set { not = value; }
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        /// <summary>
        /// A term with no flag set has no effect in compileTerms, and CleanUpTerms removes it.
        /// </summary>
        internal bool isEmpty()
        {
            if (!must && !can && !not)
                return true;

            return false;
        }
    }
}
