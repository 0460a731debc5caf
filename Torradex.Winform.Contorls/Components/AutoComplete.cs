/*
 * Attaches a suggestion popup to a WinForms edit control and fills it from a cache or from the
 * Query event. Typing keys restart a 400 ms timer, and each tick compares the control's text with
 * the text seen last. When the new text is longer than MinCharacters, its lower-cased form is
 * looked up in a dictionary cache. A hit fills the popup at once; a miss runs Query on a
 * BackgroundWorker, whose completion handler caches the result and shows or hides the popup.
 * Arrow, Return and Escape keys drive the popup instead, and its ItemSelected and ItemDoubleClick
 * events are raised again from this component.
 */
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout;
using System.ComponentModel.Design;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
namespace Torradex.Winform.Contorls.Components
{
    /// <summary>
    /// Derives from Component, so it has no window of its own; everything on screen is the
    /// AutoCompleteControl it creates and adds to ContainerControl.
    /// </summary>
    public class AutoComplete : Component
    {
        /// <summary>
        /// Assigned only in the constructor, so the property wrappers below forward to it without
        /// null checks.
        /// </summary>
        private AutoCompleteControl autoCompleteControl1;
        private int _maxCacheCount = 10;
        private int _popupFormWidth = 0;
        /// <summary>查询结果缓存数量</summary>
        [DefaultValue(10)]
        public int CacheResultsCount
        {
            get { return _maxCacheCount; }
            set { _maxCacheCount = value; }
        }
       
        /// <summary>实现AutoComplete的最少输入字数，默认为0，输入的字数大于此时执行Query。</summary>
        [DefaultValue(0)]
        public int MinCharacters { get; set; } = 0;

        /// <summary>查询窗口宽度</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int PopupFormWidth
        {
            // Reads the popup's live width. Assigning EditControl resets it to that control's
            // width, and a smaller value is then raised by the MinimumSize set there.
            get { return this.autoCompleteControl1.Width; }
            set { this.autoCompleteControl1.Width = value; }
        }

        /// <summary>查询窗口头部标题文本</summary>
        [DefaultValue("")]
        public string HeaderText
        {
            // The header text is kept as the popup's Text; SetBounds adds 21 px of height when it
            // is non-empty.
            get { return this.autoCompleteControl1.Text; }
            set { this.autoCompleteControl1.Text = value; }
        }

        /// <summary>查询窗口底部文本</summary>
        [DefaultValue("")]
        public string FooterText
        {
            // SetBounds adds 24 px of height when this is non-empty.
            get { return this.autoCompleteControl1.FooterText; }
            set { this.autoCompleteControl1.FooterText = value; }
        }

        /// <summary>数据源显示的列名</summary>
        [DefaultValue("")]
        public string TextField
        {
            get { return this.autoCompleteControl1.DisplayMember; }
            set { this.autoCompleteControl1.DisplayMember = value; }
        }

        /// <summary>数据源对应值的列名</summary>
        [DefaultValue("")]
        public string ValueField
        {
            get { return this.autoCompleteControl1.ValueMember; }
            set { this.autoCompleteControl1.ValueMember = value; }
        }

        /// <summary>用来进行自动完成的Winform编辑框或者下拉控件。MaskTextBox\TextBox\MemoEdit\GridLookUpEdit\RichTextControl</summary>
        [DefaultValue("")]
        public Control EditControl
        {
            get { return _editControl; }
            set
            {
                // Detaches from the previous edit control first so its handlers are not left
                // attached twice; the same control again keeps them.
                if (_editControl != null && value != _editControl)
                {
                    _editControl.DoubleClick -= EditControl_DoubleClick;
                    _editControl.PreviewKeyDown -= EditControl_PreviewKeyDown;
                    _editControl.Leave -= EditControl_Leave;
                    if (autoCompleteControl1.Parent != null)
                    {
                        autoCompleteControl1.Parent.Controls.Remove(autoCompleteControl1);
                    }
                }
                // Assigning the current control again does nothing; assigning null detaches the
                // old one and then returns, leaving no popup parent.
                if (value != _editControl)
                {
                    _editControl = value;
                    if (_editControl == null)
                        return;
                    // The popup starts as wide as the edit control, and MinimumSize keeps it from
                    // getting narrower: a 180 px text box gives a popup at least 180 px wide.
                    this.autoCompleteControl1.Width = _editControl.Width;
                    this.autoCompleteControl1.MinimumSize = new Size(_editControl.Width, 0);
                   
                    _editControl.PreviewKeyDown += EditControl_PreviewKeyDown;
                    _editControl.DoubleClick += EditControl_DoubleClick;
                    _editControl.Leave += EditControl_Leave;
                    // The popup is added only if a container is already known, so ContainerControl
                    // (or the designer site) must be set before EditControl, since its setter only
                    // stores the value.
                    if (ContainerControl != null)
                    {
                        ContainerControl.Controls.Add(autoCompleteControl1);
                    }
                }

            }
        }

        [Description("获取或设置一个值，通过该值指示此 GuideTip 的父控件")]
        [DefaultValue(null)]
        public ContainerControl ContainerControl
        {
            [UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
            [UIPermission(SecurityAction.InheritanceDemand, Window = UIPermissionWindow.AllWindows)]
            get { return parentControl; }
            set
            {
                if (value != parentControl)
                {
                    parentControl = value;
                }
            }
        }

        /// <summary>
        /// In the designer, the root component becomes the container when it is a ContainerControl
        /// such as a Form, so ContainerControl need not be set by hand.
        /// </summary>
        public override ISite Site
        {
            set
            {
                base.Site = value;
                if (value != null)
                {
                    IDesignerHost host = value.GetService(typeof(IDesignerHost)) as IDesignerHost;

                    if (host != null)
                    {
                        IComponent rootComponent = host.RootComponent;

                        if (rootComponent is ContainerControl)
                        {
                            parentControl = (ContainerControl)rootComponent;
                        }
                    }
                }
            }
        }


        /// <summary>当输入字数大于MinCharacters且缓存中没有结果时，执行查询事件，查询结果加入缓存，请把数据源赋值给DataSource。</summary>
        public event EventHandler<AutoCompleteQueryEventArgs> Query;
        /// <summary>
        /// This event and ItemDoubleClick are raised again with this component as sender, not the
        /// popup.
        /// </summary>
        public event EventHandler<AutoCompleteItemEventArgs> ItemSelected;
        public event EventHandler<AutoCompleteItemEventArgs> ItemDoubleClick;

        private System.ComponentModel.IContainer components = null;
        public AutoComplete()
        {
            // Created before anything else, because every popup-backed property and handler
            // dereferences it.
            autoCompleteControl1 = new AutoCompleteControl(this);
          
            this.InitializeComponent();

            this.autoCompleteControl1.ItemSelected += autoCompleteControl1_Selected;
            this.autoCompleteControl1.ItemDoubleClick += autoCompleteControl1_ItemDoubleClick;

            // The keys are lower-cased query texts. An entry is added for each completed query
            // whose DataSource is not null.
            _cache = new Dictionary<string, object>();
        }
        protected override void Dispose(bool disposing)
        {
            // The timer is registered in components, so disposing them also disposes the timer.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        private Keys _lastPressKey;
        /// <summary>
        /// Text seen at the last handled tick. It is set to null to force the next tick to treat
        /// the text as changed.
        /// </summary>
        private string _lastInputText;

        private Control _editControl;

        private Dictionary<string, object> _cache;


        private ContainerControl parentControl;
        /// <summary>
        /// The 400 ms interval works as a debounce: each typing key restarts it, so a lookup runs
        /// only after typing pauses that long.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            //
            // timer1
            // 
            this.timer1.Interval = 400;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            //
            // backgroundWorker1
            //
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);

        }


        /// <summary>
        /// Places the popup directly under the edit control and sizes it to its items.
        /// </summary>
        private void SetBounds()
        {
            if (_editControl != null)
            {
                Point location = new Point(_editControl.Left, _editControl.Bottom);
                // Left and Bottom are in the edit control's parent coordinates. When the popup
                // lives in another parent, such as the form while the edit sits in a panel, the
                // point is converted through screen coordinates.
                if (_editControl.Parent != null && autoCompleteControl1.Parent != null && _editControl.Parent != autoCompleteControl1.Parent)
                {
                    location = autoCompleteControl1.Parent.PointToClient(_editControl.Parent.PointToScreen(location));
                }
                this.autoCompleteControl1.Location = location;

                // Example: 5 items with ItemHeight 20 give 104 px, plus 21 with a header and 24
                // with a footer, giving 149 px.
                int totalHeight = autoCompleteControl1.ItemsCount * autoCompleteControl1.ItemHeight + 4;
                if (!string.IsNullOrEmpty(HeaderText))
                {
                    totalHeight += 21;
                }
                if (!string.IsNullOrEmpty(FooterText))
                {
                    totalHeight += 24;
                }
                this.autoCompleteControl1.Height = totalHeight;
                // Keeps the popup drawn above sibling controls in the container that would
                // otherwise cover it.
                this.autoCompleteControl1.BringToFront();
            }
        }
        /// <summary>
        /// An empty list hides the popup rather than showing an empty box. Cache hits, query
        /// completion and double-click all go through here.
        /// </summary>
        private void Show()
        {
            if (autoCompleteControl1.ItemsCount > 0)
            {
                SetBounds();
                autoCompleteControl1.Show();
            }
            else
            {
                autoCompleteControl1.Hide();
            }
        }

        public void Hide()
        {
            autoCompleteControl1.Hide();
        }
        private void autoCompleteControl1_Selected(object sender, AutoCompleteItemEventArgs e)
        {
            if (ItemSelected != null)
                ItemSelected(this, e);
        }

        private void autoCompleteControl1_ItemDoubleClick(object sender, AutoCompleteItemEventArgs e)
        {
            if (ItemDoubleClick != null)
                ItemDoubleClick(this, e);
        }

        private void EditControl_Leave(object sender, EventArgs e)
        {
            // The popup stays open while the mouse is over it, so clicking an item is not
            // cancelled by the edit control losing focus first.
            // Without a container the popup is not on screen at all and is simply hidden.
            if (autoCompleteControl1.Visible && (autoCompleteControl1.Parent == null || !autoCompleteControl1.Bounds.Contains(autoCompleteControl1.Parent.PointToClient(Cursor.Position))))
            {
                autoCompleteControl1.Hide();
            }
        }




        /// <summary>
        /// Only typing keys restart the timer. Escape, Up, Down and Return act on the popup and
        /// never start a lookup.
        /// </summary>
        private void EditControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {

            _lastPressKey = e.KeyCode;
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    autoCompleteControl1.Hide();
                    break;
                case Keys.Up:
                    // The selection is kept within 0 and ItemsCount - 1: Up at index 0 and Down on
                    // the last item do nothing.
                    if (autoCompleteControl1.Visible && autoCompleteControl1.SelectedIndex > 0)
                        autoCompleteControl1.SelectedIndex--;
                    break;
                case Keys.Down:
                    if (autoCompleteControl1.Visible && autoCompleteControl1.SelectedIndex < autoCompleteControl1.ItemsCount - 1)
                        autoCompleteControl1.SelectedIndex++;
                    break;
                case Keys.Return:
                    if (autoCompleteControl1.Visible)
                        autoCompleteControl1.OnSelected();

                    break;
                default:
                    // Stopping before starting resets the countdown, so rapid keystrokes keep
                    // postponing the tick.
                    timer1.Stop();
                    timer1.Start();
                    break;
            }
        }

        /// <summary>
        /// Shows the items already loaded again without querying.
        /// </summary>
        private void EditControl_DoubleClick(object sender, EventArgs e)
        {
            Show();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (_editControl != null)
            {
                if (_editControl.Text != _lastInputText)
                {
                    _lastInputText = _editControl.Text;
                    // With MinCharacters 2, "ab" (length 2) hides the popup, while "abc" is looked
                    // up.
                    if (_lastInputText.Length > MinCharacters)
                    {
                        // Lower-casing lets "ABC" and "abc" share one cache entry, and Query
                        // handlers always receive lower case.
                        string queryText = _lastInputText.ToLower();
                        if (_cache.ContainsKey(queryText))
                        {
                            autoCompleteControl1.DataSource = _cache[queryText];
                            Show();
                        }
                        else if (Query != null)
                        {
                            if (!backgroundWorker1.IsBusy)
                            {
                                backgroundWorker1.RunWorkerAsync(queryText);
                            }
                            else
                            {
                                // Text typed while a query runs is not handled yet: a later tick
                                // queries it once that query is done.
                                _lastInputText = null;
                            }
                            // The timer is left running here. The completion handler stops it
                            // unless text is still waiting, and a later tick with unchanged text
                            // stops it too.
                            return;
                        }
                    }
                    else
                    {
                        autoCompleteControl1.Hide();
                    }
                }
            }
            // Reached when the text is unchanged, too short, found in the cache or has no Query
            // handler, so ticking ends until the next key.
            timer1.Stop();
        }
        private System.Windows.Forms.Timer timer1;
       
        /// <summary>
        /// Runs on a worker thread, so Query handlers run off the UI thread and must not touch
        /// controls directly. The filled args are passed to the completion handler through
        /// e.Result.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            AutoCompleteQueryEventArgs args = new AutoCompleteQueryEventArgs(e.Argument.ToString());
            Query(this, args);
            e.Result = args;
        }
        /// <summary>
        /// Runs back on the UI thread, because the worker was started from the timer tick there. A
        /// Query exception is rethrown here.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                throw e.Error;
            }
            var args = e.Result as AutoCompleteQueryEventArgs;
            // A null DataSource is not cached, so the same text reaches Query again next time.
            if (args.DataSource != null)
            {
                _cache.Add(args.Text, args.DataSource);
                this.autoCompleteControl1.DataSource = args.DataSource;
                // A data source with no items is cached but hides the popup.
                if (autoCompleteControl1.ItemsCount > 0)
                {
                    Show();
                    StopUnlessWaiting();
                    return;
                }
            }
            autoCompleteControl1.Hide();
            StopUnlessWaiting();

        }
        private System.ComponentModel.BackgroundWorker backgroundWorker1;

        /// <summary>
        /// Stops the timer unless text typed during the query still waits for its own query.
        /// </summary>
        private void StopUnlessWaiting()
        {
            // After text arrives during a busy query, _lastInputText is null and this comparison
            // fails. The timer keeps ticking, and the next tick sees changed text and starts its
            // query.
            if (_editControl == null || _editControl.Text == _lastInputText)
            {
                timer1.Stop();
            }
        }
    }
    /// <summary>
    /// AutoComplete Query event arguments
    /// </summary>
    public class AutoCompleteQueryEventArgs : EventArgs
    {
        private string _text;
        /// <summary>
        /// Internal, so only this component creates query arguments; text holds the lower-cased
        /// input.
        /// </summary>
        internal AutoCompleteQueryEventArgs(string text)
        {
            _text = text;
        }

        /// <summary>输入的文本，不区分大小写，全部为小写</summary>
        public string Text { get { return _text; } }

        /// <summary>返回值、设置缓存的数据，可以直接接设置为数据库的数据集。</summary>
        public object DataSource { internal get; set; }
    }
    /// <summary>
    /// AutoComplete Item selected event arguments
    /// </summary>
    public class AutoCompleteItemEventArgs : EventArgs
    {
        /// <summary>被选中的项的文本</summary>
        public string Text { get; internal set; }
        /// <summary>被选中的项的值</summary>
        public object Value { get; internal set; }
        /// <summary>选中的值对应的数据源中的对象</summary>
        public object Current { get; internal set; }
    }
}
