/*
 * Describes DevExpress report types as plain data, with no methods or logic anywhere. Each nested
 * class carries an EnumMapping attribute: its MappingType names one report type (the report
 * itself, a control, a band or a calculated field) and its DisplayName gives a Chinese label. Each
 * auto-property inside carries its own EnumMapping label and sometimes a Description. All these
 * classes carry is that attribute metadata plus the names and types of their properties. Every
 * nested class except CustomCalculatedField derives from XRControlProperty, and DetailBand is the
 * MappingType of two of them.
 */
using System;
using DevExpress.XtraPrinting.Shape;
using DevExpress.XtraReports.UI;
using System.Drawing.Printing;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraPrinting;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPrinting.BarCode;
using System.Drawing.Drawing2D;
using DevExpress.XtraCharts;
using DevExpress.XtraPivotGrid;

namespace Torradex.Winform.Contorls.Reporter
{
    /// <summary>
    /// This class is only a container, with no members of its own. Having no access modifier, it is
    /// internal. So the public nested classes below can't be reached from outside this assembly,
    /// even though each is declared public. Inside the assembly they are named through it, as
    /// PropertyMapping.XtraReportProperty and so on.
    /// </summary>
    class PropertyMapping
    {
        /// <summary>
        /// Maps XtraReport's report-level settings: page geometry (PageWidth, PageHeight, Margins,
        /// PaperKind, Landscape), printing, scripting, styles and designer snapping.
        /// ShowUserFriendlyNamesInUserDesigner is the only static member in this class. It belongs
        /// to the type, so one value is shared by every instance rather than held per object.
        /// ScriptLanguage and ScriptSecurityPermissionCollection carry the DevExpress.XtraReports
        /// prefix because only DevExpress.XtraReports.UI is imported. The rest are instance
        /// auto-properties, so value types start at their defaults: a new instance reads PageWidth
        /// 0, PageHeight 0, Landscape false and SnapGridSize 0.
        /// </summary>
        [EnumMapping(DisplayName = "报表", MappingType = typeof(XtraReport))]
        public class XtraReportProperty : XRControlProperty
        {

            /// <summary>
            /// 指定报表中的那些数据字段在运行时作为表达式动态的计算
            /// </summary>
            [EnumMapping(DisplayName = "数据字段")]
            public CalculatedFieldCollection CalculatedFields { get; set; }

            /// <summary>
            /// 获取默认路径以及文件的名称，XRDataSchema在设计时使用并包含数据源结构
            /// </summary>
            [EnumMapping(DisplayName = "数据源图")]
            public string DataSourceSchema { get; set; }

            /// <summary>
            /// 获取或设置报表的默认打印一致性
            /// </summary>
            [EnumMapping(DisplayName = "默认打印设置")]
            public PrinterSettingsUsing DefaultPrinterSettingsUsing { get; set; }

            /// <summary>
            /// 获取设计者的设计选项
            /// </summary>
            [EnumMapping(DisplayName = "设计器选项")]
            public DesignerOptions DesignerOptions { get; set; }

            /// <summary>
            /// 获取或设置这个报表的名称
            /// </summary>
            [EnumMapping(DisplayName = "名称")]
            public string DisplayName { get; set; }

            /// <summary>
            /// 获取或设置一个值来判断这个报表打印在空白纸
            /// </summary>
            [EnumMapping(DisplayName = "绘制网格")]
            public bool DrawGrid { get; set; }

            /// <summary>
            /// 获取或设置输出选项
            /// </summary>
            [EnumMapping(DisplayName = "输出选项")]
            public ExportOptions ExportOptions { get; set; }

            /// <summary>
            /// 获取或设置格式规则表
            /// </summary>
            [EnumMapping(DisplayName = "数据源", Description = "支持报表连接到一个标准数据库")]
            public FormattingRuleSheet FormattingRuleSheet { get; set; }

            /// <summary>
            /// 获取或设置报表是否按旋转打印
            /// </summary>
            [EnumMapping(DisplayName = "横向打印")]
            public bool Landscape { get; set; }

            /// <summary>
            /// 获取或设置报表的页边距
            /// </summary>
            [EnumMapping(DisplayName = "外边距")]
            public Margins Margins { get; set; }

            /// <summary>
            /// 获取或设置报表的页面颜色
            /// </summary>
            [EnumMapping(DisplayName = "页面颜色")]
            public Color PageColor { get; set; }

            /// <summary>
            /// 获取或设置报表页面高度
            /// </summary>
            [EnumMapping(DisplayName = "页面高度")]
            public int PageHeight { get; set; }

            /// <summary>
            /// 获取或设置报表页面宽度
            /// </summary>
            [EnumMapping(DisplayName = "页面宽度")]
            public int PageWidth { get; set; }

            /// <summary>
            /// 获取或设置报表的纸张类型
            /// </summary>
            [EnumMapping(DisplayName = "纸张类型", Description = "获取或设置报表的纸张类型")]
            public PaperKind PaperKind { get; set; }

            /// <summary>
            /// 获取或设置报表纸张的名称
            /// </summary>
            [EnumMapping(DisplayName = "纸张名称")]
            public string PaperName { get; set; }

            /// <summary>
            /// 获取支持报表连接的参数
            /// </summary>
            [EnumMapping(DisplayName = "支持报表连接的参数")]
            public ParameterCollection Parameters { get; set; }

            /// <summary>
            /// 获取或设置仅作为报表的身份的打印机名称
            /// </summary>
            [EnumMapping(DisplayName = "打印机名称")]
            public string PrinterName { get; set; }

            /// <summary>
            /// 获取或设置报表的单位
            /// </summary>
            [EnumMapping(DisplayName = "报表单位")]
            public ReportUnit ReportUnit { get; set; }

            /// <summary>
            /// 获取或设置特定值，要求进入参数
            /// </summary>
            [EnumMapping(DisplayName = "请求参数")]
            public bool RequestParameters { get; set; }

            /// <summary>
            /// 获取或设置脚本编程语言
            /// </summary>
            [EnumMapping(DisplayName = "脚本语言")]
            public DevExpress.XtraReports.ScriptLanguage ScriptLanguage { get; set; }

            /// <summary>
            /// 获取或设置报表文档与引用脚本
            /// </summary>
            [EnumMapping(DisplayName = "脚本引用")]
            public string[] ScriptReferences { get; set; }

            /// <summary>
            /// 获取或设置脚本安全限制列表
            /// </summary>
            [EnumMapping(DisplayName = "脚本安全限制")]
            public DevExpress.XtraReports.ScriptSecurityPermissionCollection ScriptSecurityPermissions { get; set; }

            /// <summary>
            /// 获取或设置一个值，该值表示是否是边距线打印预览中显示的报表	
            /// </summary>
            [EnumMapping(DisplayName = "显示预览边线")]
            public bool ShowPreviewMarginLines { get; set; }

            /// <summary>
            /// 获取或设置一个值，这个值表示如果报表使用的打印设置，页边距之外的部分大于用户的限制将显示一个消息框警告
            /// </summary>
            [EnumMapping(DisplayName = "显示打印边距警告")]
            public bool ShowPrintMarginsWarning { get; set; }

            /// <summary>
            /// 获取或设置一个值，这个值表示是否显示的状态消息打印过程中或者保存为文件的报表
            /// </summary>
            [EnumMapping(DisplayName = "显示打印状态对话框")]
            public bool ShowPrintStatusDialog { get; set; }

            /// <summary>
            /// 获取或设置一个值，该值指示如何数据字段和参数显示在字段列表和参数编辑器UI报表设计器
            /// </summary>
            [EnumMapping(DisplayName = "显示用户友好名称")]
            public static bool ShowUserFriendlyNamesInUserDesigner { get; set; }

            /// <summary>
            /// 获取或设置控件布局单元网格的大小（单位：像素）
            /// </summary>
            [EnumMapping(DisplayName = "单元网格大小")]
            public float SnapGridSize { get; set; }

            /// <summary>
            /// 获取或设置一种模式，它用于设置控件的操作时被捕捉到一个具体的位置
            /// </summary>
            [EnumMapping(DisplayName = "捕捉模式")]
            public SnappingMode SnappingMode { get; set; }

            /// <summary>
            /// 获取或设置一个值，这个值表示报表控件如何将一个捕捉或通过捕捉布局更改调整到最接近网格
            /// </summary>
            [EnumMapping(DisplayName = "对齐网格")]
            public bool SnapToGrid { get; set; }

            /// <summary>
            /// 获取或设置样式表
            /// </summary>
            [EnumMapping(DisplayName = "样式表")]
            public XRControlStyleSheet StyleSheet { get; set; }

            /// <summary>
            /// 获取或设置样式表文件名来定义更多的报告活动使用的样式
            /// </summary>
            [EnumMapping(DisplayName = "样式表路径")]
            public string StyleSheetPath { get; set; }

            /// <summary>
            /// 获取或设置一个值，该值指定了内容在垂直方向如何分离
            /// </summary>
            [EnumMapping(DisplayName = "垂直内容分隔")]
            public VerticalContentSplitting VerticalContentSplitting { get; set; }

            /// <summary>
            /// 获取或设置报名的水平线
            /// </summary>
            [EnumMapping(DisplayName = "水平线")]
            public XRWatermark Watermark { get; set; }
            
        }

        /// <summary>
        /// Maps XRLabel. Angle is a float here, while XRShapeProperty declares its Angle as an int,
        /// so the same label "角度" carries different types on different controls. Lines holds the
        /// text split into a string array, and Multiline is a separate bool. As independent
        /// auto-properties, setting one does not change the other. Summary holds an XRSummary
        /// reference, which stays null until assigned.
        /// </summary>
        [EnumMapping(DisplayName = "标签", MappingType = typeof(XRLabel))]
        public class XRLabelProperty : XRControlProperty
        {
            /// <summary>
            /// 获取或设置标签中的文本的角度，在度
            /// </summary>
            [EnumMapping(DisplayName = "角度")]
            public float Angle { get; set; }

            /// <summary>
            /// 设置或获取一个值，这个值指示控件如何增加或减少它的宽度来容纳控件的内容
            /// </summary>
            [EnumMapping(DisplayName = "自适应宽度")]
            public bool AutoWidth { get; set; }

            /// <summary>
            /// 获取或设置拆分成一个字符串数组的整行文本
            /// </summary>
            [EnumMapping(DisplayName = "线条")]
            public string[] Lines { get; set; }

            /// <summary>
            /// 获取或设置一个值，这个值表示是否显示文本为多行
            /// </summary>
            [EnumMapping(DisplayName = "多行")]
            public bool Multiline { get; set; }

            /// <summary>
            /// 获取或设置综合估算设置。
            /// </summary>
            [EnumMapping(DisplayName = "摘要")]
            public XRSummary Summary { get; set; }
        }

        /// <summary>
        /// Maps XRCheckBox through two views of one check state. Checked is a bool with two values,
        /// while CheckState is the System.Windows.Forms enum with three (Unchecked, Checked,
        /// Indeterminate). Only CheckState can express the indeterminate case. The two are stored
        /// separately in this class, so a new instance reads Checked false and CheckState
        /// Unchecked, that enum's zero value.
        /// </summary>
        [EnumMapping(DisplayName = "选项框", MappingType = typeof(XRCheckBox))]
        public class XRCheckBoxProperty : XRControlProperty
        {
            /// <summary>
            /// 获取或设置一个值，这个值表示选择状态选项控件
            /// </summary>
            [EnumMapping(DisplayName = "选中", Description = "")]
            public bool Checked { get; set; }

            /// <summary>
            /// 获取或设置一个值表示选项控件
            /// </summary>
            [EnumMapping(DisplayName = "选中状态", Description = "")]
            public CheckState CheckState { get; set; }
        }

        /// <summary>
        /// Maps XRRichText, whose content appears here in four forms: Html and Rtf as markup
        /// strings, Text as plain text and Lines as a string array. TextAlignment is the
        /// DevExpress.XtraPrinting enum that places the content inside the control. The four
        /// content properties are separate string fields in this class. Each starts null, and
        /// setting one leaves the others unchanged.
        /// </summary>
        [EnumMapping(DisplayName = "富文本", MappingType = typeof(XRRichText))]
        public class XRRichTextProperty : XRControlProperty
        {
            /// <summary>
            /// 获取或设置的记录框显示HTML
            /// </summary>
            [EnumMapping(DisplayName = "HTML")]
            public string Html { get; set; }

            /// <summary>
            /// 获取或设置一个字符串数组的RTF格式来显示控制
            /// </summary>
            [EnumMapping(DisplayName = "行")]
            public string[] Lines { get; set; }

            /// <summary>
            /// 获取或设置RTF格式的字符串来显示控制
            /// </summary>
            [EnumMapping(DisplayName = "RTF")]
            public string Rtf { get; set; }

            /// <summary>
            /// 获取或设置纯文本显示控制
            /// </summary>
            [EnumMapping(DisplayName = "文本")]
            public string Text { get; set; }

            /// <summary>
            /// 获取或设置对齐
            /// </summary>
            [EnumMapping(DisplayName = "文本对齐")]
            public TextAlignment TextAlignment { get; set; }
        }

        /// <summary>
        /// Maps XRPictureBox. The picture can be given as an in-memory System.Drawing.Image or as
        /// an ImageUrl string; both are references that start null. Sizing uses the ImageSizeMode
        /// enum to state how the picture is fitted into the control's bounds.
        /// </summary>
        [EnumMapping(DisplayName = "图片框", MappingType = typeof(XRPictureBox))]
        public class XRPictureBoxProperty : XRControlProperty
        {
            /// <summary>
            /// 获取或设置图像显示控制
            /// </summary>
            [EnumMapping(DisplayName = "图片", Description = "")]
            public Image Image { get; set; }

            /// <summary>
            /// 获取或设置图像的URL显示在控制
            /// </summary>
            [EnumMapping(DisplayName = "图片地址", Description = "")]
            public string ImageUrl { get; set; }

            /// <summary>
            /// 获取或设置插图模式显示图
            /// </summary>
            [EnumMapping(DisplayName = "大小", Description = "")]
            public ImageSizeMode Sizing { get; set; }
        }

        /// <summary>
        /// Maps XRTable through a single member, Rows, an XRTableRowCollection. No cell-level
        /// settings are listed, so cells are reached only through the rows in that collection.
        /// </summary>
        [EnumMapping(DisplayName = "", MappingType = typeof(XRTable))]
        public class XRTableProperty : XRControlProperty
        {
            /// <summary>
            /// 获取含有报表行的XRTableRowCollection
            /// </summary>
            [EnumMapping(DisplayName = "行", Description = "")]
            public XRTableRowCollection Rows { get; set; }
        }

        /// <summary>
        /// Maps XRLine. LineWidth is an int, in pixels per its summary, and LineDirection picks the
        /// orientation. LineStyle is written as System.Drawing.Drawing2D.DashStyle in full because
        /// DevExpress.XtraCharts is also imported and declares its own DashStyle, so the short name
        /// would be ambiguous. The cross-band line entry below uses the same full name for its
        /// LineStyle.
        /// </summary>
        [EnumMapping(DisplayName = "线", MappingType = typeof(XRLine))]
        public class XRLineProperty : XRControlProperty
        {
            /// <summary>
            /// 获取或设置线的宽度，以像素为单位
            /// </summary>
            [EnumMapping(DisplayName = "行宽", Description = "")]
            public int LineWidth { get; set; }

            /// <summary>
            /// 获取或设置的方向
            /// </summary>
            [EnumMapping(DisplayName = "线方向", Description = "")]
            public LineDirection LineDirection { get; set; }

            /// <summary>
            /// 获取或设置一个值，表示线条的样式
            /// </summary>
            [EnumMapping(DisplayName = "线样式", Description = "")]
            public System.Drawing.Drawing2D.DashStyle LineStyle { get; set; }
        }

        /// <summary>
        /// Maps XRShape. Shape holds a ShapeBase from DevExpress.XtraPrinting.Shape, the object
        /// that decides which figure is drawn. LineWidth and Angle are ints and Stretch is a bool.
        /// FillColor is a System.Drawing.Color struct, so an unset instance holds Color.Empty
        /// rather than null.
        /// </summary>
        [EnumMapping(DisplayName = "形状", MappingType = typeof(XRShape))]
        public class XRShapeProperty : XRControlProperty
        {
            /// <summary>
            /// 设置或获取控件的形状类型
            /// </summary>
            [EnumMapping(DisplayName = "形状", Description = "")]
            public ShapeBase Shape { get; set; }

            /// <summary>
            /// 获取或设置形状线像素的宽度
            /// </summary>
            [EnumMapping(DisplayName = "行宽", Description = "")]
            public int LineWidth { get; set; }

            /// <summary>
            /// 获取或设置的角度旋转的形状
            /// </summary>
            [EnumMapping(DisplayName = "角度", Description = "")]
            public int Angle { get; set; }

            /// <summary>
            /// 获取或设置一个值，指示控制改变形状应拉伸填补
            /// </summary>
            [EnumMapping(DisplayName = "伸展", Description = "")]
            public bool Stretch { get; set; }

            /// <summary>
            /// 获取或设置填充颜色的形状
            /// </summary>
            [EnumMapping(DisplayName = "填充色", Description = "")]
            public Color FillColor { get; set; }
        }

        /// <summary>
        /// Maps XRBarCode. Symbology holds a BarCodeGeneratorBase, the generator object that fixes
        /// which barcode standard is drawn, and BinaryData is a byte array for encoded data. Module
        /// is the float width of one bar unit, and AutoModule is a bool that, per its summary, lets
        /// that width follow the control width. DefaultPadding and PaddingInfo both have the type
        /// PaddingInfo, so this entry lists two padding values. ShowText and BarCodeOrientation
        /// cover the readable text and the direction.
        /// </summary>
        [EnumMapping(DisplayName = "条形码", MappingType = typeof(XRBarCode))]
        public class XRBarCodeProperty : XRControlProperty
        {
            /// <summary>
            /// 获取内部填充边缘的控制指定的各种报表格式
            /// </summary>
            [EnumMapping(DisplayName = "默认边距", Description = "")]
            public PaddingInfo DefaultPadding { get; set; }

            /// <summary>
            /// 获取或设置二进制显示编码数据的条码
            /// </summary>
            [EnumMapping(DisplayName = "二进制数据", Description = "")]
            public Byte[] BinaryData { get; set; }

            /// <summary>
            /// 获取或设置的符号学类型控制生成条码
            /// </summary>
            [EnumMapping(DisplayName = "符号", Description = "")]
            public BarCodeGeneratorBase Symbology { get; set; }

            /// <summary>
            /// 获取或设置的宽度比模块单个数据字段控制显示的条码像素
            /// </summary>
            [EnumMapping(DisplayName = "模块", Description = "")]
            public float Module { get; set; }

            /// <summary>
            /// 获取或一个值，表示模块的宽度是否根据控制的宽度动态调整
            /// </summary>
            [EnumMapping(DisplayName = "自动模块", Description = "")]
            public bool AutoModule { get; set; }

            /// <summary>
            /// 获取或设置内部填充边缘的控制指定的各种报表格式
            /// </summary>
            [EnumMapping(DisplayName = "边距信息", Description = "")]
            public PaddingInfo PaddingInfo { get; set; }

            /// <summary>
            /// 获取或设置对齐测试接受绘制条码控制
            /// </summary>
            [EnumMapping(DisplayName = "对齐", Description = "")]
            public TextAlignment Alignment { get; set; }

            /// <summary>
            /// 获取或设置一个条码字符串显示在控制的方向
            /// </summary>
            [EnumMapping(DisplayName = "条码方向", Description = "")]
            public BarCodeOrientation BarCodeOrientation { get; set; }

            /// <summary>
            /// 获取或设置一个值，这个值表示是否文本显示控制
            /// </summary>
            [EnumMapping(DisplayName = "显示文本", Description = "")]
            public bool ShowText { get; set; }
        }

        /// <summary>
        /// Maps XRZipCode with one setting, SegmentWidth, an int that per its summary is a pixel
        /// width. An unset instance reads 0.
        /// </summary>
        [EnumMapping(DisplayName = "", MappingType = typeof(XRZipCode))]
        public class XRZipCodeProperty : XRControlProperty
        {
            /// <summary>
            /// 获取或设置像素宽度中的个人邮政编码控制
            /// </summary>
            [EnumMapping(DisplayName = "段宽", Description = "")]
            public int SegmentWidth { get; set; }
        }

        /// <summary>
        /// Maps XRChart, the largest entry here. Series is a SeriesCollection while
        /// SeriesSerializable is an array of Series, so series data appears in two shapes.
        /// SeriesTemplate, SeriesNameTemplate, SeriesDataMember and SeriesSorting describe series
        /// built from data. DataSource and DataAdapter are typed object, so any value compiles and
        /// nothing here checks its kind. Palettes come in pairs: PaletteName with
        /// PaletteRepository, and IndicatorsPaletteName with IndicatorsPaletteRepository.
        /// SideBySideBarDistanceVariable is a double while SideBySideBarDistanceFixed is an int, so
        /// a fixed distance such as 4 is whole and a variable one such as 0.25 is fractional.
        /// </summary>
        [EnumMapping(DisplayName = "", MappingType = typeof(XRChart))]
        public class XRChartProperty : XRControlProperty
        {
            /// <summary>
            /// 获取图表的注释集合
            /// </summary>
            [EnumMapping(DisplayName = "注解", Description = "")]
            public AnnotationCollection Annotations { get; set; }

            /// <summary>
            /// 获取或设置注释反复surposed于控制
            /// </summary>
            [EnumMapping(DisplayName = "注释资源库", Description = "")]
            public AnnotationRepository AnnotationRepository { get; set; }

            /// <summary>
            /// 获取或设置值模板的新图表系列
            /// </summary>
            [EnumMapping(DisplayName = "列模板", Description = "")]
            public DevExpress.XtraCharts.SeriesBase SeriesTemplate { get; set; }

            /// <summary>
            /// 获取或设置值，指示名称分配给新创建的系列
            /// </summary>
            [EnumMapping(DisplayName = "列模板名称", Description = "")]
            public DevExpress.XtraCharts.SeriesNameTemplate SeriesNameTemplate { get; set; }

            /// <summary>
            /// 获取控件的系列的集合
            /// </summary>
            [EnumMapping(DisplayName = "列", Description = "")]
            public SeriesCollection Series { get; set; }

            /// <summary>
            /// 获取或设置系列的集合，一起创建图表的控制
            /// </summary>
            [EnumMapping(DisplayName = "列可序列化", Description = "")]
            public DevExpress.XtraCharts.Series[] SeriesSerializable { get; set; }

            /// <summary>
            /// 获取或设置这个系列集合
            /// </summary>
            [EnumMapping(DisplayName = "图", Description = "")]
            public DevExpress.XtraCharts.Diagram Diagram { get; set; }

            /// <summary>
            /// 获取或设置当前的图例对象控制
            /// </summary>
            [EnumMapping(DisplayName = "图列", Description = "")]
            public DevExpress.XtraCharts.Legend Legend { get; set; }

            /// <summary>
            /// 获取或设置一个值，该值确定如何绘制控制显示的表
            /// </summary>
            [EnumMapping(DisplayName = "填充样式", Description = "")]
            public RectangleFillStyle FillStyle { get; set; }

            /// <summary>
            /// 获取或控制数据设置源对象
            /// </summary>
            [EnumMapping(DisplayName = "数据适配器", Description = "")]
            public object DataAdapter { get; set; }

            /// <summary>
            /// 获取或设置的数据源对象控制
            /// </summary>
            [EnumMapping(DisplayName = "数据源", Description = "")]
            public object DataSource { get; set; }

            /// <summary>
            /// 获取或设置数据集或表显示在控制的数据
            /// </summary>
            [EnumMapping(DisplayName = "数据成员", Description = "")]
            public string DataMember { get; set; }

            /// <summary>
            /// 获取或设置文本注释在显示表的控制当没有数据绑定控制
            /// </summary>
            [EnumMapping(DisplayName = "空图表文本", Description = "")]
            public DevExpress.XtraCharts.EmptyChartText EmptyChartText { get; set; }

            /// <summary>
            /// 获取或设置文本注释一个控制尺寸小于MinSizeForDraw
            /// </summary>
            [EnumMapping(DisplayName = "小图表文本", Description = "")]
            public DevExpress.XtraCharts.SmallChartText SmallChartText { get; set; }

            /// <summary>
            /// 获取或设置用于控制数据显示字段名称
            /// </summary>
            [EnumMapping(DisplayName = "列数据成员", Description = "")]
            public string SeriesDataMember { get; set; }

            /// <summary>
            /// 获取或设置系列排序的类型
            /// </summary>
            [EnumMapping(DisplayName = "列排序", Description = "")]
            public DevExpress.XtraCharts.SortingMode SeriesSorting { get; set; }

            /// <summary>
            /// 获取或设置外观设计名称
            /// </summary>
            [EnumMapping(DisplayName = "外观名称", Description = "")]
            public string AppearanceName { get; set; }

            /// <summary>
            /// 获取或设置这个调色板名称
            /// </summary>
            [EnumMapping(DisplayName = "调色板名称", Description = "")]
            public string PaletteName { get; set; }

            /// <summary>
            /// 获取或设置当前调色板存储库
            /// </summary>
            [EnumMapping(DisplayName = "调色板资源库", Description = "")]
            public DevExpress.XtraCharts.PaletteRepository PaletteRepository { get; set; }

            /// <summary>
            /// 获取或设置指标调色板应该从颜色的数量开始
            /// </summary>
            [EnumMapping(DisplayName = "调色板基本颜色", Description = "")]
            public int PaletteBaseColorNumber { get; set; }

            /// <summary>
            /// 获取或设置指标调色板的名称
            /// </summary>
            [EnumMapping(DisplayName = "指标调色板名称", Description = "")]
            public string IndicatorsPaletteName { get; set; }

            /// <summary>
            /// 获取或设置指标调色板储存库
            /// </summary>
            [EnumMapping(DisplayName = "指标调色板资源库", Description = "")]
            public DevExpress.XtraCharts.PaletteRepository IndicatorsPaletteRepository { get; set; }

            /// <summary>
            /// 获取或设置列标题的图中展示控件
            /// </summary>
            [EnumMapping(DisplayName = "标题", Description = "")]
            public DevExpress.XtraCharts.ChartTitleCollection Titles { get; set; }

            /// <summary>
            /// 获取或设置一个图像用作控制背景
            /// </summary>
            [EnumMapping(DisplayName = "背景图片", Description = "")]
            public DevExpress.XtraCharts.BackgroundImage BackImage { get; set; }

            /// <summary>
            /// 获取或设置的列是酒吧类型，并排显示，防止重叠
            /// </summary>
            [EnumMapping(DisplayName = "并排距离变量", Description = "")]
            public double SideBySideBarDistanceVariable { get; set; }

            /// <summary>
            /// 获取或设置的列是酒吧类型，并排显示，防止重叠
            /// </summary>
            [EnumMapping(DisplayName = "固定并排距离", Description = "")]
            public int SideBySideBarDistanceFixed { get; set; }

            /// <summary>
            /// 获取或设置一个值，该值表示一个系列的酒吧类型并排的大小应该相等
            /// </summary>
            [EnumMapping(DisplayName = "平等宽度", Description = "")]
            public bool SideBySideEqualBarWidth { get; set; }

            /// <summary>
            /// 获取或设置图像的类型参与渲染ImagePath属性反映
            /// </summary>
            [EnumMapping(DisplayName = "图片类型", Description = "")]
            public ChartImageType ImageType { get; set; }

            /// <summary>
            /// 获取或设置是否该设计师在设计时启用对话框数据绑定
            /// </summary>
            [EnumMapping(DisplayName = "启动自动绑定设置", Description = "")]
            public bool AutoBindingSettingsEnabled { get; set; }

            /// <summary>
            /// 获取或设置是否该设计图表显示时启用布局对话
            /// </summary>
            [EnumMapping(DisplayName = "启动自动布局设置", Description = "")]
            public bool AutoLayoutSettingsEnabled { get; set; }

            /// <summary>
            /// 获取透视网格数据源从选择选项
            /// </summary>
            [EnumMapping(DisplayName = "透视网格数据源选项", Description = "")]
            public PivotGridDataSourceOptions PivotGridDataSourceOptions { get; set; }

        }

        /// <summary>
        /// Maps XRPivotGrid. Appearance, OptionsPrint, OptionsView and Fields need the
        /// DevExpress.XtraReports.UI.PivotGrid prefix because that namespace is not imported.
        /// DataSource and DataAdapter are object, as in the chart entry, with DataMember picking a
        /// member by name, and OLAPConnectionString is a separate string. The eleven style-name
        /// properties, from CellStyleName to TotalCellStyleName, are plain strings. They name
        /// styles rather than hold them, and each reads null until assigned.
        /// </summary>
        [EnumMapping(DisplayName = "", MappingType = typeof(XRPivotGrid))]
        public class XRPivotGridProperty : XRControlProperty
        {
            /// <summary>
            /// 支持控制外观颜色和设置字体
            /// </summary>
            [EnumMapping(DisplayName = "外观", Description = "")]
            public DevExpress.XtraReports.UI.PivotGrid.XRPivotGridAppearances Appearance { get; set; }

            /// <summary>
            /// 获取或设置当前的数据适配器
            /// </summary>
            [EnumMapping(DisplayName = "数据设配器", Description = "")]
            public object DataAdapter { get; set; }

            /// <summary>
            /// 获取或设置数据集或表
            /// </summary>
            [EnumMapping(DisplayName = "数据成员", Description = "")]
            public string DataMember { get; set; }

            /// <summary>
            /// 获取或设置当前的数据源
            /// </summary>
            [EnumMapping(DisplayName = "数据源", Description = "")]
            public object DataSource { get; set; }

            /// <summary>
            /// 获取或设置OLAP数据源的连接字符串
            /// </summary>
            [EnumMapping(DisplayName = "OLAP连接字符串", Description = "")]
            public string OLAPConnectionString { get; set; }

            /// <summary>
            /// 允许打印控制报表控制适应页面宽度或透视网格打印高度
            /// </summary>
            [EnumMapping(DisplayName = "打印", Description = "")]
            public DevExpress.XtraReports.UI.PivotGrid.XRPivotGridOptionsPrint OptionsPrint { get; set; }

            /// <summary>
            /// 允许你改变透视网格的外观
            /// </summary>
            [EnumMapping(DisplayName = "视图", Description = "")]
            public DevExpress.XtraReports.UI.PivotGrid.XRPivotGridOptionsView OptionsView { get; set; }

            /// <summary>
            /// 启用字段值设置
            /// </summary>
            [EnumMapping(DisplayName = "数据字段", Description = "")]
            public PivotGridOptionsDataField OptionsDataField { get; set; }

            /// <summary>
            /// 允许设置选项与控制
            /// </summary>
            [EnumMapping(DisplayName = "数据", Description = "")]
            public PivotGridOptionsData OptionsData { get; set; }

            /// <summary>
            /// 布局：这些选项改变透视网格的功能
            /// </summary>
            [EnumMapping(DisplayName = "布局", Description = "")]
            public OptionsLayoutPivotGrid OptionsLayout { get; set; }

            /// <summary>
            /// 获取控制最上层集数据字段和获得独立的字段集，可访问的集合和每个字段类型
            /// </summary>
            [EnumMapping(DisplayName = "字段", Description = "")]
            public DevExpress.XtraReports.UI.PivotGrid.XRPivotGridFieldCollection Fields { get; set; }

            /// <summary>
            /// 允许你提前过滤数据源，所以只有必要的记录加载到透视网格设计控制
            /// </summary>
            [EnumMapping(DisplayName = "预过滤器", Description = "")]
            public Prefilter Prefilter { get; set; }

            /// <summary>
            /// 为透视网格控制图表数据源优化数据检索
            /// </summary>
            [EnumMapping(DisplayName = "图表数据源", Description = "")]
            public PivotGridOptionsChartDataSource OptionsChartDataSource { get; set; }
            
            /// <summary>
            /// 获取或设置样式名称透视网络细胞数据
            /// </summary>
            [EnumMapping(DisplayName = "单元格样式名", Description = "")]
            public string CellStyleName { get; set; }

            /// <summary>
            /// 创建值之间的细胞一定是英寸
            /// </summary>
            [EnumMapping(DisplayName = "自定义共有的单元格名", Description = "")]
            public string CustomTotalCellStyleName { get; set; }

            /// <summary>
            /// 设置字段标题的样式名称
            /// </summary>
            [EnumMapping(DisplayName = "字段标题样式名", Description = "")]
            public string FieldHeaderStyleName { get; set; }

            /// <summary>
            /// 设置显示在字段的值的样式名称
            /// </summary>
            [EnumMapping(DisplayName = "字段值的样式名", Description = "")]
            public string FieldValueStyleName { get; set; }

            /// <summary>
            /// 设置显示在字段的值的样式名称总
            /// </summary>
            [EnumMapping(DisplayName = "字段值总计样式名", Description = "")]
            public string FieldValueGrandTotalStyleName { get; set; }

            /// <summary>
            /// 设置共同价值领域样式名称
            /// </summary>
            [EnumMapping(DisplayName = "字段共有值的样式名", Description = "")]
            public string FieldValueTotalStyleName { get; set; }

            /// <summary>
            /// 设置过滤器隔板的样式名称
            /// </summary>
            [EnumMapping(DisplayName = "过滤分离器的样式名", Description = "")]
            public string FilterSeparatorStyleName { get; set; }

            /// <summary>
            /// 获取或设置总（的）缝合细胞样式名
            /// </summary>
            [EnumMapping(DisplayName = "总计单元格样式名", Description = "")]
            public string GrandTotalCellStyleName { get; set; }

            /// <summary>
            /// 设置样式名称的组头部
            /// </summary>
            [EnumMapping(DisplayName = "头组线样式名", Description = "")]
            public string HeaderGroupLineStyleName { get; set; }

            /// <summary>
            /// 设置透视网格线样式名称
            /// </summary>
            [EnumMapping(DisplayName = "线样式名", Description = "")]
            public string LinesStyleName { get; set; }

            /// <summary>
            /// 获取或设置样式名透视网络共细胞数据
            /// </summary>
            [EnumMapping(DisplayName = "共同单元格样式名", Description = "")]
            public string TotalCellStyleName { get; set; }
        }

        /// <summary>
        /// Maps XRPageInfo. PageInfo is the enum choosing what the control prints, such as the page
        /// number or the number out of the total, and Format is the string pattern for that value.
        /// StartPageNumber is the int that numbering begins from; an unset instance reads 0.
        /// RunningBand holds a Band reference. DefaultPadding repeats the PaddingInfo member listed
        /// for the barcode.
        /// </summary>
        [EnumMapping(DisplayName = "", MappingType = typeof(XRPageInfo))]
        public class XRPageInfoProperty : XRControlProperty
        {
            /// <summary>
            /// 获取内部填充边缘的控制指定的各种报表格式
            /// </summary>
            [EnumMapping(DisplayName = "默认边距", Description = "")]
            public PaddingInfo DefaultPadding { get; set; }

            /// <summary>
            /// 获取或设置的起始页数控制
            /// </summary>
            [EnumMapping(DisplayName = "开始页码", Description = "")]
            public int StartPageNumber { get; set; }

            /// <summary>
            /// 获取或设置显示在控制页面信息、页码或页码和页面数
            /// </summary>
            [EnumMapping(DisplayName = "页面信息", Description = "")]
            public PageInfo PageInfo { get; set; }
			
			/// <summary>
            /// 获取或设置的字符串格式代表一个值显示在控制
            /// </summary>
            [EnumMapping(DisplayName = "格式", Description = "")]
            public string Format { get; set; }

            /// <summary>
            /// 获取或运行乐队控制的名称
            /// </summary>
            [EnumMapping(DisplayName = "运行区", Description = "")]
            public Band RunningBand { get; set; }
        }

        /// <summary>
        /// Maps XRCrossBandLine, a line that runs from StartBand down to EndBand. LineStyle names
        /// System.Drawing.Drawing2D.DashStyle, the type the line uses, in full for the same ambiguity
        /// reason as the plain line entry. Each end point is listed three ways, as PointF, PointFloat and Point, and all
        /// three describe the same coordinates.
        /// </summary>
        [EnumMapping(DisplayName = "", MappingType = typeof(XRCrossBandLine))]
        public class XRCrossBandLineProperty : XRControlProperty
        {
            /// <summary>
            /// 获取或设置跨带线的样式
            /// </summary>
            [EnumMapping(DisplayName = "线样式", Description = "")]
            public System.Drawing.Drawing2D.DashStyle LineStyle { get; set; }

            /// <summary>
            /// 获取或设置带控制显示的起始点
            /// </summary>
            [EnumMapping(DisplayName = "开始区", Description = "")]
            public Band StartBand { get; set; }

            /// <summary>
            /// 获取或设置带控制显示的结束点
            /// </summary>
            [EnumMapping(DisplayName = "结束区", Description = "")]
            public Band EndBand { get; set; }

            /// <summary>
            /// 获取或设置起点的控制使用浮动点定位
            /// </summary>
            [EnumMapping(DisplayName = "启动点", Description = "")]
            public PointF StartPointF { get; set; }

            /// <summary>
            /// 获取或设置的控制使用一个浮动起始点
            /// </summary>
            [EnumMapping(DisplayName = "启动点浮动", Description = "")]
            public DevExpress.Utils.PointFloat StartPointFloat { get; set; }

            /// <summary>
            /// 获取或设置当前的起始点垂直
            /// </summary>
            [EnumMapping(DisplayName = "启动点", Description = "")]
            public Point StartPoint { get; set; }

            /// <summary>
            /// 获取或设置终点的控制使用浮动点定位
            /// </summary>
            [EnumMapping(DisplayName = "结束点", Description = "")]
            public PointF EndPointF { get; set; }

            /// <summary>
            /// 获取或设置控制使用浮动端点
            /// </summary>
            [EnumMapping(DisplayName = "结束点浮动", Description = "")]
            public DevExpress.Utils.PointFloat EndPointFloat { get; set; }

            /// <summary>
            /// 获取或设置当前垂直端点
            /// </summary>
            [EnumMapping(DisplayName = "结束点", Description = "")]
            public Point EndPoint { get; set; }
        }

        /// <summary>
        /// Maps XRCrossBandBox with the same band and point members as the cross-band line above,
        /// minus LineStyle. StartBand and EndBand pick the bands the box spans, and each end comes
        /// as PointF, PointFloat and Point. As in the line entry, StartPointF and StartPoint share
        /// the label "启动点", and EndPointF and EndPoint share "结束点". The labels alone therefore
        /// don't tell these entries apart; only the property names and types do.
        /// </summary>
        [EnumMapping(DisplayName = "", MappingType = typeof(XRCrossBandBox))]
        public class XRCrossBandBoxProperty : XRControlProperty
        {
            /// <summary>
            /// 获取或设置控制对象显示树的乐队开始
            /// </summary>
            [EnumMapping(DisplayName = "开始区", Description = "")]
            public Band StartBand { get; set; }

            /// <summary>
            /// 获取或设置控制对象显示树的乐队最终
            /// </summary>
            [EnumMapping(DisplayName = "结束区", Description = "")]
            public Band EndBand { get; set; }

            /// <summary>
            /// 获取或设置的位置控制使用浮动坐标起始点
            /// </summary>
            [EnumMapping(DisplayName = "启动点", Description = "")]
            public PointF StartPointF { get; set; }

            /// <summary>
            /// 获取或设置控制使用一个浮动起始点
            /// </summary>
            [EnumMapping(DisplayName = "启动点浮动", Description = "")]
            public DevExpress.Utils.PointFloat StartPointFloat { get; set; }

            /// <summary>
            /// 获取或设置当前的起始点
            /// </summary>
            [EnumMapping(DisplayName = "启动点", Description = "")]
            public Point StartPoint { get; set; }

            /// <summary>
            /// 获取或设置终点的控制位置使用浮动坐标
            /// </summary>
            [EnumMapping(DisplayName = "结束点", Description = "")]
            public PointF EndPointF { get; set; }

            /// <summary>
            /// 获取或设置控制使用浮动端点
            /// </summary>
            [EnumMapping(DisplayName = "结束点浮动", Description = "")]
            public DevExpress.Utils.PointFloat EndPointFloat { get; set; }

            /// <summary>
            /// 获取或设置当前的端点
            /// </summary>
            [EnumMapping(DisplayName = "结束点", Description = "")]
            public Point EndPoint { get; set; }
        }

        /// <summary>
        /// Maps XRSubreport. The nested report can be given by ReportSourceUrl, a string, or by
        /// ReportSource, an XtraReport instance. These are separate fields in this class, and both
        /// start null.
        /// </summary>
        [EnumMapping(DisplayName = "", MappingType = typeof(XRSubreport))]
        public class XRSubreportProperty : XRControlProperty
        {
            /// <summary>
            /// 获取或设置子报表源网址
            /// </summary>
            [EnumMapping(DisplayName = "报表源网址", Description = "")]
            public string ReportSourceUrl { get; set; }

            /// <summary>
            /// 获取或设置子报表源
            /// </summary>
            [EnumMapping(DisplayName = "报表源", Description = "")]
            public XtraReport ReportSource { get; set; }
        }

        /// <summary>
        /// Maps XRPanel. CanGrow is a bool that, per its summary, lets the panel grow in height to
        /// fit its child controls. SnapLinePadding is a PaddingInfo used for the snap lines around
        /// the control.
        /// </summary>
        [EnumMapping(DisplayName = "面板", MappingType = typeof(XRPanel))]
        public class XRPanelProperty : XRControlProperty
        {
            /// <summary>
            /// 获取或设置一个值，该值指示是否允许控制的头部面板样式增长垂直以适应它的所有控制或设置这个属性的值仅在父范围控制是真的
            /// </summary>
            [EnumMapping(DisplayName = "高度自增")]
            public bool CanGrow { get; set; }

            /// <summary>
            /// 获取或设置权力的线衬垫周围控制
            /// </summary>
            [EnumMapping(DisplayName = "单元线填充")]
            public PaddingInfo SnapLinePadding { get; set; }

        }

        /// <summary>
        /// Maps DetailBand with three members: KeepTogetherWithDetailReports, MultiColumn and
        /// SortFields. DetailBandProperty further down has the same MappingType,
        /// typeof(DetailBand), and lists these three names plus four more. So two classes in this
        /// file describe one report type.
        /// </summary>
        [EnumMapping(DisplayName = "内容区", MappingType = typeof(DetailBand))]
        public class DetailBandPropertyEnum : XRControlProperty
        {
            /// <summary>
            /// 获取或设置是否与子内容区保持同步
            /// </summary>
            [EnumMapping(DisplayName = "内容同步", Description = "获取或设置是否与子内容区保持同步")]
            public bool KeepTogetherWithDetailReports { get; set; }

            /// <summary>
            /// MultiColumn holds the DevExpress settings object for laying band content out in
            /// several columns. Being a reference type, it is null until assigned.
            /// DetailBandProperty labels its MultiColumn "多行", where this one uses "多列".
            /// </summary>
            [EnumMapping(DisplayName = "多列", Description = "")]
            public MultiColumn MultiColumn { get; set; }

            /// <summary>
            /// 获取数据源中作为排序的数据字段
            /// </summary>
            [EnumMapping(DisplayName = "排序字段", Description = "获取数据源中作为排序的数据字段")]
            public GroupFieldCollection SortFields { get; set; }
        }

        /// <summary>
        /// Maps TopMarginBand with only PageBreak and Expanded. BottomMarginBandProperty below has
        /// exactly the same two members, labels and types.
        /// </summary>
        [EnumMapping(DisplayName = "", MappingType = typeof(TopMarginBand))]
        public class TopMarginBandProperty : XRControlProperty
        {
            /// <summary>
            /// PageBreak is the DevExpress enum that places a page break relative to the band. An
            /// unset instance holds the enum's zero value.
            /// </summary>
            [EnumMapping(DisplayName = "分页", Description = "")]
            public PageBreak PageBreak { get; set; }

            /// <summary>
            /// Expanded is a bool, so a new instance reads false until set.
            /// </summary>
            [EnumMapping(DisplayName = "扩大", Description = "")]
            public bool Expanded { get; set; }
        }

        /// <summary>
        /// Maps BottomMarginBand and mirrors TopMarginBandProperty member for member. Keeping the
        /// two alike means editing both together.
        /// </summary>
        [EnumMapping(DisplayName = "", MappingType = typeof(BottomMarginBand))]
        public class BottomMarginBandProperty : XRControlProperty
        {
            /// <summary>
            /// The same PageBreak enum as in the top margin entry, starting at its zero value.
            /// </summary>
            [EnumMapping(DisplayName = "分页", Description = "")]
            public PageBreak PageBreak { get; set; }

            /// <summary>
            /// The Expanded flag as in the top margin entry, false until assigned.
            /// </summary>
            [EnumMapping(DisplayName = "扩大", Description = "")]
            public bool Expanded { get; set; }
        }

        /// <summary>
        /// Second class mapped to DetailBand. Besides the three members of DetailBandPropertyEnum,
        /// it adds PrintOnEmptyDataSource, RepeatCountOnEmptyDataSource, Expanded and PageBreak.
        /// PrintOnEmptyDataSource and RepeatCountOnEmptyDataSource both concern a band whose data
        /// source has no rows. The first is a bool and the second an int count, 0 when unset.
        /// </summary>
        [EnumMapping(DisplayName = "", MappingType = typeof(DetailBand))]
        public class DetailBandProperty : XRControlProperty
        {
            /// <summary>
            /// 获取或设置一个值，该值指示是否与子报表详细带保持同步
            /// </summary>
            [EnumMapping(DisplayName = "详细报表保持同步", Description = "")]
            public bool KeepTogetherWithDetailReports { get; set; }

            /// <summary>
            /// 获取或设置一个值，这个值表示当前填充的内容应该打印在空数据源
            /// </summary>
            [EnumMapping(DisplayName = "打印空数据源设置", Description = "")]
            public bool PrintOnEmptyDataSource { get; set; }

            /// <summary>
            /// The same MultiColumn settings type as in DetailBandPropertyEnum, but labeled "多行"
            /// here. It is null until assigned.
            /// </summary>
            [EnumMapping(DisplayName = "多行", Description = "")]
            public MultiColumn MultiColumn { get; set; }

            /// <summary>
            /// 获取或设置时计算控制复制重复在一个空数据源的编号
            /// </summary>
            [EnumMapping(DisplayName = "空数据源的重复计算", Description = "")]
            public int RepeatCountOnEmptyDataSource { get; set; }

            /// <summary>
            /// 获取或设置的字段源用于数据排序时的内容，控制带显示
            /// </summary>
            [EnumMapping(DisplayName = "字段排序", Description = "")]
            public GroupFieldCollection SortFields { get; set; }

            /// <summary>
            /// Expanded is a bool, false until set, and the same member the margin band entries
            /// list.
            /// </summary>
            [EnumMapping(DisplayName = "扩大", Description = "")]
            public bool Expanded { get; set; }

            /// <summary>
            /// The PageBreak enum as in the margin band entries. Here it comes after Expanded,
            /// while those entries list PageBreak first.
            /// </summary>
            [EnumMapping(DisplayName = "分页", Description = "")]
            public PageBreak PageBreak { get; set; }
        }

        /// <summary>
        /// Maps CalculatedField, the item type of the CalculatedFieldCollection behind
        /// XtraReportProperty.CalculatedFields. It is the only nested class that does not derive
        /// from XRControlProperty; a calculated field is a data item, not a control. FieldType
        /// gives the result type, Expression holds the expression string, and DataSource with
        /// DataMember names the data the expression reads. DataSource is object, so any value
        /// compiles.
        /// </summary>
        [EnumMapping(DisplayName = "自定义计算字段", MappingType = typeof(CalculatedField))]
        public class CustomCalculatedField
        {
            /// <summary>
            /// 获取或设置与控制绑定到一个计算字段的数据类型
            /// </summary>
            [EnumMapping(DisplayName = "字段类型", Description = "")]
            public FieldType FieldType { get; set; }

            /// <summary>
            /// 获取名称与控制绑定到一个计算字段在DevExpress维杰报表设计器
            /// </summary>
            [EnumMapping(DisplayName = "显示名称", Description = "")]
            public string DisplayName { get; set; }

            /// <summary>
            /// 获取一个表达式结果的控制演绎计算字段
            /// </summary>
            [EnumMapping(DisplayName = "表达式", Description = "")]
            public string Expression { get; set; }

            /// <summary>
            /// 获取或设置的数据源计算的值使用的字段
            /// </summary>
            [EnumMapping(DisplayName = "数据源", Description = "")]
            public object DataSource { get; set; }

            /// <summary>
            /// 获取或设置数据成员的数据源中计算值使用的字段
            /// </summary>
            [EnumMapping(DisplayName = "数据成员", Description = "")]
            public string DataMember { get; set; }
        }
    }
}
