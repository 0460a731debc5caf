/*
 * Carries a source id and the loaded data for a DockPanelControl data-load event; the params
 * argument array becomes the initial data source, which handlers may replace through the public
 * setter.
 */
using System;

namespace Torradex.Winform.Contorls.Loader
{
    /// <summary>
    /// 表示DockPanelControl控件加载数据事件参数
    /// </summary>
    public class DockPanelControlLoadDataEventArgs : EventArgs
    {
        private object m_dataSource;
        internal DockPanelControlLoadDataEventArgs(string sourceId, params object[] arguments)
        {
            // The whole array is stored, not its first element; with no extra arguments it is an
            // empty array.
            this.m_dataSource = arguments;
            this.SourceId = sourceId;
        }

        /// <summary>
        /// 数据源ID
        /// </summary>
        public string SourceId
        {
            get;
            private set;
        }

        /// <summary>
        /// 当前加载的数据
        /// </summary>
        public object DataSource
        {
            get { return this.m_dataSource; }
            set { this.m_dataSource = value; }
        }
    }

}
