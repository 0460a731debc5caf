using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Torradex.Winform.Contorls.Comment;
using Torradex.Winform.Contorls.Util;
using Xunit;

namespace Torradex.Tests.Editors
{
    public class CommentControlTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "cc-" + Guid.NewGuid().ToString("N"));

        public void Dispose() { if (Directory.Exists(_dir)) Directory.Delete(_dir, true); }

        static string Call(CommentControl control, string name, string html)
        {
            return (string)typeof(CommentControl).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { html });
        }

        // Mono's WebBrowser has no engine, so the constructor fails: the picture code runs on an instance made without it.
        [Fact]
        public void PicturesWithAttributesAfterTheSourceTurnIntoFilesAndBack()
        {
            CommentControl control = (CommentControl)FormatterServices.GetUninitializedObject(typeof(CommentControl));
            GC.SuppressFinalize(control);
            control.IsBase64Object = true;
            control.CommentImageDirectory = _dir;

            string shown = Call(control, "FormatContent", "<img src=\"data:image/png;base64,AAEC\" width=\"10\">");
            string file = Directory.GetFiles(_dir)[0];
            Assert.Equal(new byte[] { 0, 1, 2 }, File.ReadAllBytes(file));
            Assert.Equal("<img alt=\"双击查看\" src=\"file:///" + file + "\" onload=\"autoResize(this);\"  width=\"10\">", shown);

            string sent = Call(control, "GetBase64ImageHtml", shown);
            Assert.StartsWith("<img alt=\"双击查看\" src=\"data:image/png;base64,", sent);
            Assert.EndsWith("\" onload=\"autoResize(this);\"  width=\"10\">", sent);

            string web = "<img src=\"http://example.com/a.png\">";
            Assert.Equal(web, Call(control, "GetBase64ImageHtml", web));
        }

        [Fact]
        public void PicturesWithoutAnImageDirectoryGoToTheWorkingFolder()
        {
            CommentControl control = (CommentControl)FormatterServices.GetUninitializedObject(typeof(CommentControl));
            GC.SuppressFinalize(control);
            control.IsBase64Object = true;
            control.CommentImageDirectory = "";

            string shown = Call(control, "FormatContent", "<img src=\"data:image/png;base64,AAED\">");
            string file = Path.Combine(Environment.CurrentDirectory, ImageBase64.GenerateMD5("AAED") + ".png");
            try
            {
                Assert.Equal(new byte[] { 0, 1, 3 }, File.ReadAllBytes(file));
                Assert.Contains("src=\"file:///" + file + "\"", shown);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void HighlightColorsAreLookedUpByTheSkinsNames()
        {
            Assert.Equal(SystemColors.HighlightText, UserSkin.GetSystemColor(UserSkinColors.HighlightText));
        }
    }
}
