// Stands in for the DevIL image library's .NET wrapper (namespace DevIL, DevIL.LoadBitmap), a
// native library that no package registry serves. The program only loads the game's TGA and DDS
// images with it (AssetLoader.LoadBitmap); here the NuGet package Pfim decodes them.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace DevIL
{
	public static class DevIL
	{
		/// <summary>
		/// Decodes a TGA or DDS file into a 32-bit ARGB bitmap (the counter code reads the alpha
		/// byte). Returns null when the file is missing or cannot be decoded, as the real library
		/// did; AssetLoader logs that and falls back. Backslashes are read as folder separators.
		/// </summary>
		public static Bitmap LoadBitmap(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			if (!File.Exists(path) && Path.DirectorySeparatorChar != '\\')
			{
				path = path.Replace('\\', Path.DirectorySeparatorChar);
			}
			if (!File.Exists(path))
			{
				return null;
			}
			try
			{
				using (Pfim.IImage image = Pfim.Pfim.FromFile(path))
				{
					return ToBitmap(image);
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		static Bitmap ToBitmap(Pfim.IImage image)
		{
			int bytesPerPixel;
			switch (image.Format)
			{
				case Pfim.ImageFormat.Rgba32: bytesPerPixel = 4; break;
				case Pfim.ImageFormat.Rgb24: bytesPerPixel = 3; break;
				case Pfim.ImageFormat.Rgb8: bytesPerPixel = 1; break;
				default: return null;
			}
			// Pfim gives rows top to bottom, blue first, as GDI+ lays out 32bpp ARGB.
			int width = image.Width, height = image.Height;
			byte[] data = image.Data;
			byte[] row = new byte[width * 4];
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			BitmapData locked = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			try
			{
				for (int y = 0; y < height; y++)
				{
					int source = y * image.Stride;
					for (int x = 0; x < width; x++, source += bytesPerPixel)
					{
						int target = x * 4;
						if (bytesPerPixel == 1)
						{
							row[target] = row[target + 1] = row[target + 2] = data[source];
						}
						else
						{
							row[target] = data[source];
							row[target + 1] = data[source + 1];
							row[target + 2] = data[source + 2];
						}
						row[target + 3] = bytesPerPixel == 4 ? data[source + 3] : (byte)255;
					}
					Marshal.Copy(row, 0, locked.Scan0 + y * locked.Stride, row.Length);
				}
			}
			finally
			{
				bitmap.UnlockBits(locked);
			}
			return bitmap;
		}
	}
}
