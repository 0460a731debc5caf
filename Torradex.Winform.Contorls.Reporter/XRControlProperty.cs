using System;
using DevExpress.XtraPrinting;
using System.Windows;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Rectangle = System.Drawing.Rectangle;
using DevExpress.Utils;
using DevExpress.XtraReports.UI;
using System.Drawing;
using System.ComponentModel;

/// <summary>
/// Torradex.Winform.Contorls.Reporter
/// </summary>
namespace Torradex.Winform.Contorls.Reporter
{
    /// <summary>
    /// 报表设计器属性类
    /// </summary>
    class XRControlProperty
    {
        /// <summary>
        /// 是否单独节点
        /// </summary>
        [EnumMapping(DisplayName = "单独节点", Description = "")]
        public bool IsSingleChild { get; set; }

        /// <summary>
        /// 格式化规则
        /// </summary>
        [EnumMapping(DisplayName = "格式化规则", Description = "")]
        public FormattingRuleCollection FormattingRules { get; set; }

        /// <summary>
        /// 对齐线外边距
        /// </summary>
        [EnumMapping(DisplayName = "对齐线外边距", Description = "")]
        public PaddingInfo SnapLineMargin { get; set; }

        /// <summary>
        /// 对齐线边距
        /// </summary>
        [EnumMapping(DisplayName = "对齐线边距", Description = "")]
        public PaddingInfo SnapLinePadding { get; set; }

        /// <summary>
        /// 垂直锚点
        /// </summary>
        [EnumMapping(DisplayName = "垂直锚点", Description = "")]
        public VerticalAnchorStyles AnchorVertical { get; set; }

        /// <summary>
        /// 锁定已完成设置
        /// </summary>
        [EnumMapping(DisplayName = "锁定已完成设置", Description = "")]
        public bool LockedInUserDesigner { get; set; }

        /// <summary>
        /// 保存同步
        /// </summary>
        [EnumMapping(DisplayName = "保存同步", Description = "")]
        public bool KeepTogether { get; set; }

        /// <summary>
        /// 有子类
        /// </summary>
        [EnumMapping(DisplayName = "有子类", Description = "")]
        public bool HasChildren { get; set; }

        /// <summary>
        /// 父类
        /// </summary>
        [EnumMapping(DisplayName = "父类", Description = "")]
        public XRControl Parent { get; set; }

        /// <summary>
        /// 索引
        /// </summary>
        [EnumMapping(DisplayName = "索引", Description = "")]
        public int Index { get; set; }

        /// <summary>
        /// 能有子类
        /// </summary>
        [EnumMapping(DisplayName = "能有子类", Description = "")]
        public bool CanHaveChildren { get; set; }

        /// <summary>
        /// 控制
        /// </summary>
        [EnumMapping(DisplayName = "控制", Description = "")]
        public XRControlCollection Controls { get; set; }

        /// <summary>
        /// 文本
        /// </summary>
        [EnumMapping(DisplayName = "文本", Description = "")]
        public string Text { get; set; }

        /// <summary>
        /// xlsx格式字符串
        /// </summary>
        [EnumMapping(DisplayName = "xlsx格式字符串", Description = "")]
        public string XlsxFormatString { get; set; }

        /// <summary>
        /// 停靠
        /// </summary>
        [EnumMapping(DisplayName = "停靠", Description = "")]
        public XRDockStyle Dock { get; set; }

        /// <summary>
        /// 文本对齐
        /// </summary>
        [EnumMapping(DisplayName = "文本对齐", Description = "")]
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// 自动换行
        /// </summary>
        [EnumMapping(DisplayName = "自动换行", Description = "")]
        public bool WordWrap { get; set; }

        /// <summary>
        /// 跳转地址
        /// </summary>
        [EnumMapping(DisplayName = "跳转地址", Description = "")]
        public string NavigateUrl { get; set; }

        /// <summary>
        /// 目标
        /// </summary>
        [EnumMapping(DisplayName = "目标", Description = "")]
        public string Target { get; set; }

        /// <summary>
        /// 书签
        /// </summary>
        [EnumMapping(DisplayName = "书签", Description = "")]
        public string Bookmark { get; set; }

        /// <summary>
        /// 父级书签
        /// </summary>
        [EnumMapping(DisplayName = "父级书签", Description = "")]
        public XRControl BookmarkParent { get; set; }

        /// <summary>
        /// 数据绑定
        /// </summary>
        [EnumMapping(DisplayName = "数据绑定", Description = "")]
        public XRBindingCollection DataBindings { get; set; }

        /// <summary>
        /// 边界
        /// </summary>
        [EnumMapping(DisplayName = "边界", Description = "")]
        public RectangleF BoundsF { get; set; }

        /// <summary>
        /// 边界
        /// </summary>
        [EnumMapping(DisplayName = "边界", Description = "")]
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// 宽
        /// </summary>
        [EnumMapping(DisplayName = "宽", Description = "")]
        public float WidthF { get; set; }

        /// <summary>
        /// 宽
        /// </summary>
        [EnumMapping(DisplayName = "宽", Description = "")]
        public int Width { get; set; }

        /// <summary>
        /// 高
        /// </summary>
        [EnumMapping(DisplayName = "高", Description = "")]
        public float HeightF { get; set; }

        /// <summary>
        /// 高
        /// </summary>
        [EnumMapping(DisplayName = "高", Description = "")]
        public int Height { get; set; }

        /// <summary>
        /// 大小
        /// </summary>
        [EnumMapping(DisplayName = "大小", Description = "")]
        public SizeF SizeF { get; set; }

        /// <summary>
        /// 大小
        /// </summary>
        [EnumMapping(DisplayName = "大小", Description = "")]
        public Size Size { get; set; }

        /// <summary>
        /// 位置浮动
        /// </summary>
        [EnumMapping(DisplayName = "位置浮动", Description = "")]
        public PointF LocationF { get; set; }

        /// <summary>
        /// 位置浮动
        /// </summary>
        [EnumMapping(DisplayName = "位置浮动", Description = "")]
        public PointFloat LocationFloat { get; set; }

        /// <summary>
        /// 位置
        /// </summary>
        [EnumMapping(DisplayName = "位置", Description = "")]
        public System.Drawing.Point Location { get; set; }

        /// <summary>
        /// 左边
        /// </summary>
        [EnumMapping(DisplayName = "左边", Description = "")]
        public float LeftF { get; set; }

        /// <summary>
        /// 左边
        /// </summary>
        [EnumMapping(DisplayName = "左边", Description = "")]
        public int Left { get; set; }

        /// <summary>
        /// 上边
        /// </summary>
        [EnumMapping(DisplayName = "上边", Description = "")]
        public float TopF { get; set; }

        /// <summary>
        /// 上边
        /// </summary>
        [EnumMapping(DisplayName = "上边", Description = "")]
        public int Top { get; set; }

        /// <summary>
        /// 右边
        /// </summary>
        [EnumMapping(DisplayName = "右边", Description = "")]
        public float RightF { get; set; }

        /// <summary>
        /// 右边
        /// </summary>
        [EnumMapping(DisplayName = "右边", Description = "")]
        public int Right { get; set; }

        /// <summary>
        /// 下边
        /// </summary>
        [EnumMapping(DisplayName = "下边", Description = "")]
        public float BottomF { get; set; }

        /// <summary>
        /// 下边
        /// </summary>
        [EnumMapping(DisplayName = "下边", Description = "")]
        public int Bottom { get; set; }

        /// <summary>
        /// 释放
        /// </summary>
        [EnumMapping(DisplayName = "释放", Description = "")]
        public bool IsDisposed { get; set; }

        /// <summary>
        /// 高度自增
        /// </summary>
        [EnumMapping(DisplayName = "高度自增", Description = "")]
        public bool CanGrow { get; set; }

        /// <summary>
        /// 高度自减
        /// </summary>
        [EnumMapping(DisplayName = "高度自减", Description = "")]
        public bool CanShrink { get; set; }

        /// <summary>
        /// 英寸点数
        /// </summary>
        [EnumMapping(DisplayName = "英寸点数", Description = "")]
        public float Dpi { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [EnumMapping(DisplayName = "名称", Description = "")]
        public string Name { get; set; }

        /// <summary>
        /// 样式
        /// </summary>
        [EnumMapping(DisplayName = "样式", Description = "")]
        public XRControl.XRControlStyles Styles { get; set; }

        /// <summary>
        /// 单数行样式名称
        /// </summary>
        [EnumMapping(DisplayName = "单数行样式名称", Description = "")]
        public string EvenStyleName { get; set; }

        /// <summary>
        /// 双数行样式名称
        /// </summary>
        [EnumMapping(DisplayName = "双数行样式名称", Description = "")]
        public string OddStyleName { get; set; }

        /// <summary>
        /// 样式名称
        /// </summary>
        [EnumMapping(DisplayName = "样式名称", Description = "")]
        public string StyleName { get; set; }

        /// <summary>
        /// 样式优先级
        /// </summary>
        [EnumMapping(DisplayName = "样式优先级", Description = "")]
        public StylePriority StylePriority { get; set; }

        /// <summary>
        /// 父风格采用
        /// </summary>
        [EnumMapping(DisplayName = "父风格采用", Description = "")]
        public StyleUsing ParentStyleUsing { get; set; }

        /// <summary>
        /// 字体
        /// </summary>
        [EnumMapping(DisplayName = "字体", Description = "")]
        public Font Font { get; set; }

        /// <summary>
        /// 前景色
        /// </summary>
        [EnumMapping(DisplayName = "前景色", Description = "")]
        public System.Drawing.Color ForeColor { get; set; }

        /// <summary>
        /// 背景色
        /// </summary>
        [EnumMapping(DisplayName = "背景色", Description = "")]
        public System.Drawing.Color BackColor { get; set; }

        /// <summary>
        /// 边距
        /// </summary>
        [EnumMapping(DisplayName = "边距", Description = "")]
        public PaddingInfo Padding { get; set; }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [EnumMapping(DisplayName = "边框颜色", Description = "")]
        public System.Drawing.Color BorderColor { get; set; }

        /// <summary>
        /// 边框
        /// </summary>
        [EnumMapping(DisplayName = "边框", Description = "")]
        public BorderSide Borders { get; set; }

        /// <summary>
        /// 边框宽度
        /// </summary>
        [EnumMapping(DisplayName = "边框宽度", Description = "")]
        public int BorderWidth { get; set; }

        /// <summary>
        /// 边框虚线样式
        /// </summary>
        [EnumMapping(DisplayName = "边框虚线样式", Description = "")]
        public BorderDashStyle BorderDashStyle { get; set; }

        /// <summary>
        /// 标签
        /// </summary>
        [EnumMapping(DisplayName = "标签", Description = "")]
        public object Tag { get; set; }

        /// <summary>
        /// 可见
        /// </summary>
        [EnumMapping(DisplayName = "可见", Description = "")]
        public bool Visible { get; set; }

        /// <summary>
        /// 脚本
        /// </summary>
        [EnumMapping(DisplayName = "脚本", Description = "")]
        public XRControlScripts Scripts { get; set; }
        
        /// <summary>
        /// 根报表
        /// </summary>
        [EnumMapping(DisplayName = "根报表", Description = "")]
        public XtraReport RootReport { get; set; }

        /// <summary>
        /// 报表
        /// </summary>
        [EnumMapping(DisplayName = "报表", Description = "")]
        public XtraReportBase Report { get; set; }

        /// <summary>
        /// 空值处理
        /// </summary>
        [EnumMapping(DisplayName = "空值处理", Description = "")]
        public DevExpress.XtraReports.UI.ValueSuppressType ProcessNullValues { get; set; }

        /// <summary>
        /// 重复处理
        /// </summary>
        [EnumMapping(DisplayName = "重复处理", Description = "")]
        public ValueSuppressType ProcessDuplicates { get; set; }

        /// <summary>
        /// 群
        /// </summary>
        [EnumMapping(DisplayName = "", Description = "")]
        public Band Band { get; set; }

        /// <summary>
        /// 网站
        /// </summary>
        [EnumMapping(DisplayName = "网站", Description = "")]
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// 容器
        /// </summary>
        [EnumMapping(DisplayName = "容器", Description = "")]
        public IContainer Container { get; set; }



    }
}
