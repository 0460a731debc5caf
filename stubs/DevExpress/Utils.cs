// Stand-in for DevExpress utility and vertical-grid namespaces that the controls library names only in using
// directives: one internal placeholder per namespace, so the usings resolve.
namespace DevExpress.Utils { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.Serializing { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.Design { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.Localization { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.Menu { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.Drawing { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraVerticalGrid { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraVerticalGrid.Rows { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraVerticalGrid.Rendering { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraVerticalGrid.Events { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraVerticalGrid.Localization { internal static class NamespaceAnchor { } }
