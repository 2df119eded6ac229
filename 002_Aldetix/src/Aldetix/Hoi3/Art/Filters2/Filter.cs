using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using App;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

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

    /// <summary>
    /// Classifies a unit by a boolean expression and names it from per-country templates. Name,
    /// FilterId, BoolExpression and Templates are stored by XmlSerializer; the rest follows from
    /// them.
    /// </summary>
    public class Filter
    {
        private string _name = "";
        private string _filterId = "";
        private string _boolExpression = "";
        private List<Template> _templates = new List<Template>();
        private List<string> _errors = new List<string>();
        private IEvaluable _evalExpr;
        private string _targetFormations = "";
        private FilterValidity _validity;

        public string Name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// The id that the f keywords of other filters name, e.g. "armdiv" in minf(armdiv,2).
        /// </summary>
        public string FilterId { get { return _filterId; } set { _filterId = value; } }

        /// <summary>
        /// Stored in unit.TypeHash for the formations this filter classifies, and compared there by
        /// the f conditions, which hash their ids the same way.
        /// </summary>
        public int FilterIdHash { get { return _filterId.GetHashCode(); } }

        /// <summary>
        /// Setting it parses the text: Errors gets the lexer's and parser's messages, and only
        /// without errors is the condition tree built and TargetFormations filled. The filter is
        /// unchecked again until validate runs.
        /// </summary>
        public string BoolExpression
        {
            get { return _boolExpression; }
            set
            {
                _boolExpression = value ?? "";
                _errors = new List<string>();
                _evalExpr = null;
                _targetFormations = "";
                _validity = FilterValidity.Unknown;

                Filters2Lexer lexer = new Filters2Lexer(new ANTLRStringStream(_boolExpression));
                Filters2Parser parser = new Filters2Parser(new CommonTokenStream(lexer));
                ITree tree = (ITree)parser.expression().Tree;
                _errors.AddRange(lexer.getErrors());
                _errors.AddRange(parser.getErrors());
                if (_errors.Count > 0)
                    return;

                try
                {
                    _evalExpr = ExpressionBuilder.build(tree);
                }
                catch (OverflowException e)
                {
                    _errors.Add(e.Message);
                    return;
                }
                List<FormCon> formCons = new List<FormCon>();
                FormCon.findFormCons(_evalExpr, ref formCons);
                foreach (FormCon formCon in formCons)
                {
                    string formation = ((int)formCon.Formation).ToString();
                    if (!_targetFormations.Contains(formation))
                        _targetFormations += (_targetFormations.Length > 0 ? "," : "") + formation;
                }
            }
        }

        [XmlIgnore]
        public List<string> Errors { get { return _errors; } }

        /// <summary>
        /// The numbers of the formations named by form(...) in the expression, e.g. "1,2";
        /// "" when there is none.
        /// </summary>
        public string TargetFormations { get { return _targetFormations; } }

        public FilterValidity Validity { get { return _validity; } }

        public List<Template> Templates { get { return _templates; } }

        /// <summary>
        /// Splits "[GER]text[***]text" into one template per three-character country code. The
        /// template text runs up to the next '['.
        /// </summary>
        public void addTemplatesFromString(string templateStr)
        {
            Regex regex = new Regex(@"\[([A-Z\*]{3})\]([^\[]*)");
            foreach (Match t in regex.Matches(templateStr))
            {
                _templates.Add(new Template(t.Groups[1].Value, t.Groups[2].Value));
            }
        }

        /// <summary>
        /// An exact country match wins. Otherwise the last "***" template is returned, or null if
        /// there is none.
        /// </summary>
        public Template getTemplate(string country)
        {
            Template defaultTemplate = null;
            foreach (Template template in _templates)
            {
                if (template.Country == country)
                    return template;
                if (template.Country == "***")
                    defaultTemplate = template;
            }
            return defaultTemplate;
        }

        /// <summary>
        /// The template text for the country as getTemplate picks it, or "" if there is none.
        /// </summary>
        public string getTemplateString(string country)
        {
            Template template = getTemplate(country);
            return template != null ? template.TemplateStr : "";
        }

        /// <summary>
        /// Only a filter that validate found Ok can match.
        /// </summary>
        public bool evaluate(Unit unit)
        {
            return _validity == FilterValidity.Ok && _evalExpr.eval(unit);
        }

        /// <summary>
        /// InvalidExpression when the expression did not parse, DuplicateId when another filter
        /// of the list has the same FilterId, else Ok.
        /// </summary>
        public void validate(List<Filter> filters)
        {
            if (_evalExpr == null)
            {
                _validity = FilterValidity.InvalidExpression;
                return;
            }
            _validity = FilterValidity.Ok;
            foreach (Filter filter in filters)
            {
                if (filter != this && filter.FilterId == _filterId)
                {
                    _validity = FilterValidity.DuplicateId;
                    break;
                }
            }
        }

        /// <summary>
        /// A deep copy with the same name, id, expression and templates; it is unchecked until
        /// validate runs.
        /// </summary>
        public Filter Copy()
        {
            Filter filter = new Filter();
            filter.Name = _name;
            filter.FilterId = _filterId;
            filter.BoolExpression = _boolExpression;
            foreach (Template template in _templates)
            {
                filter._templates.Add(template.Copy());
            }
            return filter;
        }

        public static void SerializeFilters(List<Filter> filters, string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<Filter>));
            using (TextWriter writer = new StreamWriter(path))
            {
                serializer.Serialize(writer, filters);
            }
        }

        public static List<Filter> DeserializeFilters(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<Filter>));
            using (TextReader reader = new StreamReader(path))
            using (XmlReader xml = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                return (List<Filter>)serializer.Deserialize(xml);
            }
        }
    }
}
