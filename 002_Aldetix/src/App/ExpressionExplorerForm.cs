using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aldetix.Hoi3.Art.Filters2;
using App.Units;
using FilterEditor;

namespace App
{
	/// <summary>
	/// Quick select (BtnQuickSelect, Space): a filter expression tried on the country's units as it is
	/// typed; Select or Add hands the units it matches to the main window. A filter of the set can be
	/// loaded into the box, and the expression saved as a filter (the filter list in its Select and
	/// Save modes). Closing only hides the window, which keeps its expression.
	/// </summary>
	internal class ExpressionExplorerForm : Form
	{
		internal delegate void SelectionCallback(List<Unit> units, bool addToSelection);

		private readonly ExpressionEditor editor = new ExpressionEditor();
		private readonly Label matchLabel = new Label();
		private readonly Filter filter = new Filter();
		private List<Unit> units = new List<Unit>();
		private Country country;
		private FilterForm filterForm;
		private SelectionCallback callback;

		internal ExpressionExplorerForm()
		{
			Text = "Quick select";
			ShowInTaskbar = false;
			ClientSize = new Size(640, 300);
			editor.Dock = DockStyle.Fill;
			editor.ExpressionChanged += new ExpressionEditor.EditorChangedHandler(OnExpressionChanged);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			AddButton(buttons, "Select", delegate { SelectMatches(false); });
			AddButton(buttons, "Add to selection", delegate { SelectMatches(true); });
			AddButton(buttons, "Load filter...", delegate { LoadFilter(); });
			AddButton(buttons, "Save as filter...", delegate { SaveFilter(); });
			AddButton(buttons, "Close", delegate { Hide(); });
			matchLabel.AutoSize = true;
			matchLabel.Margin = new Padding(8, 9, 3, 0);
			buttons.Controls.Add(matchLabel);
			Controls.Add(editor);
			Controls.Add(buttons);
		}

		private static void AddButton(FlowLayoutPanel panel, string text, System.EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.AutoSize = true;
			button.Click += click;
			panel.Controls.Add(button);
		}

		/// <summary>
		/// Shows the window for the units (a copy is kept until the next ShowFor or ClearUnits) of the
		/// country; the filter list serves Load and Save, the callback Select and Add.
		/// </summary>
		internal void ShowFor(List<Unit> units, Country country, FilterForm filterForm, SelectionCallback callback, IWin32Window owner)
		{
			this.units = new List<Unit>(units);
			this.country = country;
			this.filterForm = filterForm;
			this.callback = callback;
			UpdateMatches();
			// The focus goes to the expression: Mono clicks a focused button (Close, once clicked)
			// on the key-up of the Space that opened the window.
			ActiveControl = editor;
			Show(owner);
		}

		/// <summary>Forgets the units, when another country is loaded.</summary>
		internal void ClearUnits()
		{
			units.Clear();
			UpdateMatches();
		}

		/// <summary>
		/// Hands the units the expression matches to the main window (BtnQuickSelect's right click
		/// does it without the window, Ctrl adding). Nothing happens while the expression is not valid.
		/// </summary>
		internal void SelectMatches(bool addToSelection)
		{
			if (callback != null && filter.Validity == FilterValidity.Ok)
			{
				callback(GetMatches(), addToSelection);
			}
		}

		/// <summary>The units, not disbanded since, that the expression matches.</summary>
		private List<Unit> GetMatches()
		{
			if (filter.Validity != FilterValidity.Ok)
			{
				return new List<Unit>();
			}
			units.RemoveAll(unit => unit.IsDeleted);
			// The f() conditions read the filters the units' members match, so those come first.
			FilterManager.classifyUnits(units);
			return units.FindAll(filter.evaluate);
		}

		private void OnExpressionChanged(object sender, string expression)
		{
			filter.BoolExpression = expression;
			if (filter.Errors.Count == 0)
			{
				filter.FilterId = FilterManager.getUniqueFilterId(filter);
				filter.validate(FilterManager.Filters);
			}
			UpdateMatches();
		}

		private void UpdateMatches()
		{
			editor.ErrorText = (filter.Errors.Count > 0) ? filter.Errors[0] : "No errors.";
			matchLabel.Text = GetMatches().Count + " of " + units.Count + " units match";
		}

		/// <summary>Puts the expression of a filter chosen from the set into the box.</summary>
		private void LoadFilter()
		{
			if (filterForm.ShowEditor(this, FilterForm.FilterDialogMode.Select, null, country) == DialogResult.OK && filterForm.SelectedFilter != null)
			{
				editor.ExpressionText = filterForm.SelectedFilter.BoolExpression;
				OnExpressionChanged(this, editor.ExpressionText);
			}
		}

		/// <summary>Saves the expression into the set, as a new filter or over a chosen one.</summary>
		private void SaveFilter()
		{
			Filter newFilter = new Filter();
			newFilter.Name = "New filter";
			newFilter.FilterId = FilterManager.getUniqueFilterId(newFilter);
			newFilter.BoolExpression = editor.ExpressionText;
			filterForm.ShowEditor(this, FilterForm.FilterDialogMode.Save, newFilter, country);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
		}
	}
}
