/*
 * A named filter holds conditions that a unit must all satisfy, plus per-country name templates.
 * The named constructor puts a FormationCondition at index 0 and a CompositionCondition at index
 * 1, and FilterManager casts by those positions. Templates are looked up by country code, with a
 * "***" entry as the fallback, and the static activeCountry narrows the displayed template text to
 * one country. Conditions must be compiled before evaluate, and validate sets the flag that
 * evaluate checks first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using ART.HOI3;

namespace Aldetix.Hoi3.Art.Filters
{
    public class Filter
    {
        private string name;
        internal List<ConditionBase> conditions = new List<ConditionBase>();
        internal List<FilterTemplate> templates = new List<FilterTemplate>();
        private string id;
        private bool isValid = true;

        /// <summary>
        /// XmlSerializer uses this constructor. It leaves both lists empty so deserialization can
        /// fill them through the Conditions and Templates getters.
        /// </summary>
        public Filter()
        {
        }

        public Filter(string name)
        {
            this.name = name;
            conditions.Add(new FormationCondition());
            conditions.Add(new CompositionCondition());
        }

        /// <summary>
        /// Shared by every filter. When it is non-empty, CountryAndTemplateString shows only that
        /// country's template.
        /// </summary>
        internal static string activeCountry = "";

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string ConditionString
        {
            get { return getConditionString(); }
        }

        [XmlArrayItem(typeof(FormationCondition))]
        [XmlArrayItem(typeof(CompositionCondition))]
        public List<ConditionBase> Conditions
        {
            get { return conditions; }
        }

        public List<FilterTemplate> Templates
        {
            get { return templates; }
        }

        private string getConditionString()
        {
            StringBuilder s = new StringBuilder();
            foreach (ConditionBase condition in conditions)
            {
                s.Append(condition.getConditionString());
            }
            return s.ToString();
        }

        public string CountryAndTemplateString
        {
            get
            {
                if (activeCountry.Length > 0)
                {
                    return getCountryAndTemplateStringForCountry(activeCountry);
                }
                return getConcatTemplateString();
            }
        }

        private string getConcatTemplateString()
        {
            string t = "";
            StringBuilder s = new StringBuilder();
            foreach (FilterTemplate template in templates)
            {
                s.Append(template.getCountryAndTemplateString());
            }
            t = s.ToString();
            return t;
        }

        /// <summary>
        /// Returns the first template whose country matches the code exactly; otherwise the last
        /// "***" template seen, or null. With [***]A and [GER]B, "GER" gives B and "ENG" gives A.
        /// </summary>
        public FilterTemplate getTemplate(string countryCode)
        {
            FilterTemplate defaultTemplate = null;
            for (int i = 0; i < templates.Count; i++)
            {
                if (templates[i].country.Equals(countryCode))
                {
                    return templates[i];
                }
                else if (templates[i].country.Equals("***"))
                {
                    defaultTemplate = templates[i];
                }
            }
            return defaultTemplate;
        }

        internal string getTemplateStringForCountry(string countryCode)
        {
            FilterTemplate t = getTemplate(countryCode);
            if (t != null)
            {
                return t.TemplateStr;
            }
            return "";
        }

        private string getCountryAndTemplateStringForCountry(string countryCode)
        {
            FilterTemplate t = getTemplate(countryCode);
            if (t != null)
            {
                return t.getCountryAndTemplateString();
            }
            return "";
        }

        public Filter Copy()
        {
            // The named constructor's default conditions are cleared and replaced by copies.
            // Compiled condition data is not carried over, so compileConditions must run before
            // evaluate.
            Filter f = new Filter(name);
            f.conditions.Clear();
            foreach (ConditionBase condition in conditions)
            {
                f.conditions.Add(condition.Copy());
            }
            f.templates.Clear();
            foreach (FilterTemplate template in templates)
            {
                f.templates.Add(template.Copy());
            }
            return f;
        }

        internal bool evaluate(Unit unit)
        {
            // An invalid filter rejects every unit. Otherwise the conditions are ANDed, checking
            // stops at the first failure, and an empty list accepts.
            if (!isValid) return false;

            foreach (ConditionBase condition in conditions)
            {
                if (!condition.evaluate(unit)) return false;
            }

            return true;
        }

        internal void compileConditions()
        {
            foreach (ConditionBase condition in conditions)
            {
                condition.compileTerms();
            }
        }

        internal void addConditions(ConditionBase condition)
        {
            conditions.Add(condition);
        }

        public void addTemplatesFromString(string templateStr)
        {
            // Each match is a three-character code of uppercase letters or '*' in brackets,
            // followed by text up to the next '['. "[***]X[GER]Y" gives two templates. Template
            // text cannot contain '[', and any text before the first code is ignored.
            Regex regex = new Regex(@"\[([A-Z\*]{3})\]([^\[]*)");
            MatchCollection m = regex.Matches(templateStr);
            foreach (Match t in m)
            {
                string cty = t.Groups[1].Value;
                string str = t.Groups[2].Value;
                templates.Add(new FilterTemplate(cty, str));
            }
        }

        public bool IsValid
        {
            get { return isValid; }
        }

        internal void validate()
        {
            // Resetting first lets a filter become valid again after its conditions change.
            isValid = true;
            foreach (ConditionBase condition in conditions)
            {
                if (!condition.isValid())
                {
                    isValid = false;
                    break;
                }
            }
        }

        internal static void compileFilters(List<Filter> filters)
        {
            foreach (Filter filter in filters)
            {
                filter.compileConditions();
            }
        }
    }
}
