using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Torradex.Platform.Plugins.Notice.Entity;
using Xunit;

namespace Torradex.Tests.Entities
{
    public class NoticeEntityTests
    {
        static NoticePo GoodNotice()
        {
            return new NoticePo { EntId = 1, Title = "T", Content = "C", SubmitPersion = 2, ReceivePersons = "3,4" };
        }

        [Fact]
        public void GoodEntitiesPassCheckData()
        {
            GoodNotice().CheckData();
            new CommentPo { EntId = 1, NoticeId = 2, CreateUser = 3, Content = "c" }.CheckData();
            new HasReadPo { EntId = 1, NoticeId = 2, UserId = 3 }.CheckData();
        }

        public static IEnumerable<object[]> BadEntities()
        {
            NoticePo n;
            n = GoodNotice(); n.EntId = 0; yield return new object[] { n, "企业Id不能为空！" };
            n = GoodNotice(); n.Title = " "; yield return new object[] { n, "标题不能为空！" };
            n = GoodNotice(); n.Content = null; yield return new object[] { n, "内容不能为空！" };
            n = GoodNotice(); n.SubmitPersion = 0; yield return new object[] { n, "公告发布人不能为空！" };
            n = GoodNotice(); n.ReceivePersons = ""; yield return new object[] { n, "公告接收人不能为空！" };
            yield return new object[] { new NoticePo(), "企业Id不能为空！" };
            yield return new object[] { new CommentPo { EntId = 1, NoticeId = 2, CreateUser = 3, Content = "\t" }, "评论内容不能为空！" };
            yield return new object[] { new CommentPo { EntId = 1, CreateUser = 3, Content = "c" }, "公告Id不能为空！" };
            yield return new object[] { new CommentPo { EntId = 1, NoticeId = 2, Content = "c" }, "评论人不能为空！" };
            yield return new object[] { new HasReadPo { NoticeId = 2, UserId = 3 }, "企业Id不能为空！" };
            yield return new object[] { new HasReadPo { EntId = 1, UserId = 3 }, "公告Id不能为空！" };
            yield return new object[] { new HasReadPo { EntId = 1, NoticeId = 2 }, "用户Id不能为空！" };
        }

        [Theory]
        [MemberData(nameof(BadEntities))]
        public void CheckDataRejectsTheFirstMissingField(BasePo entity, string message)
        {
            Exception ex = Assert.Throws<Exception>(() => entity.CheckData());
            Assert.Equal(message, ex.Message);
        }

        [Fact]
        public void NoticeWithCommentsCrossesTheDataContractSerializer()
        {
            NoticePo notice = GoodNotice();
            notice.ID = new ID(7, 2);
            notice.Comments.Add(new CommentPo { EntId = 1, NoticeId = 7, CreateUser = 3, Content = "c" });
            DataContractSerializer serializer = new DataContractSerializer(typeof(NoticePo));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, notice);
            stream.Position = 0;
            NoticePo read = (NoticePo)serializer.ReadObject(stream);
            Assert.Equal(new object[] { 7, 2, "T", "3,4" }, new object[] { read.Id, read.Version, read.Title, read.ReceivePersons });
            Assert.Equal("c", Assert.Single(read.Comments).Content);
        }
    }
}
