/*
 * Pairs a country code with a name template. getCountryAndTemplateString writes it as "[GER]text",
 * the bracket form that Filter.addTemplatesFromString parses.
 */
namespace Aldetix.Hoi3.Art.Filters
{
    public class FilterTemplate
    {
        internal string country;
        internal string templateStr;

        public FilterTemplate(string country, string templateStr)
        {
            this.country = country;
            this.templateStr = templateStr;
        }

        /// <summary>
        /// XmlSerializer uses this constructor. The second assignment wins, so country ends up
        /// empty.
        /// </summary>
        public FilterTemplate()
        {
            country = "***";
            country = "";
            templateStr = "";
        }

        public string Country
        {
            get { return country; }
            set { country = value; }
        }

        public string TemplateStr
        {
            get { return templateStr; }
            set { templateStr = value; }
        }

        internal FilterTemplate Copy()
        {
            return new FilterTemplate(country, templateStr);
        }

        internal string getCountryAndTemplateString()
        {
            return "[" + country + "]" + templateStr;
        }
    }
}
