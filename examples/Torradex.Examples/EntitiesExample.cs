using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using DevExpress.UserSkins;
using Torradex.Platform.Plugins.NotePad.Entity;
using Torradex.Platform.Plugins.Notice.Entity;

namespace Torradex.Examples
{
    static partial class Program
    {
        /// <summary>Writes a note and a notice to XML and reads them back.</summary>
        static partial void Entities(string[] args)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement element = doc.CreateElement("Note");
            doc.AppendChild(element);
            new NotePo { Guid = "n-1", Title = "Shopping", Context = "milk, bread", State = (int)NotePo.NoteState.Complete }.WriteXml(doc, element);
            Console.WriteLine("note xml:    " + doc.OuterXml);
            NotePo note = new NotePo();
            // The note is read back from the same element it was written to.
            note.ReadXml(element);
            Console.WriteLine("note read:   {0} '{1}' '{2}' state {3}", note.Guid, note.Title, note.Context, note.State);

            NoticePo notice = new NoticePo { EntId = 1, Title = "Holiday", Content = "Office closed on Friday", SubmitPersion = 7, ReceivePersons = "8,9" };
            notice.Comments.Add(new CommentPo { EntId = 1, NoticeId = 1, CreateUser = 8, Content = "Thanks" });
            // The check runs before serializing, so only a notice that passes it is written.
            notice.CheckData();
            DataContractSerializer serializer = new DataContractSerializer(typeof(NoticePo));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, notice);
            Console.WriteLine("notice xml:  " + System.Text.Encoding.UTF8.GetString(stream.ToArray()));
            // The stream is rewound because writing left it at the end.
            stream.Position = 0;
            NoticePo read = (NoticePo)serializer.ReadObject(stream);
            // Comments[0] relies on the one comment surviving the round trip.
            Console.WriteLine("notice read: '{0}' '{1}' to {2}, {3} comment(s): '{4}'", read.Title, read.Content, read.ReceivePersons, read.Comments.Count, read.Comments[0].Content);

            // A notice with only EntId set fails the check, and its message is printed.
            try { new NoticePo { EntId = 1 }.CheckData(); }
            catch (Exception ex) { Console.WriteLine("check:       " + ex.Message); }

            ExtendSkins skins = new ExtendSkins();
            foreach (string[] info in new[] { skins.SkinInfo1, skins.SkinInfo2, skins.SkinInfo3, skins.SkinInfo4, skins.SkinInfo5, skins.SkinInfo6 })
                Console.WriteLine("skin:        " + info[0]);
        }
    }
}
