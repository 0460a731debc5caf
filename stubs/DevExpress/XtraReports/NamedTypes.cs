// Stand-in for XtraReports, XtraPrinting, XtraCharts and XtraPivotGrid types that the report property labels only
// name (typeof and property types): empty types and enums, nothing reads a member of them.
using System.ComponentModel;

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// Every type here is empty and every enum has no members, unlike the library's. Only typeof
    /// and declared property types can use them.
    /// </summary>
    public class XRControl : Component { public class XRControlStyles { } }
    public class Band : XRControl { }
    public class DetailBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class XtraReportBase : Band { }
    public class XRLabel : XRControl { }
    public class XRCheckBox : XRControl { }
    public class XRRichText : XRControl { }
    public class XRPictureBox : XRControl { }
    public class XRTable : XRControl { }
    public class XRLine : XRControl { }
    public class XRShape : XRControl { }
    public class XRBarCode : XRControl { }
    public class XRZipCode : XRControl { }
    public class XRChart : XRControl { }
    public class XRPivotGrid : XRControl { }
    public class XRPageInfo : XRControl { }
    public class XRCrossBandLine : XRControl { }
    public class XRCrossBandBox : XRControl { }
    public class XRSubreport : XRControl { }
    public class XRPanel : XRControl { }
    public class FormattingRuleCollection { }
    public class FormattingRuleSheet { }
    public class XRControlCollection { }
    public class XRBindingCollection { }
    public class XRControlScripts { }
    public class XRControlStyleSheet { }
    public class XRSummary { }
    public class XRWatermark { }
    public class XRTableRowCollection { }
    public class MultiColumn { }
    public class GroupFieldCollection { }
    public class DesignerOptions { }
    public enum XRDockStyle { }
    public enum VerticalAnchorStyles { }
    public enum ValueSuppressType { }
    public enum StylePriority { }
    public enum StyleUsing { }
    public enum PageBreak { }
    public enum ReportUnit { }
    public enum PrinterSettingsUsing { }
    public enum SnappingMode { }
    public enum VerticalContentSplitting { }
    public enum ImageSizeMode { }
    public enum LineDirection { }
    public enum FieldType { }
}

namespace DevExpress.XtraReports.UI.PivotGrid
{
    public class XRPivotGridOptionsView { }
    public class XRPivotGridOptionsPrint { }
    public class XRPivotGridFieldCollection { }
    public class XRPivotGridAppearances { }
}

namespace DevExpress.XtraReports
{
    public enum ScriptLanguage { }
    public class ScriptSecurityPermissionCollection { }
}

namespace DevExpress.XtraReports.Parameters
{
    public class ParameterCollection { }
}

namespace DevExpress.XtraPrinting
{
    public class PaddingInfo { }
    public class ExportOptions { }
    public enum BorderSide { }
    public enum BorderDashStyle { }
    public enum TextAlignment { }
    public enum PageInfo { }
}

namespace DevExpress.XtraPrinting.Shape
{
    public class ShapeBase { }
}

namespace DevExpress.XtraPrinting.BarCode
{
    public class BarCodeGeneratorBase { }
    public enum BarCodeOrientation { }
}

namespace DevExpress.XtraCharts
{
    public class PaletteRepository { }
    public class SmallChartText { }
    public class Series { }
    public class SeriesNameTemplate { }
    public class SeriesBase { }
    public class Legend { }
    public class EmptyChartText { }
    public class Diagram { }
    public class ChartTitleCollection { }
    public class BackgroundImage { }
    public class SeriesCollection { }
    public class AnnotationRepository { }
    public class AnnotationCollection { }
    public enum SortingMode { }
    public enum DashStyle { }
    public enum ChartImageType { }
    public enum RectangleFillStyle { }
}

namespace DevExpress.XtraPivotGrid
{
    public class PivotGridOptionsDataField { }
    public class PivotGridOptionsData { }
    public class PivotGridOptionsChartDataSource { }
    public class PivotGridDataSourceOptions { }
    public class OptionsLayoutPivotGrid { }
    public class Prefilter { }
}

namespace DevExpress.Utils
{
    public class PointFloat { }
}
