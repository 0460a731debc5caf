using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Torradex.Winform.Contorls.Properties
{
    /// <summary>
    /// The library's images. No picture files ship with it, so each image is a blank placeholder of the size its
    /// caller draws, made in code; the images of other folders are added in files of their own.
    /// </summary>
    internal static partial class Resources
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// Serves every image of this class by its property name, for <see cref="Util.UserSkin.GetResourceObject"/>.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new PropertyResourceManager();
                }
                return resourceMan;
            }
        }

        /// <summary>16×16 marker of a configurable flow chart item.</summary>
        internal static Bitmap imgSetting
        {
            get { return Blank(16, 16, Color.DimGray); }
        }

        /// <summary>16×16 marker of a flow chart item that carries information.</summary>
        internal static Bitmap imgInfo
        {
            get { return Blank(16, 16, Color.SteelBlue); }
        }

        /// <summary>Vertical insertion mark of the tile view, stretched between 2-pixel ends.</summary>
        internal static Bitmap imgInsertMark
        {
            get { return Blank(5, 16, Color.Black); }
        }

        /// <summary>54×54 picture of the loading layer.</summary>
        internal static Bitmap imgLoadingBig
        {
            get { return Blank(54, 54, Color.Gainsboro); }
        }

        /// <summary>A placeholder image of one colour.</summary>
        private static Bitmap Blank(int width, int height, Color color)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }
            return bitmap;
        }

        private sealed class PropertyResourceManager : ResourceManager
        {
            public override object GetObject(string name, CultureInfo culture)
            {
                PropertyInfo property = typeof(Resources).GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                return property == null ? null : property.GetValue(null, null);
            }

            public override object GetObject(string name)
            {
                return GetObject(name, null);
            }

            public override string GetString(string name, CultureInfo culture)
            {
                return GetObject(name, culture) as string;
            }
        }
    }
}
