/*
 * Abstract contract for measuring, fitting, reading and setting a display size, with an auto-size
 * flag and a default size.
 */
using System.Collections.Generic;
using System.Drawing;
using NLog;
using FilterEditor;

namespace App {
	public abstract class DisplaySizeProvider {
		public abstract Size FitSize(List<IUnitRecord> records, int count);

		public abstract Size GetSize();

		public abstract bool IsAutoSize();

		public abstract Size GetDefaultSize();

		public abstract void SetSize(Size size);
	}
}
