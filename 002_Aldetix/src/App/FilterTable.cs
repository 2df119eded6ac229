namespace App
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Aldetix.Hoi3.Art.Filters2;

    /// <summary>
    /// The rows behind the filter list, one a filter in priority order. The column order is the
    /// one FilterForm's Col constants name. Formations holds the filter's TargetFormations ("1,2")
    /// for the view buttons' LIKE terms; Validity is the FilterValidity as an int; Filter the
    /// filter itself.
    /// </summary>
    public class FilterTable : DataTable
    {
        /// <summary>
        /// The country whose template alone the Templates column shows; "" shows them all.
        /// </summary>
        private string templateCountry = "";

        public FilterTable()
        {
            Columns.Add("Priority", typeof(int));
            Columns.Add("Name", typeof(string));
            Columns.Add("ID", typeof(string));
            Columns.Add("Expression", typeof(string));
            Columns.Add("Templates", typeof(string));
            Columns.Add("Formations", typeof(string));
            Columns.Add("Validity", typeof(int));
            Columns.Add("Filter", typeof(object));
        }

        /// <summary>
        /// Appends empty rows for FillRows to fill.
        /// </summary>
        internal void AddRows(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Rows.Add(NewRow());
            }
        }

        /// <summary>
        /// Writes the list into the rows of the same positions; the table must hold as many rows.
        /// </summary>
        internal void FillRows(List<Filter> filters)
        {
            for (int i = 0; i < filters.Count; i++)
            {
                FillRow(Rows[i], i, filters[i]);
            }
        }

        /// <summary>
        /// Priority is the filter's place in the list counted from 1: the first filter that
        /// matches a unit names it.
        /// </summary>
        internal void FillRow(DataRow row, int index, Filter filter)
        {
            row["Priority"] = index + 1;
            row["Name"] = filter.Name;
            row["ID"] = filter.FilterId;
            row["Expression"] = filter.BoolExpression;
            row["Templates"] = TemplateText(filter);
            row["Formations"] = filter.TargetFormations;
            row["Validity"] = (int)filter.Validity;
            row["Filter"] = filter;
        }

        internal void RemoveRow(int index)
        {
            Rows.RemoveAt(index);
        }

        /// <summary>
        /// Shows in the Templates column only the template each filter would use for the country
        /// (its own, else "***"); "" shows every template again.
        /// </summary>
        internal void ShowTemplatesFor(string country)
        {
            templateCountry = country;
            foreach (DataRow row in Rows)
            {
                row["Templates"] = TemplateText((Filter)row["Filter"]);
            }
        }

        /// <summary>
        /// "[TAG]template" lines, one a template.
        /// </summary>
        private string TemplateText(Filter filter)
        {
            if (templateCountry.Length > 0)
            {
                Template template = filter.getTemplate(templateCountry);
                return template != null ? template.getCountryAndTemplateString() : "";
            }
            List<string> lines = new List<string>();
            foreach (Template template in filter.Templates)
            {
                lines.Add(template.getCountryAndTemplateString());
            }
            return string.Join(Environment.NewLine, lines);
        }
    }
}
