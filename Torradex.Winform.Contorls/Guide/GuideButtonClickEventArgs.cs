using System;

namespace Torradex.Winform.Contorls.Guide
{
    /// <summary>
    /// Provide step value when guide button clicked.
    /// </summary>
    public class GuideButtonClickEventArgs : EventArgs
    { 
        /// <summary>
        /// Zero until set by the constructor; no range check is made on the value passed.
        /// </summary>
        int _step = 0;

        /// <summary>
        /// Internal so only this library creates the arguments; the step cannot change afterwards.
        /// </summary>
        internal GuideButtonClickEventArgs(int step)
        {
            this._step = step;
        }
        /// <summary>
        /// 步骤，也是指第几个Step对于的向导，相当于第几个表格，第几个按钮对应的东西。
        /// </summary>
        public int Step { get { return _step; } }
    }
}
