/*
 * Event arguments for comment control data loads: the base class keeps the source id and argument
 * array, and this class adds a comment that only internal code can set.
 */
using Torradex.Winform.Contorls.Loader;

namespace Torradex.Winform.Contorls.Comment
{
    public class CommentControlEventArgs : DockPanelControlLoadDataEventArgs
    {
        private CommentVo _comment;

        internal CommentControlEventArgs(string sourceId, params object[] arguments)
            : base(sourceId, arguments)
        { }

        /// <summary>
        /// 当前评论
        /// </summary>
        public CommentVo Comment
        {
            get { return this._comment; }
            internal set { this._comment = value; }
        }
    }
}
