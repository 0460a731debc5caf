using System.Drawing;

namespace Torradex.Winform.Contorls.Properties
{
    /// <summary>
    /// Images of the attachment manager: toolbar glyphs and the recycle-bin and new-file icons at the list's three
    /// sizes. Blank placeholders of the right size, like the other images of this class.
    /// </summary>
    internal static partial class Resources
    {
        internal static Bitmap imgAdd { get { return Blank(16, 16, Color.SeaGreen); } }
        internal static Bitmap imgDownload { get { return Blank(16, 16, Color.SteelBlue); } }
        internal static Bitmap imgRefresh { get { return Blank(16, 16, Color.MediumSeaGreen); } }
        internal static Bitmap imgDelete { get { return Blank(16, 16, Color.IndianRed); } }
        internal static Bitmap imgCopy { get { return Blank(16, 16, Color.CadetBlue); } }
        internal static Bitmap imgMove { get { return Blank(16, 16, Color.Peru); } }
        internal static Bitmap imgView { get { return Blank(16, 16, Color.SlateGray); } }
        internal static Bitmap imgProperty { get { return Blank(16, 16, Color.DarkKhaki); } }
        internal static Bitmap imgViewRecords { get { return Blank(16, 16, Color.RosyBrown); } }
        internal static Bitmap imgUpdate { get { return Blank(16, 16, Color.Goldenrod); } }

        internal static Bitmap imgRecycle { get { return Blank(16, 16, Color.DarkGray); } }
        internal static Bitmap imgRecycle_32 { get { return Blank(32, 32, Color.DarkGray); } }
        internal static Bitmap imgRecycle_96 { get { return Blank(96, 96, Color.DarkGray); } }
        internal static Bitmap imgRecycleEmpty { get { return Blank(16, 16, Color.Gainsboro); } }
        internal static Bitmap imgRecycleEmpty_32 { get { return Blank(32, 32, Color.Gainsboro); } }
        internal static Bitmap imgRecycleEmpty_96 { get { return Blank(96, 96, Color.Gainsboro); } }
        internal static Bitmap imgNew { get { return Blank(16, 16, Color.LightGreen); } }
        internal static Bitmap imgNew_32 { get { return Blank(32, 32, Color.LightGreen); } }
        internal static Bitmap imgNew_96 { get { return Blank(96, 96, Color.LightGreen); } }
    }
}
