/*
 * A WinForms user control that runs the handlers subscribed to its LoadData event, either inline
 * or on a BackgroundWorker. While the background run is in progress, a semi-transparent overlay
 * covers the control. GetData raises the event synchronously, then records the source id and
 * arguments and calls OnExecCompleted. The async path packs the delegate, event args, id and
 * arguments into one array. DoWork unpacks that array and invokes the delegate, and
 * RunWorkerCompleted hides the overlay, stores the id and arguments, and then calls
 * OnExecCompleted. RefreshData replays the last stored id and arguments through either path.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torradex.Winform.Contorls.Loader
{
    /// <summary>
    /// 自定义容器
    /// </summary>
    public class LoadPanelContainer : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// 源控件ID
        /// </summary>
        public string SourceId
        {
            get { return _sourceId; }
        }

        /// <summary>
        /// 参数数组
        /// </summary>
        protected internal object[] Arguments
        {
            get { return _arguments; }
        }

        private System.ComponentModel.IContainer components = null;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Starts empty so RefreshData does nothing until a first load has completed.
        /// </summary>
        private string _sourceId = string.Empty;
        private MyOpaqueLayer.OpacityLayer opacityLayer1;
        private object[] _arguments = new object[] { };
        public LoadPanelContainer()
        {
            InitializeComponent();
        }

        private void DockPanelControl_Load(object sender, EventArgs e)
        {

        }

        #region 重写
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 初始化控件
        private void InitializeComponent()
        {
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.opacityLayer1 = new MyOpaqueLayer.OpacityLayer();
            this.SuspendLayout();
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // opacityLayer1
            // 
            this.opacityLayer1.Alpha = 125;
            this.opacityLayer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.opacityLayer1.Location = new System.Drawing.Point(0, 0);
            this.opacityLayer1.Name = "opacityLayer1";
            this.opacityLayer1.Size = new System.Drawing.Size(265, 398);
            this.opacityLayer1.TabIndex = 0;
            this.opacityLayer1.Text = "opacityLayer1";
            this.opacityLayer1.Visible = false;
            // 
            // DockPanelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.opacityLayer1);
            this.Name = "DockPanelControl";
            this.Size = new System.Drawing.Size(265, 398);
            this.Load += new System.EventHandler(this.DockPanelControl_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region 添加加载数据事件
        /// <summary>
        /// 加载数据，编写窗体具体数据
        /// </summary>
        public event EventHandler<DockPanelControlLoadDataEventArgs> LoadData;
        #endregion
        #region 公共方法
        #region 加载数据
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="arguments">参数数组</param>
        [Description("加载数据")]
        public virtual void GetData(string sourceId, params object[] arguments)
        {
            // A null or empty id, or no subscribers, makes this a no-op; the id is stored only
            // after the handlers return, so a throwing handler leaves the previous id and
            // arguments in place for RefreshData.
            if (!string.IsNullOrEmpty(sourceId) && LoadData != null)
            {
                DockPanelControlLoadDataEventArgs eArgs = new DockPanelControlLoadDataEventArgs(sourceId, arguments);
                OnLoadData(eArgs);
                _sourceId = sourceId;
                _arguments = arguments;
                OnExecCompleted(eArgs);

            }
        }
        /// <summary>
        /// 异步加载数据，开启线程调用
        /// </summary>
        /// <param name="arguments">参数数组</param>
        [Description("采用异步执行加载数据")]
        public virtual void GetDataAsync(string sourceId, params object[] arguments)
        {
            // Unlike GetData, sourceId is not checked here, so after a run without error a null or
            // empty id can be stored in _sourceId.
            if (LoadData != null)
            {
                DockPanelControlLoadDataEventArgs eArgs = new DockPanelControlLoadDataEventArgs(sourceId, arguments);
                GetDataAsync(new Action<DockPanelControlLoadDataEventArgs>(OnLoadData), eArgs, sourceId, arguments);
            }
        }
        #endregion



        #region 异步执行
        /// <summary>
        /// 执行指定参数
        /// </summary>
        /// <param name="method">指定执行方法</param>
        /// <param name="e">结果参数</param>
        [Description("采用异步执行指定方法")]
        public virtual void GetDataAsync(Delegate method, System.EventArgs e, string sourceId, params object[] arguments)
        {
            // A call made while a run is still in progress is dropped without notice; nothing is
            // queued.
            if (!backgroundWorker1.IsBusy)
            {
                // The overlay stays on top for the whole run and is hidden again in
                // RunWorkerCompleted, whatever the outcome.
                opacityLayer1.Visible = true;
                opacityLayer1.BringToFront();
                // The order of this array is the contract with backgroundWorker1_DoWork, which
                // reads indices 0 to 3 by position.
                object[] workArguments = new object[] { method, e, sourceId, arguments };
                backgroundWorker1.RunWorkerAsync(workArguments);
            }
        }
        #endregion

        #region 刷新显示信息
        /// <summary>
        /// 刷新显示信息
        /// </summary>
        [Description("刷新数据")]
        public virtual void RefreshData(bool isAsync)
        {
            if (!string.IsNullOrEmpty(_sourceId))
            {
                if (isAsync)
                {
                    GetDataAsync(_sourceId, _arguments);
                }
                else
                {
                    GetData(_sourceId, _arguments);
                }

            }
        }
        #endregion
        #endregion


        #region 保护方法
        protected virtual void OnLoadData(DockPanelControlLoadDataEventArgs e)
        {
            // Invoked without a null check; both public callers check LoadData for null first.
            LoadData(this, e);
        }
        /// <summary>
        /// Empty hook for derived classes; in the async path it is called from RunWorkerCompleted,
        /// and only when there is no error and no cancellation.
        /// </summary>
        protected virtual void OnExecCompleted(EventArgs e)
        {

        }
        #endregion

        #region 线程处理
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            object[] workArguments = e.Argument as object[];
            Delegate method = workArguments[0] as Delegate;
            EventArgs eArgs = workArguments[1] as EventArgs;
            string sourceId = (string)workArguments[2];
            object[] arguments = (object[])workArguments[3];
            // This runs on a worker thread, so LoadData handlers must not touch controls directly;
            // an exception from a handler comes out of DynamicInvoke wrapped in a
            // TargetInvocationException and reaches RunWorkerCompleted as e.Error.
            method.DynamicInvoke(eArgs);
            // The id and arguments travel back in Result so that the fields are assigned in the
            // completion handler, not on the worker thread.
            e.Result = new object[] { sourceId, arguments, eArgs };
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {

            opacityLayer1.Visible = false;
            if (e.Error != null)
            {
                // The handler's exception goes to the application's UI-thread exception handling
                // rather than being lost (a rethrow here is swallowed under Mono).
                Application.OnThreadException(e.Error);
            }
            else if (!e.Cancelled)
            {
                object[] result = e.Result as object[];
                // These fields change only here and in GetData, so RefreshData always repeats the
                // most recent load that finished without error.
                _sourceId = (string)result[0];
                _arguments = (object[])result[1];
                OnExecCompleted(result[2] as EventArgs);
            }

        }
        #endregion
    }
}
