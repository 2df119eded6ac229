using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using C;

namespace App
{
	/// <summary>
	/// The cursors shown while a unit or a leader is dragged over a map: each is the dragged
	/// object's image with a mark in its top left corner telling what a drop there would do.
	/// </summary>
	internal class DragCursorSet
	{
		/// <summary>Dropping detaches or moves the unit to a new formation: no mark.</summary>
		internal readonly Cursor Drag;
		/// <summary>Dropping acts on the formation under the cursor: a green tick.</summary>
		internal readonly Cursor DragOkTarget;
		/// <summary>Dropping changes nothing: a grey ring.</summary>
		internal readonly Cursor DragNoTarget;
		/// <summary>Dropping is refused: a red cross.</summary>
		internal readonly Cursor DragReject;
		/// <summary>Dropping removes the leader from its unit: a red minus.</summary>
		internal readonly Cursor DragRemoveDefault;

		/// <summary>
		/// markSize is the side of the square mark; the cursor's hot spot is the mark's centre, so
		/// the pointer sits on the image's corner.
		/// </summary>
		internal DragCursorSet(Bitmap image, int markSize)
		{
			Drag = Create(image, markSize, null);
			DragOkTarget = Create(image, markSize, (g, r) =>
			{
				using (Pen pen = new Pen(Color.Green, 3f))
				{
					g.DrawLines(pen, new Point[] { new Point(r.Left + 2, r.Top + r.Height / 2), new Point(r.Left + r.Width / 2 - 1, r.Bottom - 3), new Point(r.Right - 2, r.Top + 2) });
				}
			});
			DragNoTarget = Create(image, markSize, (g, r) =>
			{
				using (Pen pen = new Pen(Color.Gray, 3f))
				{
					g.DrawEllipse(pen, r.Left + 2, r.Top + 2, r.Width - 5, r.Height - 5);
				}
			});
			DragReject = Create(image, markSize, (g, r) =>
			{
				using (Pen pen = new Pen(Color.Red, 3f))
				{
					g.DrawLine(pen, r.Left + 2, r.Top + 2, r.Right - 3, r.Bottom - 3);
					g.DrawLine(pen, r.Right - 3, r.Top + 2, r.Left + 2, r.Bottom - 3);
				}
			});
			DragRemoveDefault = Create(image, markSize, (g, r) =>
			{
				using (Pen pen = new Pen(Color.Red, 3f))
				{
					g.DrawLine(pen, r.Left + 2, r.Top + r.Height / 2, r.Right - 3, r.Top + r.Height / 2);
				}
			});
		}

		private static Cursor Create(Bitmap image, int markSize, Action<Graphics, Rectangle> drawMark)
		{
			int half = markSize / 2;
			// A cursor is at most 256 pixels square; larger images are cut.
			int width = Math.Min(image.Width + half, 256);
			int height = Math.Min(image.Height + half, 256);
			using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.DrawImage(image, half, half, image.Width, image.Height);
					if (drawMark != null)
					{
						Rectangle mark = new Rectangle(0, 0, markSize, markSize);
						g.FillEllipse(Brushes.White, mark);
						drawMark(g, mark);
					}
				}
				try
				{
					return new Cursor(new MemoryStream(ToCursorFile(bitmap, half, half)));
				}
				catch (Exception e)
				{
					// A system that cannot make a cursor of this image keeps the plain drag cursor.
					AppLog.Logger.Warn("Drag cursor not created: " + e.Message);
					return drawMark == null ? Cursors.Default : Cursors.No;
				}
			}
		}

		/// <summary>
		/// The bytes of a .cur file holding the bitmap as one 32-bit image with its alpha, and an
		/// empty AND mask.
		/// </summary>
		internal static byte[] ToCursorFile(Bitmap bitmap, int hotX, int hotY)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;
			int maskStride = ((width + 31) / 32) * 4;
			int imageSize = 40 + width * height * 4 + maskStride * height;
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				// Directory: reserved, type 2 (cursor), one entry.
				writer.Write((short)0);
				writer.Write((short)2);
				writer.Write((short)1);
				writer.Write((byte)(width & 0xff));
				writer.Write((byte)(height & 0xff));
				writer.Write((byte)0);
				writer.Write((byte)0);
				writer.Write((short)hotX);
				writer.Write((short)hotY);
				writer.Write(imageSize);
				writer.Write(22);
				// BITMAPINFOHEADER; the height counts the image and its mask.
				writer.Write(40);
				writer.Write(width);
				writer.Write(height * 2);
				writer.Write((short)1);
				writer.Write((short)32);
				writer.Write(0);
				writer.Write(width * height * 4);
				writer.Write(0);
				writer.Write(0);
				writer.Write(0);
				writer.Write(0);
				// Rows bottom up, as BGRA.
				for (int y = height - 1; y >= 0; y--)
				{
					for (int x = 0; x < width; x++)
					{
						Color c = bitmap.GetPixel(x, y);
						writer.Write(c.B);
						writer.Write(c.G);
						writer.Write(c.R);
						writer.Write(c.A);
					}
				}
				// The AND mask: a pixel is drawn where its bit is 0, transparent where it is 1.
				for (int y = height - 1; y >= 0; y--)
				{
					byte[] row = new byte[maskStride];
					for (int x = 0; x < width; x++)
					{
						if (bitmap.GetPixel(x, y).A < 128)
						{
							row[x / 8] |= (byte)(0x80 >> (x % 8));
						}
					}
					writer.Write(row);
				}
				writer.Flush();
				return stream.ToArray();
			}
		}
	}
}
