/*
 * Builds a unit type's icon and attributes from a UnitStats record. It loads and crops the counter
 * bitmap, maps the type string to land, air or naval, and derives a search key and a unique key.
 * Both keys get a numeric suffix when the cleaned name is already in AssetLoader.UnitIndexByName.
 * The static MaxNameLength tracks the longest unique key across all icons built. Dispose releases
 * the bitmap; CreateDefault builds stats whose Softness of -1 makes the constructor skip loading
 * an image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using App;
using C;

namespace App.Units
{
	internal class UnitIcon : IDisposable
	{
		/// <summary>
		/// Shared by all icons. Each constructor only ever raises it to its own unique key length.
		/// </summary>
		internal static int MaxNameLength;

		internal Dictionary<string, MapLabel> Technologies = new Dictionary<string, MapLabel>();


		internal Dictionary<string, List<LabelGroup>> ModelsByCountry = new Dictionary<string, List<LabelGroup>>();


		internal Bitmap Icon;


		internal string Name;


		internal string SearchKey;


		internal string UniqueKey;


		internal string DisplayName;


		internal RecruitMode Domain;


		internal bool IsSub;


		internal bool IsCag;


		internal bool IsTransport;


		internal bool IsCapital;


		internal bool IsCarrier;


		internal int CarrierSize;


		/// <summary>
		/// The -1 values mark attributes that have not been set.
		/// </summary>
		internal float MaxStrength = -1f;


		internal float ManpowerCost = -1f;


		internal float Softness = -1f;


		internal float Priority = -1f;


		internal float Range = -1f;


		internal float MaxSpeed = -1f;


		internal UnitFlags UnitGroup;


		private bool disposed;

		internal UnitIcon(ref UnitStats stats)
		{
			// A Softness of -1 means no image is loaded. CreateDefault sets that value, so default
			// icons keep Icon null.
			if (stats.Softness != -1f)
			{
				AppLog.Logger.Debug("Loading " + stats.CounterFile);
				this.Icon = AssetLoader.LoadBitmap(stats.CounterFile);
				if (this.Icon != null)
				{
					Rectangle bounds = UnitIcon.GetOpaqueBounds(this.Icon);
					// Crops away transparent borders so the drawn size matches the visible
					// artwork; the loaded bitmap is released once cropped.
					Bitmap loaded = this.Icon;
					this.Icon = loaded.Clone(bounds, loaded.PixelFormat);
					loaded.Dispose();
				}
				else
				{
					AppLog.Logger.Warn(stats.CounterFile + " not found - falling back to unknown.dds");
					// Fallback chain: the counter file, then the unknown counter image, then a
					// generated 32x32 solid red bitmap.
					this.Icon = AssetLoader.LoadBitmap(AssetLoader.Folders.UnknownCounterImage);
					if (this.Icon == null)
					{
						AppLog.Logger.Warn("unknown.dds not found - falling back to error image");
						this.Icon = new Bitmap(32, 32);
						using (Graphics graphics = Graphics.FromImage(this.Icon))
						{
							graphics.Clear(Color.Red);
						}
					}
				}
			}
			// The type must be exactly "land", "air" or "naval", compared case-sensitively. Any
			// other value throws InvalidOperationException.
			if (stats.Type.Equals("land"))
			{
				this.Domain = RecruitMode.Land;
			}
			else if (stats.Type.Equals("air"))
			{
				this.Domain = RecruitMode.Air;
			}
			else
			{
				if (!stats.Type.Equals("naval"))
				{
					throw new InvalidOperationException("illegal domain: " + stats.Type);
				}
				this.Domain = RecruitMode.Naval;
			}
			this.Name = stats.Name;
			this.SearchKey = stats.ShortName.ToUpperInvariant();
			// The search key is passed by ref because it receives the same numeric suffix as the
			// unique key.
			UnitIcon.MakeUniqueKey(ref this.SearchKey, out this.UniqueKey);
			if (this.UniqueKey.Length > UnitIcon.MaxNameLength)
			{
				UnitIcon.MaxNameLength = this.UniqueKey.Length;
			}
			this.DisplayName = stats.DisplayName;
			this.IsSub = stats.IsSub;
			this.IsCag = stats.IsCag;
			this.IsTransport = stats.IsTransport;
			this.IsCapital = stats.IsCapital;
			this.CarrierSize = stats.CarrierSize;
			// A unit counts as a carrier exactly when CarrierSize is positive.
			this.IsCarrier = (this.CarrierSize > 0);
			this.MaxStrength = stats.MaxStrength;
			this.ManpowerCost = stats.ManpowerCost;
			// Softness is also the flag checked above.
			this.Priority = stats.Priority;
			this.Softness = stats.Softness;
			this.MaxSpeed = stats.MaxSpeed;
			this.Range = stats.Range;
			this.UnitGroup = stats.UnitGroup;
		}

		private static void MakeUniqueKey(ref string searchKey, out string uniqueKey)
		{
			// Removes . , - ( ) [ ] and turns spaces into underscores. "1ST INF. (A)" becomes
			// "1ST_INF_A".
			uniqueKey = Regex.Replace(searchKey, "[\\.\\,\\-\\(\\)\\[\\]]", "");
			uniqueKey = uniqueKey.Replace(' ', '_');
			if (AssetLoader.UnitIndexByName.ContainsKey(uniqueKey))
			{
				// Tries 2, 3 and so on until the key plus suffix is free. If "INF" and "INF2"
				// exist, the result is "INF3". This method does not add the new key to
				// UnitIndexByName.
				int suffix = 2;
				string key = uniqueKey;
				while (AssetLoader.UnitIndexByName.ContainsKey(key + suffix))
				{
					suffix++;
				}
				searchKey += suffix;
				uniqueKey += suffix;
			}
		}

		/// <summary>
		/// Reads the fourth byte of each 4-byte pixel as alpha, so the bitmap must have 32 bits per
		/// pixel. Returns the smallest rectangle holding every pixel whose alpha is non-zero.
		/// </summary>
		private static unsafe Rectangle GetOpaqueBounds(Bitmap bitmap)
		{
			int left = bitmap.Width - 1;
			int top = bitmap.Height - 1;
			int right = 0;
			int bottom = 0;
			BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
			byte alpha;
			byte* ptr = (byte*)bitmapData.Scan0 + 3;
			for (int row = 0; row < bitmapData.Height; row++)
			{
				for (int column = 0; column < bitmapData.Width; column++)
				{
					alpha = *ptr;
					if (alpha > 0)
					{
						if (column < left)
						{
							left = column;
						}
						if (column > right)
						{
							right = column;
						}
						if (row < top)
						{
							top = row;
						}
						if (row > bottom)
						{
							bottom = row;
						}
					}
					ptr += 4;
				}
				// Skips the padding at the end of each row, since Stride can exceed Width * 4.
				ptr += bitmapData.Stride - bitmapData.Width * 4;
			}
			bitmap.UnlockBits(bitmapData);
			// The bounds are inclusive, hence the + 1. Opaque pixels only in columns 3 to 10 give
			// a width of 8.
			return new Rectangle(left, top, right - left + 1, bottom - top + 1);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Disposes the bitmap at most once. Later calls find Icon null or disposed already
			// set.
			if (!this.disposed && this.Icon != null)
			{
				this.Icon.Dispose();
				this.Icon = null;
			}
			this.disposed = true;
		}

		internal static UnitStats CreateDefault(string name)
		{
			// Stats for a land unit with an empty counter file. Softness -1 stops the constructor
			// from loading any image, so the resulting icon has a null Icon.
			return new UnitStats
			{
				Name = name,
				Type = "land",
				CounterFile = "",
				ShortName = name,
				DisplayName = name,
				IsSub = false,
				IsCag = false,
				IsTransport = false,
				IsCapital = false,
				MaxStrength = -1f,
				ManpowerCost = -1f,
				Softness = -1f,
				Priority = -1f,
				UnitGroup = UnitFlags.None
			};
		}
	}
}
