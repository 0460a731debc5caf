using System.Drawing;
using System.IO;

namespace Torradex.Winform.Contorls.Properties
{
    /// <summary>
    /// Images of the comment control and the HTML editor's toolbar and menu (blank 16×16 placeholders, like the other
    /// images of this class), and the comment page: its HTML and its script, shipped as the embedded files
    /// fileCommentTemplate.html and fileJqComment.js beside this file.
    /// </summary>
    internal static partial class Resources
    {
        internal static Bitmap imgCut { get { return Blank(16, 16, Color.LightSlateGray); } }
        internal static Bitmap imgPaste { get { return Blank(16, 16, Color.Tan); } }
        internal static Bitmap imgBold { get { return Blank(16, 16, Color.DimGray); } }
        internal static Bitmap imgItalic { get { return Blank(16, 16, Color.Gray); } }
        internal static Bitmap imgUnderline { get { return Blank(16, 16, Color.DarkGray); } }
        internal static Bitmap imgNumbers { get { return Blank(16, 16, Color.SteelBlue); } }
        internal static Bitmap imgBullets { get { return Blank(16, 16, Color.LightSteelBlue); } }
        internal static Bitmap imgOutdent { get { return Blank(16, 16, Color.CadetBlue); } }
        internal static Bitmap imgIndent { get { return Blank(16, 16, Color.DarkCyan); } }
        internal static Bitmap imgLeft { get { return Blank(16, 16, Color.SlateGray); } }
        internal static Bitmap imgCenter { get { return Blank(16, 16, Color.SlateBlue); } }
        internal static Bitmap imgRight { get { return Blank(16, 16, Color.DarkSlateBlue); } }
        internal static Bitmap imgHyperlink { get { return Blank(16, 16, Color.RoyalBlue); } }
        internal static Bitmap imgPicture { get { return Blank(16, 16, Color.SeaGreen); } }

        /// <summary>The comment page's script.</summary>
        internal static string fileJqComment { get { return Text("fileJqComment.js"); } }

        /// <summary>The comment page, which loads ../Plugins/jquery.js and jqComment.js.</summary>
        internal static string fileCommentTemplate { get { return Text("fileCommentTemplate.html"); } }

        private static string Text(string name)
        {
            using (StreamReader reader = new StreamReader(typeof(Resources).Assembly.GetManifestResourceStream(name)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
