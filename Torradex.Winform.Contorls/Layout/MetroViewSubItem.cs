using System;
using System.ComponentModel;
using System.Drawing;

namespace Torradex.Winform.Contorls.Layout
{
    /// <summary>
    /// MetroView 子项：项中图片旁（或弹出面板中）的一行文本
    /// </summary>
    public class MetroViewSubItem
    {
        private string _text = string.Empty;
        private bool? _allowWrap = null;
        private bool _allowHtmlText = false;
        private bool _allowHotTrack = true;

        /// <summary>
        /// 获取或设置文本
        /// </summary>
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get { return _text; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (_text != value)
                {
                    _text = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// 获取或设置是否换行，为空时按外观设置
        /// </summary>
        [DefaultValue(null)]
        public bool? AllowWrap
        {
            get { return _allowWrap; }
            set
            {
                if (_allowWrap != value)
                {
                    _allowWrap = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// 获取或设置文本是否含 HTML 标签（b、i、u、br）
        /// </summary>
        [DefaultValue(false)]
        public bool AllowHtmlText
        {
            get { return _allowHtmlText; }
            set
            {
                if (_allowHtmlText != value)
                {
                    _allowHtmlText = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// 获取或设置鼠标经过时是否热点显示
        /// </summary>
        [DefaultValue(true)]
        public bool AllowHotTrack
        {
            get { return _allowHotTrack; }
            set { _allowHotTrack = value; }
        }

        /// <summary>
        /// 获取子项在子区域中的位置
        /// </summary>
        [Browsable(false)]
        public Rectangle Bounds { get; internal set; }

        /// <summary>
        /// 获取所属项
        /// </summary>
        [Browsable(false)]
        public MetroViewItem Item { get; internal set; }

        /// <summary>
        /// 子项改变时发生
        /// </summary>
        public event EventHandler Changed;

        protected virtual void OnChanged()
        {
            if (Changed != null) { Changed(this, EventArgs.Empty); }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
