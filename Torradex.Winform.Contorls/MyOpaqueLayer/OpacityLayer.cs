/*
 * A control painted as a flat cover, either solid white or its BackColor at a chosen alpha, with
 * the window style that paints windows beneath it first. When asked at construction and not in
 * design mode, it also holds a loading picture placed at its centre. Setting UseTransparent or
 * Alpha triggers a repaint.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Torradex.Winform.Contorls.Properties;

namespace MyOpaqueLayer 
{
    [ToolboxItem(false)]
    public class OpacityLayer : Control
    {
        private bool _useTransparent = false;
        /// <summary>
        /// Alpha used for the fill only when UseTransparent is on; Color.FromArgb accepts 0 to 255,
        /// so other values throw at paint time.
        /// </summary>
        private int _alpha = 150;
        [Description("是否使用透明")]
        [DefaultValue(false)]
        public bool UseTransparent
        {
            get
            {
                return _useTransparent;
            }
            set
            {
                _useTransparent = value;
                this.Invalidate();
            }
        }
        [DefaultValue(150)]
        [Description("获取或设置透明度")]
        public int Alpha
        {
            get
            {
                return _alpha;
            }
            set
            {
                _alpha = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Alpha 150 with the loading picture; _useTransparent stays false, so the fill is white
        /// until UseTransparent is set.
        /// </summary>
        public OpacityLayer() : this(150,true)
        {
        }

        System.ComponentModel.Container components = new System.ComponentModel.Container();

		public OpacityLayer( int Alpha,bool showLoadingImage )
		{

            // Opaque skips background erasing, so OnPaint alone draws the control; the buffering
            // styles paint off-screen first.
            this.SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            //设置该控件可透明
			this.CreateControl();
            // Writes the field directly, so no Invalidate runs here.
            _alpha = Alpha;

            if ( showLoadingImage && !this.DesignMode)
            {                
                System.Windows.Forms.PictureBox pic=new PictureBox();
                pic.BackColor = Color.White;
                pic.Image = Resources.imgLoadingBig;
                pic.Name = "pictureBox_Loading";
                pic.Size = new Size(54, 54);
                pic.SizeMode = PictureBoxSizeMode.AutoSize;
                // Uses the control's position and size at this moment and the picture's size after
                // AutoSize fits it to the image, e.g. a 200×100 control at (0,0) with a 54×54
                // image gives (73,23); Anchor None keeps it centred when the control resizes.
                pic.Location = new Point(this.Location.X + (this.Width - pic.Width) / 2, this.Location.Y + (this.Height - pic.Height) / 2);
                pic.Anchor = System.Windows.Forms.AnchorStyles.None;
                this.Controls.Add(pic);
            }
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Pen pen;
            SolidBrush brush;
            if (_useTransparent)
            {
                // Keeps BackColor's red, green and blue but replaces its alpha with _alpha.
                Color color = Color.FromArgb(_alpha, this.BackColor );
                pen = new Pen(color, 0);
                brush = new SolidBrush(color);
            }
            else
            {
                pen = new Pen(Color.White, 0);
                brush = new SolidBrush(Color.White);
            }
            base.OnPaint(e);
            float width = this.Size.Width;
            float height = this.Size.Height;
            // Outlines and fills the whole control area in the same colour.
            e.Graphics.DrawRectangle(pen, 0, 0, width, height);
            e.Graphics.FillRectangle(brush, 0, 0, width, height);
            // Pen and brush are created on every paint, so they are released here each time.
            pen.Dispose();
            brush.Dispose();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Windows beneath are painted first, so a partly transparent fill shows them
                // through.
                cp.ExStyle |= 0x00000020; // Turn on WS_EX_TRANSPARENT
                return cp;
            }
        }
    }

}
