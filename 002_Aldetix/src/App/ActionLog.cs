using System.Collections.Generic;
using FilterEditor;

namespace App
{
	/// <summary>One result of an edit: a text whose {1} and {2} stand for the units it names.</summary>
	internal class ReportEntry
	{
		internal readonly Unit FirstUnit;
		internal readonly Unit SecondUnit;
		internal readonly string Text;

		internal ReportEntry(Unit firstUnit, Unit secondUnit, string text)
		{
			FirstUnit = firstUnit;
			SecondUnit = secondUnit;
			// Without a text the entry shows just the unit.
			Text = text ?? "{1}";
		}

		internal ReportEntry(Unit unit, string text) : this(unit, null, text)
		{
		}

		internal ReportEntry(string text) : this(null, null, text)
		{
		}
	}

	/// <summary>The results of one edit: what changed, what could not be done, and the unit to show.</summary>
	internal class ActionLog
	{
		internal readonly string Title;
		internal readonly List<ReportEntry> Changes = new List<ReportEntry>();
		internal readonly List<ReportEntry> Failures = new List<ReportEntry>();
		internal Unit FocusUnit;

		internal ActionLog(string title)
		{
			Title = title;
		}

		/// <summary>The units the changes name, each once.</summary>
		internal List<Unit> GetChangedUnits()
		{
			List<Unit> units = new List<Unit>();
			foreach (ReportEntry entry in Changes)
			{
				if (entry.FirstUnit != null && !units.Contains(entry.FirstUnit))
				{
					units.Add(entry.FirstUnit);
				}
			}
			return units;
		}

		/// <summary>
		/// The log's lines, a summary first, then the changes and the failures: at most max of
		/// them. Changes are Warning lines and failures Info lines.
		/// </summary>
		internal List<LogEntry> GetEntries(int max)
		{
			List<LogEntry> entries = new List<LogEntry>();
			entries.Add(new LogEntry(Title + ": " + Changes.Count + " done, " + Failures.Count + " not done", null, null, Failures.Count > 0 ? LogLevel.Info : LogLevel.Warning));
			foreach (ReportEntry entry in Changes)
			{
				entries.Add(new LogEntry(entry.Text, entry.FirstUnit, entry.SecondUnit, LogLevel.Warning));
			}
			foreach (ReportEntry entry in Failures)
			{
				entries.Add(new LogEntry(entry.Text, entry.FirstUnit, entry.SecondUnit, LogLevel.Info));
			}
			return entries.Count > max ? entries.GetRange(0, max) : entries;
		}
	}
}
