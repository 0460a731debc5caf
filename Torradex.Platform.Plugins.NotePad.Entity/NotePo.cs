/*
 * Holds one note's identifier, title, text, execute and creation times, and state. It moves this
 * data either through data-contract serialization of its properties or through attributes of an
 * XML element via WriteXml and ReadXml. Both times are stored internally as text and only become
 * DateTime values in the property accessors. As a result, the XML attributes carry the text form,
 * while the data contract sees DateTime values. WriteXml and ReadXml share the same attribute
 * names, so an element that was written can be read back.
 */
using System;
using System.Xml;
using Torradex.Xml;
using System.Runtime.Serialization;

namespace Torradex.Platform.Plugins.NotePad.Entity
{
    [Serializable()]
    [DataContract]
    public class NotePo
    {
        #region Enum declare
        
        /// <summary>
        /// Note state type
        /// </summary>
        /// <remarks>
        /// 0 = UnComplete
        /// 1 = Complete
        /// </remarks>
        public enum NoteState
        {
            UnComplete = 0,
            Complete = 1
        }
        
        #endregion

        #region Member variable
        
        private string _guid = String.Empty;
        private string _title = String.Empty;
        private string _context = String.Empty;
        /// <summary>
        /// Both defaults capture the clock at construction and format it with the current culture,
        /// so a new note starts with its execute time equal to its creation time.
        /// </summary>
        private string _execute = DateTime.Now.ToString();
        private string _createTime = DateTime.Now.ToString();
        private int _state = (int)NoteState.UnComplete;

        #endregion

        #region Property

        [DataMember]
        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        [DataMember]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        [DataMember]
        public string Context
        {
            get { return _context; }
            set { _context = value; }
        }

        [DataMember]
        public DateTime Execute
        {
            // The stored text is parsed with the current culture. Text written under another
            // culture may throw a FormatException or read back as a different date. Because the
            // default ToString omits fractions of a second, setting a value and then getting it
            // returns that value truncated to whole seconds.
            get { return Convert.ToDateTime(_execute); }
            set { _execute = value.ToString(); }
        }

        [DataMember]
        public DateTime CreateTime
        {
            get { return Convert.ToDateTime(_createTime); }
            set { _createTime = value.ToString(); }
        }

        [DataMember]
        public int State
        {
            get { return _state; }
            set { _state = value; }
        }

        #endregion

        #region Public method
        
        /// <summary>
        /// Write note po to xml.
        /// </summary>
        public void WriteXml(XmlDocument xmlDoc, XmlElement curNode)
        {
            XmlOperation.CreateStringAttrib(xmlDoc, curNode, "Guid", _guid, true);
            XmlOperation.CreateStringAttrib(xmlDoc, curNode, "Title", _title, true);
            XmlOperation.CreateStringAttrib(xmlDoc, curNode, "Context", _context, true);
            XmlOperation.CreateStringAttrib(xmlDoc, curNode, "Execute", _execute, true);
            XmlOperation.CreateStringAttrib(xmlDoc, curNode, "CreateTime", _createTime, true);
            XmlOperation.CreateIntegerAttrib(xmlDoc, curNode, "State", _state);
        }
        
        /// <summary>
        /// Read note po from xml.
        /// </summary>
        public void ReadXml(XmlElement curNode)
        {
            XmlOperation.ReadStringAttrib(curNode, "Guid", ref _guid, true);
            XmlOperation.ReadStringAttrib(curNode, "Title", ref _title, true);
            XmlOperation.ReadStringAttrib(curNode, "Context", ref _context, true);
            XmlOperation.ReadStringAttrib(curNode, "Execute", ref _execute, true);
            XmlOperation.ReadStringAttrib(curNode, "CreateTime", ref _createTime, true);
            XmlOperation.ReadIntegerAttrib(curNode, "State", ref _state);
        }
        
        #endregion
    }
}
