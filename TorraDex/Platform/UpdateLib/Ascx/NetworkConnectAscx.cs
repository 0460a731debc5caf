using System.Drawing;
using System.Windows.Forms;

namespace TorraDex.Platform.UpdateLib.Ascx
{
    /// <summary>
    /// 网络检测图片控件：显示检测时的图片
    /// </summary>
    public class NetworkConnectAscx : UserControl
    {
        /// <summary>
        /// The picture fills the control and is centered at its own size, without scaling.
        /// </summary>
        private readonly PictureBox picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.CenterImage };

        public NetworkConnectAscx()
        {
            Controls.Add(picture);
        }

        public Image Image
        {
            get { return picture.Image; }
            set { picture.Image = value; }
        }
    }
}
