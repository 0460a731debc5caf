/*
 * Turns a ListView into an owner-drawn flow chart canvas. Each item whose Tag is a FlowItem is
 * painted as a square cell: a selection highlight, an image or a generated rounded tile, an
 * optional count badge and a type marker. On every WM_PAINT, WndProc first writes each FlowItem's
 * on-screen Bounds and then lets the base control paint. After that it draws the connecting arrows
 * from ChartControl.Lines and any Paint handlers onto an overlay bitmap, which it copies over the
 * window. Item geometry depends on ItemSize and ItemPadding, and _itemIconSize must be recomputed
 * whenever either of them changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Util;
using System.Collections.ObjectModel;

namespace Torradex.Winform.Contorls.Chart
{
	[ToolboxItem(false)]
	class FlowListView : ListView
	{
		private IContainer components = null;
		private ImageList _imageList = null;
		/// <summary>
		/// Side length in pixels of the square cell each item occupies; the icon, badge and arrow
		/// anchors are all measured inside it.
		/// </summary>
		private int _itemSize = 80;
		private int _itemRadius = 4;
		/// <summary>
		/// A negative value means the padding is unset, and OnCreateControl replaces it with 10
		/// outside design mode.
		/// </summary>
		private int _itemPadding = -1;
		/// <summary>
		/// Derived as ItemSize - 2 * ItemPadding, so 80 and 10 give a 60-pixel icon; it stays 0
		/// until ItemSize is set or the control is created.
		/// </summary>
		private int _itemIconSize = 0;
		private Color _colorSelectedBrush;
		private Color _colorFocusPen;
		/// <summary>
		/// Offset added to every item's Bounds before drawing, so tiles, arrows and FlowItem.Bounds
		/// all shift by the same Left/Top amount.
		/// </summary>
		private Padding _padding = Padding.Empty;
		private int _lineWidth = 3;
		private Color _lineColor = Color.FromArgb(0, 153, 255);
		/// <summary>
		/// Brightness argument passed to GraphicsHelper.DrawImage when an item is in the Invalid
		/// state.
		/// </summary>
		private int _invalidBrightnessValue = 50;

		public FlowListView()
			: base()
		{
			// Double buffering is turned on so that the owner-drawn items and the later overlay
			// pass draw onto the buffer rather than flickering onto the screen.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
			this.UpdateStyles();
			//
			// 必须调用此方法来设置组件。
			//
			InitializeComponent();
			this._colorSelectedBrush = ColorTranslator.FromHtml("#99ccff");
			this._colorFocusPen = SystemColors.ActiveBorder;
			this._padding = new Padding(20);
			// OwnerDraw routes every item through OnDrawItem; AutoArrange off keeps item positions
			// where the caller places them.
			this.OwnerDraw = true;
			this.Alignment = ListViewAlignment.SnapToGrid;
			this.AutoArrange = false;
			this.MultiSelect = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.LabelWrap = false;
			this.ResumeLayout(false);
		}

		#region 属性
		/// <summary>
		/// 获取或设置项大小
		/// </summary>
		[DefaultValue(80)]
		internal int ItemSize
		{
			get
			{
				return this._itemSize;
			}
			set
			{
				this._itemSize = value;
				// Uses whatever ItemPadding is current, so if this runs while the padding is still
				// -1 the icon comes out as ItemSize + 2; OnCreateControl recomputes it later.
				this._itemIconSize = this._itemSize - this.ItemPadding * 2;
			}
		}

		/// <summary>
		/// 获取或设置ImageList
		/// </summary>
		[DefaultValue(null)]
		internal ImageList ImageList
		{
			get
			{
				// Lazily creates a list whose image size equals the cell size; in design mode the
				// getter can return null.
				if (this.DesignMode == false && this._imageList == null)
				{
					this._imageList = new ImageList(this.ComponentsContainer);
					this._imageList.ImageSize = new Size(this._itemSize, this._itemSize);
				}
				return this._imageList;
			}
			set
			{
				// A null assignment is ignored, so the current list and LargeImageList stay in
				// place.
				if (value != null)
				{
					this._imageList = value;
					this.LargeImageList = this._imageList;
				}
			}
		}

		private bool _showItemText = false;
		/// <summary>
		/// 获取或设置是否显示项文本
		/// </summary>
		[DefaultValue(false)]
		internal bool ShowItemText
		{
			get { return _showItemText; }
			set { _showItemText = value; }
		}

		/// <summary>
		/// 获取或设置项之间的间距
		/// </summary>
		[DefaultValue(-1)]
		internal int ItemPadding
		{
			get { return this._itemPadding; }
			set { this._itemPadding = value; }
		}

		/// <summary>
		/// 获取或设置显示内边距
		/// </summary>
		internal Padding Padding
		{
			get { return this._padding; }
			set { this._padding = value; }
		}

		/// <summary>
		/// 获取或设置线宽
		/// </summary>
		[DefaultValue(3)]
		internal int LineWidth
		{
			get { return this._lineWidth; }
			set { this._lineWidth = value; }
		}

		/// <summary>
		/// 获取或设置线色
		/// </summary>
		[DefaultValue(typeof(Color), "0, 153, 255")]
		internal Color LineColor
		{
			get { return this._lineColor; }
			set { this._lineColor = value; }
		}

		private FlowChart _chartControl;
		/// <summary>
		/// 获取或设置图表控件
		/// </summary>
		internal FlowChart ChartControl
		{
			get { return _chartControl; }
			set { _chartControl = value; }
		}

		/// <summary>
		/// 获取默认项大小
		/// </summary>
		internal Size DefaultItemSize
		{
			get
			{
				return this.DefaultSize;
			}
		}

		/// <summary>
		/// 获取指定项的项间距
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		private int GetMargin(ListViewItem item)
		{
			// Half of the horizontal space the list's item bounds have beyond ItemSize; for
			// example, a bounds width of 100 with ItemSize 80 gives 10.
			return (item.Bounds.Width - _itemSize) / 2;
		}

		/// <summary>
		/// 获取组件容器
		/// </summary>
		private IContainer ComponentsContainer
		{
			get
			{
				// When components is null, a fresh Container is returned on each call.
				return (this.components != null) ? this.components : new Container();
			}
		}
		#endregion

		#region
		/// <summary>
		/// Backing delegate for Scroll; WndProc raises it after the base control handles WM_VSCROLL
		/// or WM_HSCROLL.
		/// </summary>
		private ScrollEventHandler ScrollEvent;

		/// <summary>
		/// 滚动事件
		/// </summary>
		public event ScrollEventHandler Scroll
		{
			add { ScrollEvent += value; }
			remove { ScrollEvent -= value; }
		}

		/// <summary>
		/// Backing delegate for Paint; WndProc raises it after the base paint, passing a Graphics
		/// for the overlay bitmap rather than the window.
		/// </summary>
		private PaintEventHandler PaintEvent;

		/// <summary>
		/// 绘制控件事件
		/// </summary>
		public event PaintEventHandler Paint
		{
			add { this.PaintEvent += value; }
			remove { this.PaintEvent -= value; }
		}
		#endregion

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (this.DesignMode == false)
			{
				// Reading ImageList here forces the lazy list to be created before it is attached
				// as LargeImageList.
				LargeImageList = ImageList;
				if (this.ItemPadding < 0) this.ItemPadding = 10;
				this._itemIconSize = this._itemSize - this.ItemPadding * 2;
				// Sets a static default shared by all GraphicsHelper callers, not just this
				// control.
				GraphicsHelper.DefaultBrokenOffset = 6;
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// Only the first selected item is checked, because MultiSelect is off.
			if (this.SelectedItems.Count > 0)
			{
				FlowItem info = this.SelectedItems[0].Tag as FlowItem;
				// Returning before the base call means SelectedIndexChanged is not raised when a
				// hidden or disabled item, or an item whose Module is disabled, becomes selected.
				if (info.State == FlowItemState.Hidden || info.State == FlowItemState.Disabled || (info.Module != null && !info.Module.Enabled)) return;
			}
			base.OnSelectedIndexChanged(e);
		}

		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			base.OnDrawItem(e);
			FlowItem item = e.Item.Tag as FlowItem;
			if (item != null)
			{
				e.Item.ToolTipText = item.ToolTipText;
				// Hidden items still get their tooltip but draw nothing, which leaves an empty gap
				// in the grid.
				if (item.State == FlowItemState.Hidden) return;
				// The highlight box extends half the padding beyond the icon on each side. With
				// padding 10 and icon 60 it is 70 pixels square and starts 5 pixels in from the
				// padded item origin.
				Rectangle rect = new Rectangle(e.Item.Bounds.X + this.ItemPadding / 2 + this.Padding.Left
					, e.Item.Bounds.Y + this.ItemPadding / 2 + this.Padding.Top
					, this._itemIconSize + this.ItemPadding
					, this._itemIconSize + this.ItemPadding);
				// Disabled items, including those whose Module is disabled, never show selection
				// or focus, so they look inert even while selected.
				if (!(item.State == FlowItemState.Disabled || (item.Module != null && !item.Module.Enabled)) && e.Item.Selected)
				{
					using (SolidBrush brush = new SolidBrush(this._colorSelectedBrush))
					{
						// Inset by one pixel so the fill stays inside the dotted focus border
						// drawn on rect.
						e.Graphics.FillRectangle(brush, new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 1, rect.Height - 1));
					}
					if (e.Item.Focused)
					{
						using (Pen pen = new Pen(this._colorFocusPen))
						{
							pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
							e.Graphics.DrawRectangle(pen, rect);
						}
					}
				}
				this.DrawItemImage(e);
				if (ShowItemText)
				{
					DrawItemText(e);
				}
			}
		}

		/// <summary>
		/// 绘制项图片
		/// </summary>
		/// <param name="e"></param>
		private void DrawItemImage(DrawListViewItemEventArgs e)
		{
			FlowItem item = e.Item.Tag as FlowItem;
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			Bitmap bmp;
			// A valid ImageIndex scales the stored image to the icon size. Any other index makes
			// the item render a generated tile with its text instead.
			if (e.Item.ImageIndex >= 0 && e.Item.ImageIndex < ImageList.Images.Count)
			{
				Image image = ImageList.Images[e.Item.ImageIndex];

				bmp = new Bitmap(image, _itemIconSize, _itemIconSize);
			}
			else
			{
				// The generated bitmap is the full cell size, so the tile at (ItemPadding,
				// ItemPadding) leaves a padding-wide margin on every side.
				bmp = new Bitmap(this._itemSize, this._itemSize, e.Graphics);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					Point point = new Point(ItemPadding, ItemPadding);
					Rectangle rect = new Rectangle(point, new Size(_itemIconSize, _itemIconSize));
					Color fontColor = ColorTranslator.FromHtml("#0074ae");
					using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(point.X, point.Y), new Point(_itemIconSize + point.X, _itemIconSize + point.Y), ColorTranslator.FromHtml("#99ffff"), ColorTranslator.FromHtml("#33ccff")))
					{
						using (Pen pen = new Pen(ColorTranslator.FromHtml("#33cccc")))
						{
							GraphicsHelper.DrawRoundedRectangle(g, brush, pen, rect, _itemRadius);
						}
					}

					// The font scales with ItemSize using integer division. ItemSize 80 gives 14
					// pixels, drawn bold because it is at least 12; ItemSize 60 gives 11 pixels,
					// drawn regular.
					int fontSize = 13 * ItemSize / 70;
					Font fontText = new Font(GraphicsHelper.GetFontFamily("微软雅黑", false), fontSize, fontSize >= 12 ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
					StringFormat format = new StringFormat();
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					format.Trimming = StringTrimming.EllipsisCharacter;
					g.DrawString(item.Text, fontText, new SolidBrush(fontColor), rect, format);
					g.Save();
				}
			}

			Point imagePoint = new Point(e.Item.Bounds.X + this.Padding.Left, e.Item.Bounds.Y + this.Padding.Top);
			// The disabled check comes first, so an item that is both disabled and Invalid is
			// drawn gray rather than dimmed.
			if (item.State == FlowItemState.Disabled || (item.Module != null && !item.Module.Enabled))
			{
				GraphicsHelper.DrawGrayImage(e.Graphics, bmp, imagePoint.X, imagePoint.Y);
			}
			else if (item.State == FlowItemState.Invalid)
			{
				GraphicsHelper.DrawImage(e.Graphics, bmp, imagePoint.X, imagePoint.Y, _invalidBrightnessValue);
			}
			else
			{
				// The target rectangle is ImageList.ImageSize, not the bitmap's own size, so the
				// bitmap is scaled to the list's image size.
				e.Graphics.DrawImage(bmp, new Rectangle(imagePoint, this.ImageList.ImageSize));
			}
			bmp.Dispose();

			// A zero count draws no badge. Otherwise the number sits in the cell's top-right
			// corner, in a font of 25 * ItemSize / 70 pixels (28 for ItemSize 80).
			if (item.SumNumber != 0)
			{
				Font numFont = new Font(GraphicsHelper.GetFontFamily("Times New Roman", true), 25 * this.ItemSize / 70, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel);
				Rectangle numBounds = new Rectangle(imagePoint.X, imagePoint.Y, this._itemSize, this._itemSize);
				StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
				sf.Alignment = StringAlignment.Far;
				sf.LineAlignment = StringAlignment.Near;
				using (SolidBrush brush = new SolidBrush(Color.OrangeRed))
				{
					e.Graphics.DrawString(item.SumNumber.ToString(), numFont, brush, numBounds, sf);
				}
			}

			// Markers start 16 pixels above the bottom padding line. With ItemSize 80 and padding
			// 10, that is 54 pixels below the cell top.
			Point markerPoint = new Point(imagePoint.X, imagePoint.Y + this._itemSize - ItemPadding - 16);
			switch (item.ItemType)
			{
				case FlowItemType.Configurable:
					e.Graphics.DrawImage(Properties.Resources.imgSetting, markerPoint);
					break;
				case FlowItemType.Info:
					e.Graphics.DrawImage(global::Torradex.Winform.Contorls.Properties.Resources.imgInfo, markerPoint);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 绘制项文本
		/// </summary>
		/// <param name="e"></param>
		private void DrawItemText(DrawListViewItemEventArgs e)
		{
			Size size = e.Graphics.MeasureString(e.Item.Text, this.Font).ToSize();
			// The measured text is centered horizontally in the item bounds, and its highlight box
			// starts 14 pixels above the bottom of the drawing bounds.
			Rectangle rect = new Rectangle((e.Item.Bounds.Width - size.Width) / 2 + e.Item.Bounds.X
					, e.Bounds.Bottom - 14
					, size.Width
					, size.Height);
			// The text colour is handed to the text drawing, so painting sets no ForeColor: a
			// changed ForeColor would invalidate the list and paint it again without end.
			Color textColor;
			if (e.Item.Selected)
			{
				textColor = SystemColors.HighlightText;

				using (SolidBrush brush = new SolidBrush(this._colorSelectedBrush))
				{
					e.Graphics.FillRectangle(brush, rect);
				}
				if (e.Item.Focused)
				{
					using (Pen pen = new Pen(this._colorFocusPen))
					{
						pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
						e.Graphics.DrawRectangle(pen, rect);
					}
				}
			}
			else
			{
				textColor = SystemColors.WindowText;
			}
			// The text is laid out against the full item bounds, bottom-centered, and is trimmed
			// with a path ellipsis when it does not fit.
			TextRenderer.DrawText(e.Graphics, e.Item.Text, e.Item.Font, e.Bounds, textColor, TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.PathEllipsis);
		}

		/// <summary>
		/// 查找满足规则的项
		/// </summary>
		/// <param name="func"></param>
		/// <returns></returns>
		public ListViewItem FindItem(Predicate<FlowItem> func)
		{
			// A linear scan that returns the first item whose Tag is a FlowItem and matches the
			// predicate, or null if none match. Each arrow lookup in DrawFlowArrow repeats this
			// scan.
			foreach (ListViewItem item in this.Items)
			{
				if (item.Tag != null && item.Tag is FlowItem && func(item.Tag as FlowItem))
				{
					return item;
				}
			}
			return null;
		}

		protected override void WndProc(ref Message m)
		{
			// 0x0F is WM_PAINT. Bounds are refreshed before the base paint so they reflect the
			// current scroll position, offset by Padding and sized ItemSize square.
			if (m.Msg == 0x0F)//重绘
			{
				foreach (ListViewItem item in this.Items)
				{
					FlowItem info = item.Tag as FlowItem;
					if (info != null)
					{
						//获取每个项的实际位置
						info.Bounds = new Rectangle(item.Bounds.X + this.Padding.Left, item.Bounds.Y + this.Padding.Top, ItemSize, ItemSize);
					}
				}
			}
			base.WndProc(ref m);
			// For the scroll messages, the low word of wParam is the scroll request code and the
			// high word is the position. For example, 0x00280005 gives ThumbTrack at position 40.
			uint wParam = (uint)m.WParam.ToInt64();
			switch (m.Msg)
			{
				case 0x0F://绘制当前ListView
					// This runs after the base paint, so everything drawn on the overlay ends up
					// on top of the items.
					using (Graphics windowGraphics = Graphics.FromHwnd(this.Handle))
					{
						Rectangle rect = this.DisplayRectangle;
						using (Bitmap overlay = new Bitmap(rect.Width, rect.Height, windowGraphics))
						{
							using (Graphics overlayGraphics = Graphics.FromImage(overlay))
							{
								PaintEventArgs pe = new PaintEventArgs(overlayGraphics, rect);
								// Arrows need at least two items, a runtime context and a
								// ChartControl to supply Lines; the Paint handlers are raised in
								// every case.
								if (this.Items.Count > 1 && !this.DesignMode && this.ChartControl != null)
								{
									this.DrawFlowArrow(pe);
								}
								if (this.PaintEvent != null) this.PaintEvent(this, pe);
							}
							windowGraphics.DrawImage(overlay, rect.Location);
						}
					}
					break;
				case 0x115://垂直滚动
					int verticalPosition = (int)(wParam >> 16);
					if (this.ScrollEvent != null) this.ScrollEvent(this, new ScrollEventArgs((ScrollEventType)(int)(wParam & 0x0000FFFF), verticalPosition, ScrollOrientation.VerticalScroll));
					break;
				case 0x114://水平滚动
					int horizontalPosition = (int)(wParam >> 16);
					if (this.ScrollEvent != null) this.ScrollEvent(this, new ScrollEventArgs((ScrollEventType)(int)(wParam & 0x0000FFFF), horizontalPosition, ScrollOrientation.HorizontalScroll));
					break;
			}
		}

		#region 绘制视图项之间的连线
		/// <summary>
		/// 绘制连线信息
		/// </summary>
		/// <param name="e"></param>
		private void DrawFlowArrow(PaintEventArgs e)
		{
			int offset = ItemPadding / 2;//间距
			// These GraphicsHelper defaults are static and are overwritten on each paint, so
			// anything else using GraphicsHelper sees this control's line settings.
			GraphicsHelper.DefaultItemSize = new Size(_itemIconSize, _itemIconSize);//绘制线的尺寸
			GraphicsHelper.DefaultWidth = _lineWidth;
			GraphicsHelper.DefaultPenColor = _lineColor;
			FlowLine line;
			ListViewItem fromItem = null, toItem = null;
			Point fromPoint, toPoint;
			int x1, y1, x2, y2;
			for (int i = 0; i < this.ChartControl.Lines.Count; i++)
			{
				line = this.ChartControl.Lines[i];
				fromItem = this.FindItem(p => p.Id == line.FromItemId);
				toItem = this.FindItem(p => p.Id == line.ToItemId);
				// A line is skipped if either end has no list item, no FlowItem reference, or is
				// hidden.
				if (fromItem == null || toItem == null || line.FromItem == null || line.ToItem == null || line.FromItem.State == FlowItemState.Hidden || line.ToItem.State == FlowItemState.Hidden) continue;
				fromPoint = new Point(fromItem.Bounds.X + this.Padding.Left, fromItem.Bounds.Y + this.Padding.Top);
				toPoint = new Point(toItem.Bounds.X + this.Padding.Left, toItem.Bounds.Y + this.Padding.Top);
				if (fromItem != null && toItem != null)
				{
					switch (line.FromDirection)
					{
						case DirectionLocation.Right:
							// Each anchor sits at the middle of one side of the icon, pushed
							// outward by half the padding. With Padding.Left 20, item X 100,
							// padding 10 and icon 60, Right gives x1 = 120 + 10 + 60 + 5 = 195.
							x1 = fromPoint.X + ItemPadding + _itemIconSize + offset;
							y1 = fromPoint.Y + ItemPadding + _itemIconSize / 2;
							break;
						case DirectionLocation.Bottom:
							x1 = fromPoint.X + ItemPadding + _itemIconSize / 2;
							y1 = fromPoint.Y + ItemPadding + _itemIconSize + offset;
							break;
						case DirectionLocation.Left:
							x1 = fromPoint.X + ItemPadding - offset;
							y1 = fromPoint.Y + ItemPadding + _itemIconSize / 2;
							break;
						// Any direction other than Right, Bottom or Left anchors at the top center
						// of the icon.
						default:
							x1 = fromPoint.X + ItemPadding + _itemIconSize / 2;
							y1 = fromPoint.Y + ItemPadding - offset;
							break;
					}
					switch (line.ToDirection)
					{
						case DirectionLocation.Right:
							x2 = toPoint.X + ItemPadding + _itemIconSize + offset;
							y2 = toPoint.Y + ItemPadding + _itemIconSize / 2;
							break;
						case DirectionLocation.Bottom:
							x2 = toPoint.X + ItemPadding + _itemIconSize / 2;
							y2 = toPoint.Y + ItemPadding + _itemIconSize + offset;
							break;
						case DirectionLocation.Left:
							x2 = toPoint.X + ItemPadding - offset;
							y2 = toPoint.Y + ItemPadding + _itemIconSize / 2;
							break;
						default:
							x2 = toPoint.X + ItemPadding + _itemIconSize / 2;
							y2 = toPoint.Y + ItemPadding - offset;
							break;
					}
					Point[] points;
					// When BrokenOffset has a value it is passed explicitly; otherwise the
					// overload without it is called.
					if (line.BrokenOffset != null)
					{
						// If either end's Module is disabled, the line is drawn in the gray form
						// of the default pen color.
						if ((line.FromItem.Module != null && !line.FromItem.Module.Enabled) || (line.ToItem.Module != null && !line.ToItem.Module.Enabled))
						{
							points = GraphicsHelper.DrawArrow(e.Graphics, GraphicsHelper.GetGrayColor(GraphicsHelper.DefaultPenColor), line.LineStyle, new Point(x1, y1)
							, new Point(x2, y2), line.Text, line.FromDirection, line.ToDirection, line.FromOffset, line.ToOffset, line.BrokenOffset.Value, line.IsClockwise);
						}
						else
						{
							points = GraphicsHelper.DrawArrow(e.Graphics, line.LineStyle, new Point(x1, y1)
							, new Point(x2, y2), line.Text, line.FromDirection, line.ToDirection, line.FromOffset, line.ToOffset, line.BrokenOffset.Value, line.IsClockwise);
						}
					}
					else
					{
						if ((line.FromItem.Module != null && !line.FromItem.Module.Enabled) || (line.ToItem.Module != null && !line.ToItem.Module.Enabled))
						{
							points = GraphicsHelper.DrawArrow(e.Graphics, GraphicsHelper.GetGrayColor(GraphicsHelper.DefaultPenColor), line.LineStyle, new Point(x1, y1)
							, new Point(x2, y2), line.Text, line.FromDirection, line.ToDirection, line.FromOffset, line.ToOffset, line.IsClockwise);
						}
						else
						{
							points = GraphicsHelper.DrawArrow(e.Graphics, line.LineStyle, new Point(x1, y1)
							, new Point(x2, y2), line.Text, line.FromDirection, line.ToDirection, line.FromOffset, line.ToOffset, line.IsClockwise);
						}
					}
					// The drawn path is kept on the line as a read-only collection, replaced on
					// every paint.
					line.Points = new ReadOnlyCollection<Point>(points);
				}
			}
		}
		#endregion
	}
}
