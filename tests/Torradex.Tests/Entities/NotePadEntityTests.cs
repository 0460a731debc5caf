using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Torradex.Platform.Plugins.NotePad.Entity;
using Xunit;

namespace Torradex.Tests.Entities
{
    public class NotePadEntityTests
    {
        [Fact]
        public void NoteAndMessageSurviveAnXmlRoundTrip()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement noteNode = doc.CreateElement("Note");
            XmlElement messageNode = doc.CreateElement("Message");
            DateTime execute = new DateTime(2026, 3, 4, 10, 15, 30);
            new NotePo { Guid = "g", Title = "T", Context = "", Execute = execute, State = 1 }.WriteXml(doc, noteNode);
            new MessagePo { UserId = 5, NoteId = "g", MessageId = 9 }.WriteXml(doc, messageNode);

            NotePo note = new NotePo { Context = "old" };
            note.ReadXml(noteNode);
            MessagePo message = new MessagePo();
            message.ReadXml(messageNode);

            Assert.Equal(new object[] { "g", "T", "", execute, 1 }, new object[] { note.Guid, note.Title, note.Context, note.Execute, note.State });
            Assert.Equal(new object[] { 5, "g", 9 }, new object[] { message.UserId, message.NoteId, message.MessageId });
        }

        [Fact]
        public void ReadingAnElementWithoutAttributesKeepsTheValues()
        {
            XmlElement empty = new XmlDocument().CreateElement("Message");
            MessagePo message = new MessagePo { UserId = 3, NoteId = "n" };
            message.ReadXml(empty);
            Assert.Equal(3, message.UserId);
            Assert.Equal("n", message.NoteId);
        }

        [Fact]
        public void NoteCrossesTheDataContractSerializer()
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(NotePo));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, new NotePo { Guid = "g", Title = "T", CreateTime = new DateTime(2025, 1, 2, 3, 4, 5) });
            stream.Position = 0;
            NotePo read = (NotePo)serializer.ReadObject(stream);
            Assert.Equal("T", read.Title);
            Assert.Equal(new DateTime(2025, 1, 2, 3, 4, 5), read.CreateTime);
        }
    }
}
