/*
 * Maps a notice to the Notice_Notice table, with View_Notice_Notice as its read view. It adds
 * title, content, comment permission, submitter, receivers, an in-use flag, a read flag and a list
 * of comments to the base fields. The constructor creates the comment list empty; nothing here
 * fills it or ties its entries' NoticeId to this notice's Id. CheckData throws on the first
 * missing required field and leaves Comments, CanComment, InUse and HasRead unchecked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
namespace Torradex.Platform.Plugins.Notice.Entity
{
    /// <summary>
    /// Class NoticePo .
    /// </summary>
    [DataContract]
    public class NoticePo : BasePo
    {
        /// <summary>
        /// Starts Comments as an empty list so callers can add to it at once.
        /// DataContractSerializer skips constructors, so a deserialized notice holds null here when
        /// the payload has no list.
        /// </summary>
        public NoticePo()
        {
            _comments = new List<CommentPo>();
        }

        #region Properties.

        private string _title;
        [DataMember()]
        [DisplayName("公告标题")]
        public string Title { get { return _title; } set { _title = value; } }

        private string _content;
        [DataMember()]
        [DisplayName("公告内容")]
        public string Content { get { return _content; } set { _content = value; } }

        private short _canComment;
        [DataMember()]
        [DisplayName("允许评论")]
        public short CanComment { get { return _canComment; } set { _canComment = value; } }

        private int _submitPersion;
        [DataMember()]
        [DisplayName("公告发布人")]
        public int SubmitPersion { get { return _submitPersion; } set { _submitPersion = value; } }

        private string _receivePersons;
        [DataMember()]
        [DisplayName("公告接收人")]
        public string ReceivePersons { get { return _receivePersons; } set { _receivePersons = value; } }

        private List<CommentPo> _comments;
        [DataMember()]
        [DisplayName("评论列表")]
        public List<CommentPo> Comments { get { return _comments; } set { _comments = value; } }


        /// <summary>
        /// Starts at 1 for a new notice, matching CommentPo's default.
        /// </summary>
        private short _inUse = 1;
        [DataMember()]
        [DisplayName("删除标识")]
        public short InUse { get { return _inUse; } set { _inUse = value; } }

        private bool _hasRead = false;
        [DataMember()]
        [DisplayName("已读")]
        public bool HasRead { get { return _hasRead; } set { _hasRead = value; } }

        #endregion Properties.

        #region Length

        public static int TitleLength { get { return 100; } }
        public static int ContentLength { get { return 16; } }

        #endregion

        #region ColumnName
        public static string ColEntId { get { return "EntId"; } }
        public static string ColTitle { get { return "Title"; } }
        public static string ColContent { get { return "Content"; } }
        public static string ColCanComment { get { return "CanComment"; } }
        public static string ColSubmitPersion { get { return "SubmitPersion"; } }
        public static string ColInUse { get { return "InUse"; } }
        public static string ColHasRead { get { return "HasRead"; } }

        #endregion ColumnName

        #region Other Functions.

        public static string TableName
        {
            get { return "Notice_Notice"; }
        }

        public static string ViewName
        {
            get { return "View_Notice_Notice"; }
        }

        /// <summary>
        /// Order matters only for which message is thrown. EntId and SubmitPersion must be nonzero,
        /// and Title, Content and ReceivePersons must each hold a non-whitespace character. A
        /// notice with Title "Hi" and Content " " fails on the content check before the submitter
        /// is looked at.
        /// </summary>
        public override void CheckData()
        {
            base.CheckData();

            if (EntId == 0)
            {
                throw new Exception("企业Id不能为空！");
            }
            if (String.IsNullOrWhiteSpace(Title))
            {
                throw new Exception("标题不能为空！");
            }
            if (String.IsNullOrWhiteSpace(Content))
            {
                throw new Exception("内容不能为空！");
            }
            if (SubmitPersion == 0)
            {
                throw new Exception("公告发布人不能为空！");
            }
            if (String.IsNullOrWhiteSpace(ReceivePersons))
            {
                throw new Exception("公告接收人不能为空！");
            }

        }

        #endregion Other Functions.
    }
}
