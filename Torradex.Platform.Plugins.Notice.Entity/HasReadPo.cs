/*
 * Records that a user has read a notice, as one row of Notice_HasRead keyed by enterprise, notice
 * and user ids, with View_Notice_HasRead as its read view.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torradex.Platform.Plugins.Notice.Entity
{
	/// <summary> 
	/// HasReadPo object for table [Notice_HasRead] .
	/// </summary>
	[DataContract]
	public class HasReadPo : BasePo
	{

		#region Properties.		

		private int _noticeId;
		/// <summary> 公告Id </summary>
		[DataMember()]
		[DisplayName("公告Id")]
		public int NoticeId { get { return _noticeId; } set { _noticeId = value; } }

		/// <summary>
		/// The reading user's int id, distinct from the inherited CreatedBy string.
		/// </summary>
		private int _userId;
		/// <summary> 阅读用户 </summary>
		[DataMember()]
		[DisplayName("阅读用户")]
		public int UserId { get { return _userId; } set { _userId = value; } }

		#endregion Properties.

		#region ColumnName
		public static string ColEntId { get { return "EntId"; } }
		public static string ColNoticeId { get { return "NoticeId"; } }
		public static string ColUserId { get { return "UserId"; } }
		public static string ColCreateTime { get { return "CreateTime"; } }

		#endregion ColumnName

		#region Other Functions.

		public static string TableName
		{
			get { return "Notice_HasRead"; }
		}

		public static string ViewName
		{
			get { return "View_Notice_HasRead"; }
		}

		/// <summary>
		/// Throws a plain Exception on the first zero among EntId, NoticeId and UserId, in that
		/// order. For example, EntId 3 with NoticeId 0 fails on the notice id and never checks
		/// UserId.
		/// </summary>
		public override void CheckData()
		{
			base.CheckData();
			
			if (EntId == 0)
			{
				throw new Exception("企业Id不能为空！");
			}
            if (NoticeId == 0)
            {
                throw new Exception("公告Id不能为空！");
            }
            if (UserId == 0)
            {
                throw new Exception("用户Id不能为空！");
            }
		}

		#endregion Other Functions.
	}
}
