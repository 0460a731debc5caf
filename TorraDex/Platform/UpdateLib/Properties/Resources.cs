using System.Drawing;

namespace TorraDex.Platform.UpdateLib.Properties
{
    /// <summary>
    /// The updater's images. The picture is not in the tree, so the icon is a blank placeholder of the size the
    /// network-check control shows it at.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap icon
        {
            get { return new Bitmap(280, 46); }
        }
    }
}
