using System.Xml;

namespace Torradex.Xml
{
    /// <summary>
    /// Writes and reads the attributes of an XML element.
    /// </summary>
    public static class XmlOperation
    {
        /// <summary>
        /// A null value is skipped unless writeEmpty, which writes it as an empty attribute; an
        /// empty string is always written.
        /// </summary>
        public static void CreateStringAttrib(XmlDocument xmlDoc, XmlElement curNode, string name, string value, bool writeEmpty)
        {
            if (value == null && !writeEmpty)
                return;
            XmlAttribute attrib = xmlDoc.CreateAttribute(name);
            attrib.Value = value ?? string.Empty;
            curNode.Attributes.Append(attrib);
        }

        public static void CreateIntegerAttrib(XmlDocument xmlDoc, XmlElement curNode, string name, int value)
        {
            CreateStringAttrib(xmlDoc, curNode, name, value.ToString(), true);
        }

        /// <summary>
        /// On false, value keeps what it held; an empty attribute counts as absent unless
        /// readEmpty.
        /// </summary>
        public static bool ReadStringAttrib(XmlElement curNode, string name, ref string value, bool readEmpty)
        {
            if (!curNode.HasAttribute(name))
                return false;
            string text = curNode.GetAttribute(name);
            if (text.Length == 0 && !readEmpty)
                return false;
            value = text;
            return true;
        }

        /// <summary>
        /// value is left unchanged when the attribute is missing or not an integer.
        /// </summary>
        public static bool ReadIntegerAttrib(XmlElement curNode, string name, ref int value)
        {
            int parsed;
            if (!curNode.HasAttribute(name) || !int.TryParse(curNode.GetAttribute(name), out parsed))
                return false;
            value = parsed;
            return true;
        }
    }
}
