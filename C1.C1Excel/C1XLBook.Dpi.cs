using System;
using System.Drawing;

namespace C1.C1Excel
{
	public partial class C1XLBook
	{
		// screen resolution, read once from a Graphics on the screen
		private static PointF GetDpi()
		{
			if (_dpi.IsEmpty)
			{
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					_dpi = new PointF(g.DpiX, g.DpiY);
				}
			}
			return _dpi;
		}
	}
}
