using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Runtime.Serialization;
using System.IO;
using System.Globalization;

namespace Torradex.Winform.Contorls.Comment
{
  [DataContract]
    public class CommentVo:IComparer<CommentVo>
    {

        /// <summary>
        /// Only DataMember members go into the JSON, so GroupName and QuoteId are left out, while
        /// the internal CreateTime is written, and DateTime with it.
        /// </summary>
        [DataMember]
        public string Id { get; set; }
        /// <summary>
        /// 评论的内容
        /// </summary>
        [DataMember]
        public string Content { get; set; }

        /// <summary>
        /// 评论人
        /// </summary>
        [DataMember]
        public string UserName { get; set; }
        /// <summary>
        /// 本条评论唯一的键,用于该条评论的填报操作
        /// </summary>
        [DataMember]
        public string FilterKey { get; set; }
        /// <summary>
        /// 帖子的创建时间，仅做了时的格式化
        /// </summary>
        [DataMember]
        internal string CreateTime
        {
            get
            {
                // Times in the current year drop the year, so March 2 at 14:05 shows as "03-02
                // 14:05"; other years add a two-digit year.
                if (_dateTime.Year == DateTime.Now.Year)
                {
                    
                    return _dateTime.ToString("MM-dd HH:mm", CultureInfo.InvariantCulture);
                }

                    return _dateTime.ToString("yy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            }
            set
            {
                // Reads the two forms the getter writes, whatever the culture; throws on null or other
                // text. The short form holds no year or seconds: DateTime, written after it, restores them.
                _dateTime = DateTime.ParseExact(value, new string[] { "MM-dd HH:mm", "yy-MM-dd HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
            }
        }

        private DateTime _dateTime = DateTime.Now;//隐藏值


        /// <summary>
        /// 主体名称
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// 评论创建时间
        /// </summary>
        [DataMember]
        public DateTime DateTime
        {
            get
            {
                return _dateTime;
            }
            set
            {
                _dateTime = value;
            }
        }
        /// <summary>
        /// 所引用的评论
        /// </summary>
        public string QuoteId { get; internal set; }

      internal string GetJsonString()
      {
          DataContractJsonSerializer serializer = new DataContractJsonSerializer(this.GetType());
          using (MemoryStream ms = new MemoryStream())
          {
              serializer.WriteObject(ms, this);
              return Encoding.UTF8.GetString(ms.ToArray());
          }
      }

      int IComparer<CommentVo>.Compare(CommentVo x, CommentVo y)
      {
          // Sorts oldest first; a null argument throws.
          return x.DateTime.CompareTo(y.DateTime);
      }
    }
}
