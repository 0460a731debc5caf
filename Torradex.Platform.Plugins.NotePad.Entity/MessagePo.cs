/*
 * Holds three identifiers that tie a message to a user and a note, and copies them to and from
 * attributes of a single XML element through the XmlOperation helpers. WriteXml and ReadXml use
 * the same attribute names, UserId, NoteId and MessageId, so an element written by one can be read
 * back by the other.
 */
using System.Xml;
using Torradex.Xml;

namespace Torradex.Platform.Plugins.NotePad.Entity
{
    public class MessagePo
    {
        #region Member variable
        
        private int _userId;
        private string _noteId;
        private int _messageId;
        
        #endregion

        #region Property

        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        
        public string NoteId
        {
            get { return _noteId; }
            set { _noteId = value; }
        }
        
        public int MessageId
        {
            get { return _messageId; }
            set { _messageId = value; }
        }
        
        #endregion

        #region Public method
        
        /// <summary>
        /// Write message po to xml.
        /// </summary>
        public void WriteXml(XmlDocument xmlDoc, XmlElement curNode)
        {
            // Each field is written as its own attribute on curNode, and xmlDoc is passed on to
            // the helper. The caller must supply curNode, because this method does not create the
            // element.
            XmlOperation.CreateIntegerAttrib(xmlDoc, curNode, "UserId", _userId);
            XmlOperation.CreateStringAttrib(xmlDoc, curNode, "NoteId", _noteId, true);
            XmlOperation.CreateIntegerAttrib(xmlDoc, curNode, "MessageId", _messageId);
        }
        
        /// <summary>
        /// Read message po from xml.
        /// </summary>
        public void ReadXml(XmlElement curNode)
        {
            // The fields are passed by ref, so the helpers write the values straight into this
            // instance instead of returning them.
            XmlOperation.ReadIntegerAttrib(curNode, "UserId", ref _userId);
            XmlOperation.ReadStringAttrib(curNode, "NoteId", ref _noteId, true);
            XmlOperation.ReadIntegerAttrib(curNode, "MessageId", ref _messageId);
        }
        
        #endregion
    }
}
