/*
 * Mutable ARGB colour kept as public int fields, converted to and from System.Drawing.Color.
 */
using System.Drawing;

namespace Aldetix.Hoi3.Art.Utils
{
	public class SerializeableColor
	{
		public int alpha;
		public int red;
		public int green;
		public int blue;

		public SerializeableColor()
		{
		}

		internal Color ToColor()
		{
			// Color.FromArgb throws if any component lies outside 0 to 255; values copied by
			// FromColor are always within that range.
			return Color.FromArgb(alpha, red, green, blue);
		}

		internal static SerializeableColor FromColor(Color value)
		{
			SerializeableColor color = new SerializeableColor();
			color.alpha = value.A;
			color.red = value.R;
			color.green = value.G;
			color.blue = value.B;
			return color;
		}
	}
}
