/*
 * Holds a control's colors, font and text layout settings, and turns them into GDI+ brushes and a
 * StringFormat for painting. The Get methods build each drawing object on first call from the
 * current property values and keep it in a private field for later calls. Only the back and edge
 * brushes can be replaced later, and only when they are gradients and a different rectangle is
 * passed in. Dispose releases every cached object, and Clone copies the settings into a new
 * instance that starts with no cached objects. ExpandableObjectConverter lets a property grid
 * expand the object, with ToString as its summary.
 */
namespace Torradex.Winform.Contorls.Util
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// 控件外观
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ControlAppearance : IDisposable, ICloneable
    {
        /// <summary>
        /// 边框颜色
        /// </summary>
        private Color borderColor;
        /// <summary>
        /// 背景色
        /// </summary>
        private Color backColor;
        /// <summary>
        /// 背景渐变色
        /// </summary>
        private Color backColor2;
        /// <summary>
        /// 边缘颜色
        /// </summary>
        private Color edgeColor;
        /// <summary>
        /// 边缘渐变色
        /// </summary>
        private Color edgeColor2;
        /// <summary>
        /// 前景色
        /// </summary>
        private Color foreColor;
        /// <summary>
        /// 字体
        /// </summary>
        private Font font;
        /// <summary>
        /// 横向文本对齐
        /// </summary>
        private StringAlignment horizontalAlign;
        /// <summary>
        /// 纵向文本对齐
        /// </summary>
        private StringAlignment verticalAlign;

        /// <summary>
        /// These cached drawing objects are null until the matching Get method first runs, and they
        /// are owned and released by Dispose.
        /// </summary>
        private Brush borderBrush;   
        private Brush edgeBrush;
        private Brush backBrush;
        private Brush foreBrush;
        /// <summary>
        /// The cached text format is built once by GetStringFormat, so alignment, trimming and
        /// MultiLine must be set before its first call.
        /// </summary>
        private StringFormat stringFormat;

        /// <summary>
        /// When this is true no wrap flag is added to the format, so text may wrap onto several
        /// lines.
        /// </summary>
        private bool _multiLine = true;
        /// <summary>
        /// 多行
        /// </summary>
        [DefaultValue(true)]
        public bool MultiLine
        {
            get { return _multiLine; }
            set { _multiLine = value; }
        }

        /// <summary>
        /// Copied into the StringFormat, so overlong text ends with an ellipsis by default.
        /// </summary>
        private StringTrimming _trimming = StringTrimming.EllipsisCharacter;
        /// <summary>
        /// 文字剪裁
        /// </summary>
        [DefaultValue(StringTrimming.EllipsisCharacter)]
        public StringTrimming Trimming
        {
            get { return _trimming; }
            set { _trimming = value; }
        }

        /// <summary>
        /// Sets the direction of both gradient brushes, for example top to bottom with the Vertical
        /// default.
        /// </summary>
        private LinearGradientMode _gradientMode=LinearGradientMode.Vertical;
        /// <summary>
        /// 填充模式
        /// </summary>
        [DefaultValue(LinearGradientMode.Vertical)]
        public LinearGradientMode GradientMode
        {
            get { return _gradientMode; }
            set { _gradientMode = value; }
        }

        /// <summary>
        /// Every color starts as Color.Empty, so the back and edge brushes start as solid brushes
        /// until a second color is set. The alignments keep their zero value, Near.
        /// </summary>
        public ControlAppearance()
        {

            this.BorderColor = Color.Empty;
            this.BackColor = Color.Empty;
            this.BackColor2 = Color.Empty;
            this.EdgeColor = Color.Empty;
            this.EdgeColor2 = Color.Empty;
            this.ForeColor = Color.Empty;
            // Starting with the system default font means ToString and Clone have a font to use.
            this.Font = SystemFonts.DefaultFont;
        }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [DefaultValue("")]
        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                this.borderColor = value;
            }
        }

        /// <summary>
        /// 背景颜色
        /// </summary>
        [DefaultValue("")]
        public Color BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                this.backColor = value;
            }
        }

        /// <summary>
        /// 背景颜色2
        /// </summary>
        [DefaultValue("")]
        public Color BackColor2
        {
            get
            {
                return this.backColor2;
            }
            set
            {
                this.backColor2 = value;
            }
        }

        /// <summary>
        /// 边缘颜色
        /// </summary>
        [DefaultValue("")]
        public Color EdgeColor
        {
            get
            {
                return this.edgeColor;
            }
            set
            {
                this.edgeColor = value;
            }
        }

        /// <summary>
        /// 边缘颜色2
        /// </summary>
        [DefaultValue("")]
        public Color EdgeColor2
        {
            get
            {
                return this.edgeColor2;
            }
            set
            {
                this.edgeColor2 = value;
            }
        }

        /// <summary>
        /// 前景颜色
        /// </summary>
        [DefaultValue("")]
        public Color ForeColor
        {
            get
            {
                return this.foreColor;
            }
            set
            {
                this.foreColor = value;
            }
        }

        /// <summary>
        /// 字体
        /// </summary>
        [DefaultValue("")]
        public Font Font
        {
            get
            {
                return this.font;
            }
            set
            {
                this.font = value;
            }
        }

        /// <summary>
        /// 横向文本对齐
        /// </summary>
        [DefaultValue(StringAlignment.Near)]
        public StringAlignment HorizontalAlign
        {
            get
            {
                return this.horizontalAlign;
            }
            set
            {
                this.horizontalAlign = value;
            }
        }

        /// <summary>
        /// 纵向文本对齐
        /// </summary>
        [DefaultValue(StringAlignment.Near)]
        public StringAlignment VerticalAlign
        {
            get
            {
                return this.verticalAlign;
            }
            set
            {
                this.verticalAlign = value;
            }
        }

        /// <summary>
        /// 获取边框画刷
        /// </summary>
        public Brush GetBorderBrush()
        {
            // The brush takes BorderColor at its first call and is reused after that, so later
            // color changes do not reach it.
            if (borderBrush == null)
            {
                borderBrush = new SolidBrush(this.BorderColor);
            }
            return borderBrush;
        }

        /// <summary>
        /// 获取背景画刷
        /// </summary>
        public Brush GetBackBrush(Rectangle rect)
        {
            // A solid brush is created when BackColor2 is empty, otherwise a gradient over rect
            // from BackColor to BackColor2.
            if (backBrush == null)
            {
                // An empty second color picks a solid brush, and a solid brush is never rebuilt
                // here, whatever rect later calls pass.
                if (this.BackColor2 == Color.Empty)
                {
                    backBrush = new SolidBrush(this.BackColor);
                }
                else
                    backBrush = new LinearGradientBrush(rect, this.BackColor, this.BackColor2,this.GradientMode);               
            }
            else
            {
                // A cached gradient is tied to the rectangle it was made for, so a new rectangle
                // needs a new brush.
                LinearGradientBrush linearGradientBrush = backBrush as LinearGradientBrush;
                // Example: the first call with (0,0,100,20) creates a gradient, and a second call
                // with (0,0,120,20) finds a different Rectangle, so it disposes that brush and
                // builds a new one. A repeat of the same rectangle reuses it.
                if (linearGradientBrush != null && linearGradientBrush.Rectangle != rect)
                {
                    // The old brush is disposed before its field is overwritten, so its native
                    // handle is released rather than left behind.
                    backBrush.Dispose();
                    backBrush = new LinearGradientBrush(rect, this.BackColor, this.BackColor2,this.GradientMode);
                }
            }
            return backBrush;
        }

        /// <summary>
        /// 获取边缘画刷
        /// </summary>
        public Brush GetEdgeBrush(Rectangle rect)
        {
            // Works like GetBackBrush, using EdgeColor and EdgeColor2 instead, with an empty
            // EdgeColor2 giving a solid brush.
            if (edgeBrush == null)
            {
                if (this.EdgeColor2 == Color.Empty)
                {
                    edgeBrush =new SolidBrush(this.EdgeColor);
                }
                else
                    edgeBrush = new LinearGradientBrush(rect,this.EdgeColor, this.EdgeColor2,this.GradientMode);                
            }
            else
            {
                LinearGradientBrush linearGradientBrush = edgeBrush as LinearGradientBrush;
                // Only a cached gradient edge brush is rebuilt when the rectangle changes, and
                // solid ones are reused as they are.
                if (linearGradientBrush != null && linearGradientBrush.Rectangle != rect)
                {
                    edgeBrush.Dispose();
                    edgeBrush =new LinearGradientBrush(rect, this.EdgeColor,this.EdgeColor2,this.GradientMode);
                }
            }
            return edgeBrush;
        }

        /// <summary>
        /// 获取前景画刷
        /// </summary>
        public Brush GetForeBrush()
        {
            // Takes ForeColor at the first call and returns the same brush after that.
            if (foreBrush == null)
            {
                foreBrush = new SolidBrush(this.ForeColor);
            }
            return foreBrush;
        }

        /// <summary>
        /// 获取文本样式
        /// </summary>
        public StringFormat GetStringFormat()
        {
            // The format is filled once from HorizontalAlign, VerticalAlign, Trimming and
            // MultiLine, then reused without being rebuilt.
            if (stringFormat == null)
            {
                stringFormat = new StringFormat();
                stringFormat.Alignment = this.HorizontalAlign;
                stringFormat.LineAlignment = this.VerticalAlign;
                stringFormat.Trimming = this.Trimming;
                // NoWrap is the only flag set, and only for single-line text. Otherwise
                // FormatFlags keeps its default.
                if (!this.MultiLine)
                {
                    stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                }
            }
            return stringFormat;
        }
        
        /// <summary>
        /// 转换字符串
        /// </summary>
        public override string ToString()
        {
            // Gives the font's own text, which a property grid shows as the summary for the
            // collapsed object.
            return this.Font.ToString();
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Each cached object is released only when it was created. Objects never requested
            // stay null and are skipped.
            if (borderBrush != null) { borderBrush.Dispose(); }
            if (edgeBrush != null) { edgeBrush.Dispose(); }
            if (backBrush != null) { backBrush.Dispose(); }
            if (foreBrush != null) { foreBrush.Dispose(); }
            if (stringFormat != null) { stringFormat.Dispose(); }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        public object Clone()
        {
            // The copy takes settings only, so its brushes and format are built fresh when it
            // first draws. A non-null font is copied into a separate Font object with the same
            // style, and a null one becomes the default font.
            return new ControlAppearance()
            {
                BackColor = this.BackColor,
                BackColor2 = this.BackColor2,
                BorderColor = this.BorderColor,
                EdgeColor = this.EdgeColor,
                EdgeColor2 = this.EdgeColor2,
                Font = this.Font == null ? SystemFonts.DefaultFont : new Font(this.Font, this.Font.Style),
                ForeColor = this.ForeColor,
                GradientMode=this.GradientMode,
                HorizontalAlign = this.HorizontalAlign,
                VerticalAlign = this.VerticalAlign,
                MultiLine=this.MultiLine,
                Trimming = this.Trimming,
            };
        }
    }
}
