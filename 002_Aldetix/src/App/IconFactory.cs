using System;
using System.Drawing;

namespace App {
	/// <summary>
	/// The program's small built-in icons, drawn in code as simple placeholders. Every call
	/// returns a new Bitmap with a transparent background, of the size its callers draw it at.
	/// </summary>
	internal static class IconFactory {
		// Number of experience levels (0 to 10) in the sheet, and the size and pitch of one.
		private const int ExperienceLevels = 11;
		private const int ExperienceWidth = 28;
		private const int ExperiencePitch = 30;

		private static Bitmap Draw(int width, int height, Action<Graphics> paint) {
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics graphics = Graphics.FromImage(bitmap)) {
				paint(graphics);
			}
			return bitmap;
		}

		private static Bitmap Draw(int size, Action<Graphics> paint) {
			return Draw(size, size, paint);
		}

		// A 16 pixel square with a dark border, the ground of the province and filter icons.
		private static void Tile(Graphics g, Color color) {
			using (Brush brush = new SolidBrush(color)) {
				g.FillRectangle(brush, 0, 0, 16, 16);
			}
			g.DrawRectangle(Pens.Black, 0, 0, 15, 15);
		}

		private static Color LevelColor(int level) {
			return level == 2 ? Color.LimeGreen : (level == 1 ? Color.Gold : Color.Red);
		}

		// A crate: a box with a cross on it.
		private static Bitmap Crate(int level) {
			return Draw(16, g => {
				using (Brush brush = new SolidBrush(LevelColor(level))) {
					g.FillRectangle(brush, 2, 3, 12, 11);
				}
				g.DrawRectangle(Pens.Black, 2, 3, 11, 10);
				g.DrawLine(Pens.Black, 2, 3, 13, 13);
				g.DrawLine(Pens.Black, 13, 3, 2, 13);
			});
		}

		// A drop of fuel: a circle under a point.
		private static Bitmap Drop(int size, Color color) {
			return Draw(size, g => {
				using (Brush brush = new SolidBrush(color)) {
					int d = size * 5 / 8;
					g.FillEllipse(brush, (size - d) / 2, size - d - 1, d, d);
					g.FillPolygon(brush, new Point[] { new Point(size / 2, 0), new Point((size - d) / 2, size - d / 2 - 1), new Point((size + d) / 2, size - d / 2 - 1) });
				}
			});
		}

		/// <summary>Province with an air base: a plane on blue.</summary>
		internal static Bitmap AirBaseIcon() {
			return Draw(16, g => {
				Tile(g, Color.SteelBlue);
				// Fuselage, wings and tail as one outline, seen from above.
				g.FillPolygon(Brushes.White, new Point[] {
					new Point(7, 2), new Point(9, 2), new Point(9, 6), new Point(14, 6), new Point(14, 8), new Point(9, 8),
					new Point(9, 11), new Point(11, 11), new Point(11, 13), new Point(5, 13), new Point(5, 11), new Point(7, 11),
					new Point(7, 8), new Point(2, 8), new Point(2, 6), new Point(7, 6) });
			});
		}

		/// <summary>Province with a naval base: an anchor on navy blue.</summary>
		internal static Bitmap NavalBaseIcon() {
			return Draw(16, g => {
				Tile(g, Color.Navy);
				g.DrawEllipse(Pens.White, 6, 1, 4, 4);
				g.DrawLine(Pens.White, 8, 5, 8, 13);
				g.DrawLine(Pens.White, 5, 7, 11, 7);
				g.DrawArc(Pens.White, 3, 6, 10, 8, 0, 180);
			});
		}

		/// <summary>Province fuel at or above the threshold.</summary>
		internal static Bitmap FuelHighIcon() {
			return Drop(16, LevelColor(2));
		}

		/// <summary>Province fuel above zero but under the threshold.</summary>
		internal static Bitmap FuelLowIcon() {
			return Drop(16, LevelColor(1));
		}

		/// <summary>Province without fuel.</summary>
		internal static Bitmap NoFuelIcon() {
			return Drop(16, LevelColor(0));
		}

		/// <summary>Province supplies at or above the threshold.</summary>
		internal static Bitmap SuppliesHighIcon() {
			return Crate(2);
		}

		/// <summary>Province supplies above zero but under the threshold.</summary>
		internal static Bitmap SuppliesLowIcon() {
			return Crate(1);
		}

		/// <summary>Province without supplies.</summary>
		internal static Bitmap NoSuppliesIcon() {
			return Crate(0);
		}

		/// <summary>Drawn at 16x16 before a land unit's softness on its card.</summary>
		internal static Bitmap SoftnessIcon() {
			return Draw(16, g => {
				g.FillEllipse(Brushes.YellowGreen, 2, 2, 12, 12);
				g.FillPie(Brushes.DarkOliveGreen, 2, 2, 12, 12, 90, 180);
				g.DrawEllipse(Pens.Black, 2, 2, 11, 11);
			});
		}

		/// <summary>Drawn at 20x20 before a unit's combined arms bonus: two crossed blades.</summary>
		internal static Bitmap CombinedArmsIcon() {
			return Draw(20, g => {
				using (Pen pen = new Pen(Color.DimGray, 3f)) {
					g.DrawLine(pen, 3, 3, 16, 16);
					g.DrawLine(pen, 16, 3, 3, 16);
				}
				g.FillEllipse(Brushes.Goldenrod, 7, 7, 6, 6);
			});
		}

		/// <summary>8x8, before the supplies bar of a counter.</summary>
		internal static Bitmap SuppliesBarIcon() {
			return Draw(8, g => {
				g.FillRectangle(Brushes.SaddleBrown, 1, 2, 6, 5);
				g.DrawLine(Pens.Wheat, 1, 4, 6, 4);
			});
		}

		/// <summary>8x8, before the fuel bar of a counter.</summary>
		internal static Bitmap FuelBarIcon() {
			return Drop(8, Color.DarkOrange);
		}

		/// <summary>8x8, before the speed bar of a counter: a double arrow.</summary>
		internal static Bitmap SpeedBarIcon() {
			return Draw(8, g => {
				g.DrawLines(Pens.Black, new Point[] { new Point(1, 1), new Point(3, 4), new Point(1, 7) });
				g.DrawLines(Pens.Black, new Point[] { new Point(4, 1), new Point(6, 4), new Point(4, 7) });
			});
		}

		/// <summary>8x8, before the range bar of a counter: a target.</summary>
		internal static Bitmap RangeBarIcon() {
			return Draw(8, g => {
				g.DrawEllipse(Pens.Black, 0, 0, 7, 7);
				g.FillRectangle(Brushes.Black, 3, 3, 2, 2);
			});
		}

		/// <summary>
		/// The experience levels 0 to 10 in one 328x8 sheet on a magenta ground (its top left
		/// pixel): each 28x8 on a 30 pixel pitch, level 10 first, so slot i holds level 10 - i. A
		/// level is a bar filled to level tenths.
		/// </summary>
		internal static Bitmap ExperienceSheet() {
			int width = ExperiencePitch * (ExperienceLevels - 1) + ExperienceWidth;
			return Draw(width, 8, g => {
				g.Clear(Color.Magenta);
				for (int slot = 0; slot < ExperienceLevels; slot++) {
					int level = ExperienceLevels - 1 - slot;
					int x = slot * ExperiencePitch;
					g.FillRectangle(Brushes.White, x + 2, 2, 24, 4);
					g.FillRectangle(Brushes.Goldenrod, x + 2, 2, 24 * level / 10, 4);
					g.DrawRectangle(Pens.DimGray, x + 1, 1, 25, 5);
				}
			});
		}

		/// <summary>A leader's rank 1 to 4: that many gold stripes.</summary>
		internal static Bitmap RankIcon(int rank) {
			return Draw(16, g => {
				for (int i = 0; i < rank; i++) {
					g.FillRectangle(Brushes.Gold, 1 + i * 4, 4, 3, 8);
					g.DrawRectangle(Pens.DarkGoldenrod, 1 + i * 4, 4, 2, 7);
				}
			});
		}

		/// <summary>The leader filter "has at least one trait": a star.</summary>
		internal static Bitmap GetTraitIcon() {
			return Draw(16, g => {
				Point[] star = new Point[10];
				for (int i = 0; i < 10; i++) {
					double angle = Math.PI * (i / 5.0 - 0.5);
					double radius = i % 2 == 0 ? 7.5 : 3.0;
					star[i] = new Point(8 + (int)Math.Round(radius * Math.Cos(angle)), 8 + (int)Math.Round(radius * Math.Sin(angle)));
				}
				g.FillPolygon(Brushes.Gold, star);
				g.DrawPolygon(Pens.DarkGoldenrod, star);
			});
		}

		/// <summary>The leader filter "in command of a unit": a flag on a pole.</summary>
		internal static Bitmap GetCommandIcon() {
			return Draw(16, g => {
				g.FillRectangle(Brushes.Black, 3, 1, 1, 14);
				g.FillPolygon(Brushes.Red, new Point[] { new Point(4, 2), new Point(14, 5), new Point(4, 8) });
			});
		}

		/// <summary>A ticked box.</summary>
		internal static Bitmap GetCheckedIcon() {
			return Draw(16, g => {
				Tile(g, Color.White);
				using (Pen pen = new Pen(Color.Green, 2f)) {
					g.DrawLines(pen, new Point[] { new Point(3, 8), new Point(6, 11), new Point(12, 4) });
				}
			});
		}

		/// <summary>An empty box.</summary>
		internal static Bitmap GetUncheckedIcon() {
			return Draw(16, g => Tile(g, Color.White));
		}

		/// <summary>A disk with a red mark: there are changes to save.</summary>
		internal static Bitmap UnsavedIcon() {
			return Draw(16, g => {
				Disk(g);
				g.FillEllipse(Brushes.Red, 9, 9, 7, 7);
			});
		}

		/// <summary>A plain disk: everything is saved.</summary>
		internal static Bitmap SavedIcon() {
			return Draw(16, Disk);
		}

		private static void Disk(Graphics g) {
			g.FillRectangle(Brushes.RoyalBlue, 1, 1, 14, 14);
			g.FillRectangle(Brushes.White, 4, 1, 8, 5);
			g.FillRectangle(Brushes.LightGray, 3, 9, 10, 6);
		}
	}
}
