/*
 * An HTML editing control: a WebBrowser whose document is made editable and is driven by a
 * DevExpress toolbar and a right-click popup menu. Toolbar clicks and edit-value changes run
 * document ExecCommand calls, and RefreshToolBar then reads queryCommandValue and
 * queryCommandState back into the toolbar items. The shared _updateCount guard makes every toolbar
 * handler ignore events raised while the toolbar is being written by code. Clipboard images are
 * saved as temporary JPEG files and inserted as file URLs, which GetHtmlWithBase64Object can later
 * rewrite into data URIs. Font sizes are translated between points and the document's 1–7 scale
 * through _arrFontSize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using mshtml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.IO;
using Torradex.Winform.Contorls.Util;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Web;

namespace Torradex.Winform.Contorls.Editor
{
    /// <summary>
    /// Html编辑器
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Description("Html编辑器")]
    public partial class HtmlEditor : XtraUserControl
    {
        /// <summary>
        /// Set only by the Load handler; until then RefreshToolBar does nothing, so document events
        /// raised during construction never read command state into the toolbar.
        /// </summary>
        bool _isLoadCompleted = false;
        /// <summary>
        /// Shared by the initial document markup and by DocumentCompleted, which injects it into
        /// any document that arrives without a stylesheet.
        /// </summary>
        string _styleText = string.Empty;

        public HtmlEditor( )
        {
            // Must run first, because InitializeControls uses the toolbar items and the browser
            // that this creates.
            InitializeComponent();
            InitializeControls();
        }

        private void HtmlEditor_Load(object sender, EventArgs e) {
            _isLoadCompleted = true;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void InitializeControls()
        {
            // Raises the update count so that the initial edit values assigned below do not run
            // ExecCommand through the EditValueChanged handlers; EndUpdate at the end balances it.
            BeginUpdate();

            RepositoryItemComboBox box = barEditFontSize.Edit as RepositoryItemComboBox;
            // Exactly seven sizes in ascending order, one per document font size; GetPointSize and
            // GetDocumentFontSize index it with fixed bounds 0 and 6.
            _arrFontSize = new int[] { 8, 10, 12, 14, 18, 24, 36 };
            foreach (int size in _arrFontSize)
            {
                // Each point size becomes one combo entry, and the size editor disallows typed
                // text, so only these seven values can be chosen.
                box.Items.Add(new DevExpress.XtraEditors.Controls.ComboBoxItem(size));
            }

            _styleText = @"
html,body{margin:0; padding:0; border:0}
body{font-size:13px; font:Arial; padding:5px}
p{margin:0}
a{color:#369; text-decoration:none}
a:hover{color:#ff4e00; text-decoration:underline}";
            // The three handlers below are attached to the Document the browser exposes after this
            // assignment, before the full markup replaces the text.
            webBrowserBody.DocumentText = string.Empty;
            webBrowserBody.Document.Click += new HtmlElementEventHandler(Document_Click);
            webBrowserBody.Document.Focusing += new HtmlElementEventHandler(Document_Focusing);
            webBrowserBody.Document.ContextMenuShowing += new HtmlElementEventHandler(Document_ContextMenuShowing);
            webBrowserBody.DocumentText =
@"
<!DOCTYPE />
<html>
<head>
<meta http-equiv=Content-Type content=""text/html; charset=utf-8"">
<title>编辑内容</title>
<style type=""text/css"">" + _styleText + @"
</style>
</head>
<body>
</body>
</html>";
            // Both commands are sent with no UI and no value.
            webBrowserBody.Document.ExecCommand("EditMode", false, null);
            webBrowserBody.Document.ExecCommand("LiveResize", false, null);

            barCheckBold.Checked = false;
            barCheckItalic.Checked = false;
            barCheckUnderline.Checked = false;

            // Arial, 10 points (document size 2 through GetDocumentFontSize) and the control's
            // ForeColor are shown; because Updating is true, none of them is applied to the
            // document here.
            barEditFont.EditValue = "Arial";
            barEditFontSize.EditValue = 10;
            barEditForeColor.EditValue = ForeColor;

            EndUpdate();
        }

        #region 属性
        /// <summary>
        /// 获取和设置当前的Text格式内容
        /// </summary>
        [Description("获取和设置当前的Text格式内容")]
        [DefaultValue("")]
        public override string Text
        {
            get
            {
                // Returns an empty string in design mode or while the document or its body does
                // not exist yet.
                if (!DesignMode)
                {
                    if (webBrowserBody.Document != null && webBrowserBody.Document.Body != null)
                    {
                        return webBrowserBody.Document.Body.InnerText;
                    }
                }
                return string.Empty;
            }
            set
            {
                // With a body present, the value replaces the body as plain text, so any markup
                // characters in it are not parsed.
                if (webBrowserBody.Document != null && webBrowserBody.Document.Body != null)
                {
                    webBrowserBody.Document.Body.InnerText = value;
                }
                else
                { //window下
                    // Without a body, the value goes straight into DocumentText with each CRLF
                    // turned into a <br> tag.
                    webBrowserBody.DocumentText = value.Replace("\r\n", "<br>");
                    webBrowserBody.Document.OpenNew(true);
                }
            }
        }

        private bool _isBase64Object = false;
        /// <summary>
        /// 获取或设置是否将对象（如图片等）生成为Base64编码
        /// </summary>
        [DefaultValue(false)]
        [Description("获取或设置是否将对象（如图片等）生成为Base64编码")]
        public bool IsBase64Object
        {
            get { return _isBase64Object; }
            set { _isBase64Object = value; }
        }


        /// <summary>
        /// 获取和设置当前的Html格式内容
        /// </summary>
        [DefaultValue("")]
        [Browsable(false)]
        public string Html
        {
            get
            {
                if (!DesignMode)
                {
                    if (webBrowserBody.Document != null
                        && webBrowserBody.Document.Body != null)
                    {
                        // The body's markup only; the head and its style element are not part of
                        // the result.
                        return webBrowserBody.Document.Body.InnerHtml;
                    }
                }
                return string.Empty;
            }
            set
            {
                if (webBrowserBody.Document != null
                    && webBrowserBody.Document.Body != null)
                {
                    webBrowserBody.Document.Body.InnerHtml = value;
                }
                else
                { //window下
                    webBrowserBody.DocumentText = value;
                    webBrowserBody.Document.OpenNew(true);
                }
            }
        }


        /// <summary>
        /// 获取内容中的图片路径集合
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] Images
        {
            get
            {
                // Sources are collected in document order and repeats are dropped by a linear
                // Contains check, e.g. images with src a, b, a give [a, b]; the Document must not
                // be null here.
                List<string> list = new List<string>();
                string src;
                foreach (HtmlElement element in webBrowserBody.Document.Images)
                {
                    src = element.GetAttribute("src");
                    if (!list.Contains(src))
                    {
                        list.Add(src);
                    }
                }

                return list.ToArray();
            }
        }
        #endregion

        #region Method

        #region Fields (1)

        /// <summary>
        /// Nesting counter behind Updating; every BeginUpdate must be paired with an EndUpdate,
        /// which RefreshToolBar guarantees with finally.
        /// </summary>
        private int _updateCount;
        private int[] _arrFontSize;

        // ReSharper disable InconsistentNaming
        private bool Updating
        {
            get { return _updateCount != 0; }
        }

        private void BeginUpdate()
        {
            _updateCount++;
        }

        private void EndUpdate()
        {
            _updateCount--;
        }

        //刷新工具菜单
        private void RefreshToolBar()
        {
            if (_isLoadCompleted)
            {
                BeginUpdate();
                try
                {
                    // The query results are COM values; any failed cast below is caught and the
                    // remaining items keep their old state.
                    var idom = (IHTMLDocument2)webBrowserBody.Document.DomDocument;
                    barEditFont.EditValue = idom.queryCommandValue("FontName").ToString();
                    // The document size 1–7 is shown as points, e.g. 3 becomes 12.
                    barEditFontSize.EditValue = GetPointSize((int)idom.queryCommandValue("FontSize"));
                    int color = (int)idom.queryCommandValue("ForeColor");
                    // The value is read with red in the low byte and blue in the high byte, e.g.
                    // 0x336699 gives red 0x99, green 0x66, blue 0x33.
                    barEditForeColor.EditValue = Color.FromArgb(255, color & 0xFF, (color >> 8) & 0xFF, (color >> 16) & 0xFF);

                    barCheckBold.Checked = idom.queryCommandState("Bold");
                    barCheckItalic.Checked = idom.queryCommandState("Italic");
                    barCheckUnderline.Checked = idom.queryCommandState("Underline");

                    barCheckNumbers.Checked = idom.queryCommandState("InsertOrderedList");
                    barCheckBullets.Checked = idom.queryCommandState("InsertUnorderedList");

                    barCheckLeft.Checked = idom.queryCommandState("JustifyLeft");
                    barCheckCenter.Checked = idom.queryCommandState("JustifyCenter");
                    barCheckRight.Checked = idom.queryCommandState("JustifyRight");
                }
                catch (Exception ex)
                {
                    // Any exception from the queries or casts is only written to debug output;
                    // items set before it keep their new values.
                    Debug.WriteLine(ex);
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        #endregion

        #region Event Handlers

        private void barEditFont_EditValueChanged(object sender, EventArgs e)
        {
            // Skips changes made by RefreshToolBar or InitializeControls, so reading state back
            // into the editor does not re-apply it to the document.
            if (Updating) return;
            webBrowserBody.Document.ExecCommand("FontName", false, barEditFont.EditValue);
        }

        private void barEditFontSize_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating) return;
            // Converts points to the document scale, e.g. 14 becomes 4 and 11 rounds up to 3.
            webBrowserBody.Document.ExecCommand("FontSize", false, GetDocumentFontSize(Convert.ToInt32(barEditFontSize.EditValue)));
        }

        private void barEditForeColor_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating) return;
            // ToHtml gives the value ExecCommand receives, e.g. Color.FromArgb(255, 51, 102, 153)
            // becomes "#336699".
            webBrowserBody.Document.ExecCommand("ForeColor", false, ColorTranslator.ToHtml((Color)barEditForeColor.EditValue));
        }

        private void barCheckBold_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            // The toolbar is refreshed after each command so the check state reflects the document
            // rather than only the click.
            webBrowserBody.Document.ExecCommand("Bold", false, null);
            RefreshToolBar();
        }

        private void barCheckItalic_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            webBrowserBody.Document.ExecCommand("Italic", false, null);
            RefreshToolBar();
        }

        private void barCheckUnderline_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            webBrowserBody.Document.ExecCommand("Underline", false, null);
            RefreshToolBar();
        }

        private void barCheckNumbers_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            webBrowserBody.Document.ExecCommand("InsertOrderedList", false, null);
            RefreshToolBar();
        }

        private void barCheckBullets_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            webBrowserBody.Document.ExecCommand("InsertUnorderedList", false, null);
            RefreshToolBar();
        }

        private void barCheckLeft_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            webBrowserBody.Document.ExecCommand("JustifyLeft", false, null);
            RefreshToolBar();
        }

        private void barCheckCenter_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            webBrowserBody.Document.ExecCommand("JustifyCenter", false, null);
            RefreshToolBar();
        }

        private void barCheckRight_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            webBrowserBody.Document.ExecCommand("JustifyRight", false, null);
            RefreshToolBar();
        }

        private void barbtnOutdent_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            webBrowserBody.Document.ExecCommand("Outdent", false, null);
            RefreshToolBar();
        }

        private void barbtnIndent_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            webBrowserBody.Document.ExecCommand("Indent", false, null);
            RefreshToolBar();
        }

        private void barCheckHyperlink_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            // Both checks are cleared so these items act as plain buttons; showUI true lets the
            // browser show its own dialog for the link.
            barCheckPicture.Checked = false;
            barCheckHyperlink.Checked = false;
            webBrowserBody.Document.ExecCommand("CreateLink", true, null);
            RefreshToolBar();
        }

        private void barCheckPicture_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            barCheckPicture.Checked = false;
            barCheckHyperlink.Checked = false;
            webBrowserBody.Document.ExecCommand("InsertImage", true, null);
            RefreshToolBar();
        }

        private void barbtnCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            // Sent with showUI true, like Copy and Paste.
            webBrowserBody.Document.ExecCommand("Cut", true, null);
            RefreshToolBar();
        }

        private void barbtnCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            webBrowserBody.Document.ExecCommand("Copy", true, null);
            RefreshToolBar();
        }

        private void barbtnPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Updating) return;
            // A clipboard image takes precedence; the browser's Paste command runs only when
            // PasteImage inserted nothing.
            if (!PasteImage())
            {
                webBrowserBody.Document.ExecCommand("Paste", true, null);
            }
            RefreshToolBar();
        }

        private void webBrowserBody_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (webBrowserBody.Document.Body != null)
            {
                IHTMLDocument2 idom = (IHTMLDocument2)webBrowserBody.Document.DomDocument;
                // Makes the body editable each time a document finishes loading, including
                // documents set through the Text or Html setters.
                idom.body.setAttribute("contentEditable", true, 1);
                // The initial markup carries its own style element, so the stylesheet is created
                // only for documents that arrive without one.
                if (idom.styleSheets.length == 0)
                {
                    IHTMLStyleSheet styleSheet = idom.createStyleSheet("style", -1);
                    styleSheet.cssText = _styleText;
                }
            }
        }

        private void Document_ContextMenuShowing(object sender, HtmlElementEventArgs e)
        {
            IHTMLDocument2 idom = (IHTMLDocument2)webBrowserBody.Document.DomDocument;
            // Cut and Copy are enabled only for a non-empty selection; Paste is enabled whenever
            // the clipboard holds any data object.
            barbtnCut.Enabled = barbtnCopy.Enabled = idom.selection.type != "None";
            barbtnPaste.Enabled = Clipboard.GetDataObject() != null;
            // Shown at the current screen mouse position; the browser's own context menu is
            // disabled in the designer settings.
            popupMenu1.ShowPopup(Control.MousePosition);
        }

        private void webBrowserBody_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Keys already marked as input keys are passed over without pasting or refreshing.
            if (e.IsInputKey) return;
            if (e.Control && e.KeyCode == Keys.V)
            {
                if (PasteImage())
                {
                    // Only when Ctrl+V actually inserted an image is the key marked as an input
                    // key.
                    e.IsInputKey = true;
                }
            }
            // Runs after every other key, so the toolbar follows the caret.
            RefreshToolBar();
        }

        private void Document_Focusing(object sender, HtmlElementEventArgs e)
        {
            RefreshToolBar();
        }

        private void Document_Click(object sender, HtmlElementEventArgs e)
        {
            RefreshToolBar();
        }

        private bool PasteImage()
        {
            // Returns true only when the clipboard holds an image that was saved and inserted;
            // otherwise returns false and leaves the document unchanged.
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject != null)
            {
                using (Image img = Clipboard.GetImage())
                {
                    if (img != null)
                    {
                        // GetTempFileName already returns a full path, so Combine yields that path
                        // with ".jpg" appended, e.g. C:\Temp\tmp1.tmp.jpg.
                        string tempFile = Path.Combine(Path.GetTempPath(), Path.GetTempFileName() + ".jpg");
                        img.Save(tempFile, ImageFormat.Jpeg);
                        IHTMLDocument2 document = (IHTMLDocument2)webBrowserBody.Document.DomDocument;
                        IHTMLTxtRange range = (IHTMLTxtRange)document.selection.createRange();
                        range.pasteHTML("<img src=\"file:///" + tempFile.Replace(@"\", "/") + "\" />");
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        protected override void Select(bool directed, bool forward)
        {
            base.Select(directed, forward);
            // After the base selection, focus moves into the browser so typing goes to the
            // document.
            webBrowserBody.Focus();
        }

        #endregion

        #region 自动转换

        /// <summary>
        /// Maps the document scale 1–7 to points and clamps out-of-range values, e.g. 0 gives 8, 5
        /// gives 18 and 9 gives 36.
        /// </summary>
        private int GetPointSize(int value)
        {
            if (value < 1) return _arrFontSize[0];
            if (value > 7) return _arrFontSize[6];
            return _arrFontSize[value - 1];
        }

        /// <summary>
        /// Returns the position (from 1) of the smallest listed size at least as large as the
        /// input, e.g. 11 gives 3, 7 gives 1 and 40 gives 7.
        /// </summary>
        private int GetDocumentFontSize(int fontSize)
        {
            if (fontSize < _arrFontSize[0]) return 1;
            if (fontSize > _arrFontSize[6]) return 7;
            for (int i = 0; i < 7; i++)
            {
                if (fontSize <= _arrFontSize[i]) return i + 1;
            }
            return 1;
        }

        /// <summary>
        /// 获取当前内容（将Images转为Base64）
        /// </summary>
        /// <returns></returns>
        public string GetHtmlWithBase64Object()
        {
            // Html is read once for this check and once more for the copy below.
            if (!string.IsNullOrEmpty(Html))
            {
                string html = Html;

                // Group 1 is the tag up to and including the opening quote, group 2 that quote,
                // group 3 the source, group 4 the matching closing quote and the rest of the tag;
                // unquoted sources do not match.
                Regex reg = new Regex("(<img\\s+[^>]*src=(\"|'))([^\"'>]+)(\\2[^>]*>)", RegexOptions.IgnoreCase);
                html = reg.Replace(html, item =>
                {
                    // These sources are left unchanged; every other source is replaced by a data
                    // URI built from the image file it points to, unless no such file can be read.
                    if (item.Groups[3].Value.StartsWith("mhtml:")
                        || item.Groups[3].Value.StartsWith("base64:")
                        || item.Groups[3].Value.StartsWith("data:"))
                    {
                        return item.Value;
                    }
                    string contentType = string.Empty;
                    string fileName = HttpUtility.UrlDecode(item.Groups[3].Value.Replace("file:///", ""));
                    string base64content = ImageBase64.ImageToBase64String(fileName, out contentType);
                    // A result equal to the input file name is treated as a failed read, and the
                    // tag is left as it was.
                    if (base64content == fileName) return item.Value;
                    // Only the source is replaced, so the tag's other attributes and quotes are
                    // kept.
                    return item.Groups[1].Value //前缀 <img '
                                       + string.Format("data:{0};base64,{1}", contentType, base64content)
                                       + item.Groups[4].Value; //结尾 '>
                });

                return html;
            }
            return string.Empty;
        }

        #endregion

    }
}
