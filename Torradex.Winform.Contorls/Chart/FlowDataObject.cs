/*
 * Holds the serializable content of a flow chart: a version string and lists of modules and
 * connecting lines, all written under a data contract named root. Both list properties create an
 * empty list the first time they are read, so callers can add items without a null check. A setter
 * can still assign null, and the next read replaces it with a new empty list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torradex.Winform.Contorls.Chart
{
    [DataContract(Name = "root")]
    class FlowDataObject
    {
        string _version = string.Empty;
        [DataMember]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        List<FlowModule> _modules = null;
        [DataMember]
        public List<FlowModule> Modules
        {
            get
            {
                if (_modules == null)
                {
                    _modules = new List<FlowModule>();
                }
                return _modules;
            }
            set { _modules = value; }
        }

        List<FlowLine> _connectingLines = null;
        [DataMember]
        public List<FlowLine> ConnectingLines
        {
            get
            {
                if (_connectingLines == null)
                {
                    _connectingLines = new List<FlowLine>();
                }
                return _connectingLines;
            }
            set { _connectingLines = value; }
        }
    }
}
