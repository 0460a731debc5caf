/*
 * Holds one navigation entry: its image, caption, code value and free-form Tag, plus the group it
 * belongs to.
 */
using System;
using System.ComponentModel;

namespace Torradex.Winform.Contorls.Navigation
{
	[Serializable]
	public class NavigatorItem
	{
		private System.Drawing.Image _image = null;
		private string _caption = string.Empty;
		private object _tag = null;
		private string _codeValue = string.Empty;
		private NavigatorGroup _group = null;

		/// <summary>
		/// 获取或设置图片
		/// </summary>
		[Description("获取或设置图片")]
		public System.Drawing.Image Image
		{
			get { return _image; }
			set { _image = value; }
		}

		/// <summary>
		/// 获取或设置组标签名
		/// </summary>
		[Description("获取或设置组标签名")]
		public string Caption
		{
			get { return _caption; }
			set { _caption = value; }
		}

		/// <summary>
		/// 获取或设置编码值
		/// </summary>
		[Description("获取或设置编码值")]
		public string CodeValue
		{
			get { return _codeValue; }
			set { _codeValue = value; }
		}

		/// <summary>
		/// 获取或设置与对象关联的用户定义数据
		/// </summary>
		[Description("获取或设置与对象关联的用户定义数据")]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>
		/// 获取所在组
		/// </summary>
		[Description("获取所在组")]
		public NavigatorGroup Group
		{
			get { return _group; }
			// Group has an internal setter, so only code in this assembly can change an item's
			// membership.
			internal set { _group = value; }
		}
	}
}
