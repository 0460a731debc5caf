/*
 * Maps one comment on a notice to the Notice_Comment table, with View_Notice_Comment as its read
 * view. It adds the notice id, author, text and an in-use flag to the base fields. CheckData
 * throws on the first required field that is missing.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torradex.Platform.Plugins.Notice.Entity
{
	/// <summary> 
	/// CommentPo object for table [Notice_Comment] .
	/// </summary>
	[DataContract]
	public class CommentPo : BasePo
	{

		#region Properties.		

		private int _noticeId;
		/// <summary> 公告Id </summary>
		[DataMember()]
		[DisplayName("公告Id")]
		public int NoticeId { get { return _noticeId; } set { _noticeId = value; } }

		/// <summary>
		/// Author as an int id, kept apart from the inherited string CreatedBy.
		/// </summary>
		private int _createUser;
		/// <summary> 评论人 </summary>
		[DataMember()]
		[DisplayName("评论人")]
		public int CreateUser { get { return _createUser; } set { _createUser = value; } }

		private string _content;
		/// <summary> 评论内容 </summary>
		[DataMember()]
		[DisplayName("评论内容")]
		public string Content { get { return _content; } set { _content = value; } }

		/// <summary>
		/// Starts at 1 for a new comment.
		/// </summary>
		private short _inUse = 1;
		/// <summary> 删除标识 </summary>
		[DataMember()]
		[DisplayName("删除标识")]
		public short InUse { get { return _inUse; } set { _inUse = value; } }

		#endregion Properties.

		#region Length

		
		public static int ContentLength { get { return 16; } }

		#endregion

		#region ColumnName
		public static string ColEntId { get { return "EntId"; } }
		public static string ColNoticeId { get { return "NoticeId"; } }
		public static string ColCreateUser { get { return "CreateUser"; } }
		public static string ColContent { get { return "Content"; } }
		public static string ColInUse { get { return "InUse"; } }

		#endregion ColumnName

		#region Other Functions.

		public static string TableName
		{
			get { return "Notice_Comment"; }
		}

		public static string ViewName
		{
			get { return "View_Notice_Comment"; }
		}

		/// <summary>
		/// Checks in a fixed order and throws a plain Exception on the first failure, so only one
		/// problem is reported per call. EntId, NoticeId and CreateUser count as missing only when
		/// they are 0, so a negative id passes. Content fails when it is null, empty or only
		/// whitespace, for example "  ".
		/// </summary>
		public override void CheckData()
		{
			base.CheckData();

			if (EntId == 0)
			{
				throw new Exception("企业Id不能为空！");
			}
            if (String.IsNullOrWhiteSpace(Content))
            {
                throw new Exception("评论内容不能为空！");
            }
            if (NoticeId == 0)
            {
                throw new Exception("公告Id不能为空！");
            }
            if (CreateUser == 0)
            {
                throw new Exception("评论人不能为空！");
            }
            
		}

		#endregion Other Functions.
	}
}
