using System.Drawing;
using System.Windows.Forms;
using FilterEditor;

namespace App
{
	/// <summary>
	/// A line of the action log. Its text names up to two units as {1} and {2}; Texts holds the
	/// five parts the list draws: before, first unit, between, second unit, after.
	/// </summary>
	internal class LogEntry
	{
		internal readonly Unit FirstUnit;
		internal readonly Unit SecondUnit;
		internal readonly string[] Texts = new string[5];
		private readonly LogLevel level;

		internal LogEntry(string text, Unit firstUnit, Unit secondUnit, LogLevel level)
		{
			FirstUnit = firstUnit;
			SecondUnit = secondUnit;
			this.level = level;
			int first = text.IndexOf("{1}");
			int second = text.IndexOf("{2}");
			if (first < 0)
			{
				Texts[0] = text;
				return;
			}
			Texts[0] = text.Substring(0, first);
			Texts[1] = firstUnit != null ? firstUnit.Name : "-";
			if (second < 0)
			{
				Texts[2] = text.Substring(first + 3);
				return;
			}
			Texts[2] = text.Substring(first + 3, second - first - 3);
			Texts[3] = secondUnit != null ? secondUnit.Name : "-";
			Texts[4] = text.Substring(second + 3);
		}

		internal string Text()
		{
			return string.Concat(Texts);
		}

		internal LogLevel Level()
		{
			return level;
		}

		internal string GetSummary()
		{
			return level + ": " + Text();
		}

		internal Brush GetBackground()
		{
			return new SolidBrush(MainForm.paletteColors[(int)level]);
		}

		public override string ToString()
		{
			return Text();
		}
	}

	/// <summary>The action log's list: newest entries at the top, at most a set number of them.</summary>
	internal class LogListBox : ListBox
	{
		private int entryLimit;
		private bool followTail;
		private Form owner;

		internal void SetEntryLimit(int limit)
		{
			entryLimit = limit;
		}

		internal int GetEntryLimit()
		{
			return entryLimit;
		}

		internal void SetFollowTail(bool follow)
		{
			followTail = follow;
		}

		internal void SetOwnerForm(Form form)
		{
			owner = form;
		}

		internal ListBox GetListBox()
		{
			return this;
		}
	}
}
