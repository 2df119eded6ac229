using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace App.Units {
	/// <summary>
	/// Builds the DataTable behind LeaderListBox: one row a leader, keyed by the leader's id, in
	/// the column order LeaderListBox's column indexes expect.
	/// </summary>
	internal class LeaderTables {
		// Portraits scaled to iconSize, kept so that refilling the table does not scale them again.
		private readonly Dictionary<Leader, Bitmap> portraits = new Dictionary<Leader, Bitmap>();
		private Size iconSize = new Size(32, 32);

		/// <summary>
		/// Portrait, Name, Rank ("+" a rank), Skill, Max., Traits (image), Assignment (the unit's
		/// name, "" for none), Domain ((int)RecruitMode as text), TraitsStr (";1;2;"), TraitCount, Id.
		/// </summary>
		internal DataTable CreateTable() {
			DataTable table = new DataTable("Leaders");
			table.Columns.Add("Portrait", typeof(Bitmap));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Rank", typeof(string));
			table.Columns.Add("Skill", typeof(int));
			table.Columns.Add("Max.", typeof(int));
			table.Columns.Add("Traits", typeof(Bitmap));
			table.Columns.Add("Assignment", typeof(string));
			table.Columns.Add("Domain", typeof(string));
			table.Columns.Add("TraitsStr", typeof(string));
			table.Columns.Add("TraitCount", typeof(int));
			DataColumn id = table.Columns.Add("Id", typeof(string));
			table.PrimaryKey = new DataColumn[] { id };
			return table;
		}

		/// <summary>The size portraits are scaled to in the rows filled after this call.</summary>
		internal void SetIconSize(Size size) {
			if (size != iconSize) {
				iconSize = size;
				portraits.Clear();
			}
		}

		/// <summary>
		/// Adds a row for each leader the list shows: active, neither expeditionary nor
		/// transplanted (LeaderListBox.OnLeaderChanged looks only these up).
		/// </summary>
		internal void Fill(DataTable table, List<Leader> leaders) {
			table.BeginLoadData();
			foreach (Leader leader in leaders) {
				if (leader.IsActive && !leader.IsExpeditionary && !leader.IsTransplanted) {
					AddRow(table, leader);
				}
			}
			table.EndLoadData();
		}

		/// <summary>Makes leader the table's only row.</summary>
		internal void ShowLeader(Leader leader, DataTable table) {
			table.Clear();
			AddRow(table, leader);
		}

		internal void UpdateRow(Leader leader, DataRow row) {
			row["Portrait"] = (object)GetPortrait(leader) ?? DBNull.Value;
			row["Name"] = leader.Name;
			row["Rank"] = new string('+', Math.Max(0, leader.Rank));
			row["Skill"] = leader.Skill;
			row["Max."] = leader.MaxSkill;
			row["Traits"] = (object)leader.TraitsImage ?? DBNull.Value;
			row["Assignment"] = leader.AssignedUnit != null ? leader.AssignedUnit.Name : "";
			row["Domain"] = ((int)leader.Domain).ToString(System.Globalization.CultureInfo.InvariantCulture);
			row["TraitsStr"] = leader.TraitKey;
			row["TraitCount"] = leader.Traits.Count;
			row["Id"] = leader.GetIdentifier();
		}

		private void AddRow(DataTable table, Leader leader) {
			DataRow row = table.NewRow();
			UpdateRow(leader, row);
			table.Rows.Add(row);
		}

		private Bitmap GetPortrait(Leader leader) {
			Bitmap scaled;
			if (!portraits.TryGetValue(leader, out scaled)) {
				Bitmap portrait = leader.GetPortrait();
				if (portrait != null) {
					scaled = new Bitmap(portrait, iconSize);
				}
				portraits[leader] = scaled;
			}
			return scaled;
		}
	}
}
