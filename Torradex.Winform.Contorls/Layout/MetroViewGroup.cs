/*
 * Holds a group's title, image and image index, and raises Changed from each setter only when the
 * new value differs from the stored one. Bounds and View are set from within the assembly. Items
 * is rebuilt on every read by filtering the owning view's items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Torradex.Winform.Contorls.Layout
{
    /// <summary>
    /// MetroView 组
    /// </summary>
    public class MetroViewGroup
    {
        private string _text = string.Empty;
        private Image _image = null;
        private int _imagesIndex = -1;

        /// <summary>
        /// 获取或设置组标题
        /// </summary>
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get { return _text; }
            set
            {
                // Null is stored as empty, so Text never returns null. Assigning null to an empty
                // title raises no Changed.
                if (value == null) { value = string.Empty; }
                if (_text != value)
                {
                    _text = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// 获取或设置组图片
        /// </summary>
        [DefaultValue(null)]
        public Image Image
        {
            get { return _image; }
            set
            {
                // Images are compared by reference, so assigning the same Image object again
                // raises nothing.
                if (_image != value)
                {
                    _image = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// 获取或设置组图片索引
        /// </summary>
        [DefaultValue(-1)]
        public int ImagesIndex
        {
            get { return _imagesIndex; }
            set
            {
                if (_imagesIndex != value)
                {
                    _imagesIndex = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// 获取组标题的位置
        /// </summary>
        [Browsable(false)]
        public Rectangle Bounds { get; internal set; }

        /// <summary>
        /// 获取所属视图
        /// </summary>
        [Browsable(false)]
        public MetroView View { get; internal set; }

        /// <summary>
        /// 获取视图中属于本组的项（按视图中的顺序）
        /// </summary>
        [Browsable(false)]
        public MetroViewGroupItemsCollection Items
        {
            get
            {
                // Each read scans all of View.Items and keeps those whose Group is this instance,
                // keeping their order. Without a View the result is empty. The returned collection
                // is a snapshot and does not follow later changes to the view.
                MetroViewItem[] items = View == null ? new MetroViewItem[0] : View.Items.Where(p => p.Group == this).ToArray();
                return new MetroViewGroupItemsCollection(items);
            }
        }

        /// <summary>
        /// 组改变时发生
        /// </summary>
        public event EventHandler Changed;

        protected virtual void OnChanged()
        {
            if (Changed != null) { Changed(this, EventArgs.Empty); }
        }

        public override string ToString()
        {
            // An untitled group therefore displays as an empty string.
            return Text;
        }
    }
}
