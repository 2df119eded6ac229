using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aldetix.Hoi3.Art.Core;

namespace App
{
	/// <summary>
	/// The refine options (BtnRefine's right click, Shift+F): the formation levels a refined selection
	/// keeps. While refinement is on (MainForm.InfoAreaVisible) the selections keep only units of
	/// these levels; with no level chosen there is nothing to refine by.
	/// </summary>
	internal class DrawSurface : Form
	{
		/// <summary>The levels a selection holds, highest first.</summary>
		private static readonly FormationType[] Levels = { FormationType.theatre, FormationType.armygroup, FormationType.army, FormationType.corps, FormationType.division, FormationType.air, FormationType.navy };
		private readonly CheckedListBox levelList = new CheckedListBox();
		private readonly List<FormationType> keptLevels = new List<FormationType>();

		internal DrawSurface()
		{
			Text = "Refine selections";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(220, 200);
			Label label = new Label();
			label.Text = "Keep only these units:";
			label.SetBounds(10, 8, 200, 18);
			levelList.CheckOnClick = true;
			levelList.FormattingEnabled = true;
			levelList.SetBounds(10, 28, 200, 125);
			foreach (FormationType level in Levels)
			{
				levelList.Items.Add(level);
			}
			levelList.Format += (sender, e) => e.Value = AssetLoader.FormationPluralNames != null ? AssetLoader.FormationPluralNames[(int)(FormationType)e.ListItem] : e.ListItem.ToString();
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Click += (sender, e) => SetKeptLevels();
			ok.SetBounds(50, 165, 75, 25);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(135, 165, 75, 25);
			Controls.AddRange(new Control[] { label, levelList, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>Whether some level is chosen, so that refining keeps something.</summary>
		internal bool IsEnabled()
		{
			return keptLevels.Count > 0;
		}

		/// <summary>The units of the chosen levels; all of them while no level is chosen.</summary>
		internal List<Unit> Refine(List<Unit> units)
		{
			if (!IsEnabled())
			{
				return units;
			}
			return units.FindAll(unit => keptLevels.Contains(unit.Formation));
		}

		/// <summary>The boxes show the levels kept now; a cancelled dialog leaves them as they were.</summary>
		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown(e);
			for (int i = 0; i < Levels.Length; i++)
			{
				levelList.SetItemChecked(i, keptLevels.Contains(Levels[i]));
			}
		}

		private void SetKeptLevels()
		{
			keptLevels.Clear();
			foreach (object level in levelList.CheckedItems)
			{
				keptLevels.Add((FormationType)level);
			}
		}
	}
}
