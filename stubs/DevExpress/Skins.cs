// Stand-in for the DevExpress skin engine and look-and-feel: every skin name gives a skin with empty element
// lists (no skin art exists here), colours come from the system palette, so skinned drawing is simply skipped.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.LookAndFeel;

namespace DevExpress.LookAndFeel
{
    /// <summary>The application's look and feel: which skin is current.</summary>
    public partial class UserLookAndFeel
    {
        private static readonly UserLookAndFeel _default = new UserLookAndFeel();

        public static UserLookAndFeel Default
        {
            get { return _default; }
        }

        private string _skinName = "Default";

        /// <summary>Raised when the skin changes.</summary>
        public event System.EventHandler StyleChanged;

        public string SkinName
        {
            get { return _skinName; }
            set
            {
                _skinName = value;
                if (StyleChanged != null) StyleChanged(this, System.EventArgs.Empty);
            }
        }
    }
}

namespace DevExpress.Skins
{
    /// <summary>Products whose skins hold their own elements.</summary>
    public enum SkinProductId
    {
        Common,
        Grid
    }

    /// <summary>Names of common skin elements.</summary>
    public static class CommonSkins
    {
        public const string SkinGroupPanelCaptionTop = "GroupPanelCaptionTop";
        public const string SkinHighlightedItem = "HighlightedItem";
    }

    /// <summary>Names of ribbon skin elements.</summary>
    public static class RibbonSkins
    {
        public const string SkinPopupGalleryFilterPanel = "PopupGalleryFilterPanel";
    }

    /// <summary>Margins of a skin image that are not stretched.</summary>
    public class SkinPaddingEdges
    {
        public SkinPaddingEdges() { }

        public SkinPaddingEdges(int left, int top, int right, int bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }
    }

    /// <summary>The picture of a skin element: <see cref="ImageCount"/> frames stacked vertically.</summary>
    public class SkinImage
    {
        public Image Image { get; set; }

        public SkinPaddingEdges SizingMargins { get; set; } = new SkinPaddingEdges();

        public int ImageCount { get; set; } = 1;
    }

    /// <summary>One named, pictured part of a skin.</summary>
    public class SkinElement
    {
        public string ElementName { get; set; }

        public SkinImage Image { get; set; } = new SkinImage();
    }

    /// <summary>Named colours of a skin: a skin without art uses the system colour of the name.</summary>
    public class SkinColors
    {
        /// <summary>The system colour of this name, else <see cref="Color.Empty"/>.</summary>
        public Color GetColor(string name)
        {
            Color color = Color.FromName(name ?? string.Empty);
            return color.IsKnownColor ? color : Color.Empty;
        }
    }

    /// <summary>A skin: its elements and colours.</summary>
    public class Skin
    {
        private readonly List<SkinElement> _elements = new List<SkinElement>();

        public SkinColors Colors { get; } = new SkinColors();

        public IEnumerable<SkinElement> GetElements()
        {
            return _elements;
        }

        /// <summary>The colour as this skin tints it; a skin without tints keeps it.</summary>
        public Color GetSystemColor(Color color)
        {
            return color;
        }
    }

    /// <summary>All skins of one name: the common skin and one per product.</summary>
    public class SkinContainer
    {
        private readonly Dictionary<SkinProductId, Skin> _skins = new Dictionary<SkinProductId, Skin>();

        public Skin CommonSkin
        {
            get { return GetSkin(SkinProductId.Common); }
        }

        public Skin GetSkin(SkinProductId productId)
        {
            Skin skin;
            if (!_skins.TryGetValue(productId, out skin))
                _skins[productId] = skin = new Skin();
            return skin;
        }
    }

    /// <summary>Skins by name; a name not yet known gets a plain skin.</summary>
    public class SkinContainerCollection
    {
        private readonly Dictionary<string, SkinContainer> _skins = new Dictionary<string, SkinContainer>();

        public SkinContainer this[string name]
        {
            get
            {
                SkinContainer skin;
                if (!_skins.TryGetValue(name ?? string.Empty, out skin))
                    _skins[name ?? string.Empty] = skin = new SkinContainer();
                return skin;
            }
        }
    }

    /// <summary>The registry of skins.</summary>
    public class SkinManager
    {
        private static readonly SkinManager _default = new SkinManager();

        public static SkinManager Default
        {
            get { return _default; }
        }

        public SkinContainerCollection Skins { get; } = new SkinContainerCollection();
    }

    /// <summary>Status colours of the current skin.</summary>
    public static class CommonColors
    {
        public static Color GetCriticalColor(UserLookAndFeel lookAndFeel) { return Color.Red; }

        public static Color GetInformationColor(UserLookAndFeel lookAndFeel) { return Color.RoyalBlue; }

        public static Color GetQuestionColor(UserLookAndFeel lookAndFeel) { return Color.SteelBlue; }

        public static Color GetWarningColor(UserLookAndFeel lookAndFeel) { return Color.Orange; }

        public static Color GetSystemColor(string name)
        {
            return SkinManager.Default.Skins[UserLookAndFeel.Default.SkinName].CommonSkin.Colors.GetColor(name);
        }
    }
}
