using System.Collections.Generic;
using System.Drawing;

namespace App
{
	/// <summary>Hands each theatre a colour of its own from a fixed palette.</summary>
	internal static class OperationalAreas
	{
		static readonly Color[] Palette =
		{
			Color.FromArgb(255, 214, 153), Color.FromArgb(204, 229, 255), Color.FromArgb(214, 245, 214),
			Color.FromArgb(255, 204, 229), Color.FromArgb(229, 214, 255), Color.FromArgb(255, 255, 179),
			Color.FromArgb(204, 255, 255), Color.FromArgb(255, 221, 204), Color.FromArgb(230, 230, 230)
		};
		static readonly List<Color> used = new List<Color>();

		/// <summary>The first palette colour no theatre has; when all are taken, they are handed out again.</summary>
		internal static Color NextColor()
		{
			foreach (Color color in Palette)
			{
				if (!used.Contains(color))
				{
					used.Add(color);
					return color;
				}
			}
			used.Clear();
			return NextColor();
		}

		/// <summary>Makes every colour free again, before the theatres take theirs anew.</summary>
		internal static void Rebuild()
		{
			used.Clear();
		}

		/// <summary>Frees the colour of a theatre that is gone.</summary>
		internal static void RemoveIfEmpty(Color color)
		{
			used.Remove(color);
		}
	}
}
