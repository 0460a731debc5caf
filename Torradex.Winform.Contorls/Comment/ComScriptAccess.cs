using System.Runtime.InteropServices;

namespace Torradex.Winform.Contorls.Comment
{
    /// <summary>
    /// The object the comment page's script reaches as window.external (CommentControl's ObjectForScripting): it hands
    /// the page's quote and image preview requests back to the control.
    /// </summary>
    [ComVisible(true)]
    public class ComScriptAccess
    {
        private readonly CommentControl _owner;

        internal ComScriptAccess(CommentControl owner)
        {
            _owner = owner;
        }

        /// <summary>The page's quote link: the comment goes into the editor to be answered.</summary>
        public void QuoteComment(string commentId, string content, string groupName)
        {
            _owner.QuoteComment(commentId, content, groupName);
        }

        /// <summary>A double-clicked picture of the page (its file URL) is opened.</summary>
        public void PreviewImage(string imgfile)
        {
            _owner.PreviewImage(imgfile);
        }
    }
}
