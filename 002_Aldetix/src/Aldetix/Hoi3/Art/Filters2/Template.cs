/*
 * Pairs a country with a name template string, and provides a copy method and a bracketed text
 * form.
 */
namespace Aldetix.Hoi3.Art.Filters2
{
	public class Template
	{
		private string _country;
		private string _templateStr;

		public Template(string country, string templateStr)
		{
			_country = country;
			_templateStr = templateStr;
		}

		public Template()
		{
			_country = "";
			_templateStr = "";
		}

		public string Country { get { return _country; } set { _country = value; } }
		public string TemplateStr { get { return _templateStr; } set { _templateStr = value; } }

		internal Template Copy()
		{
			return new Template(_country, _templateStr);
		}

		internal string getCountryAndTemplateString()
		{
			// Country "ABC" and template "%n%" give "[ABC]%n%".
			return "[" + _country + "]" + _templateStr;
		}
	}
}
