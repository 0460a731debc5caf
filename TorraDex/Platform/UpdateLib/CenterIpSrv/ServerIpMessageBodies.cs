namespace TorraDex.Platform.UpdateLib.CenterIpSrv {
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.service.example/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class ReportServerIpRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int entId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string serNo;
        
        public ReportServerIpRequestBody() {
        }
        
        public ReportServerIpRequestBody(int entId, string serNo) {
            this.entId = entId;
            this.serNo = serNo;
        }
    }

    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class ReportServerIpResponseBody {
        
        public ReportServerIpResponseBody() {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.service.example/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetServerIpRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int entId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string pwd;
        
        public GetServerIpRequestBody() {
        }
        
        public GetServerIpRequestBody(int entId, string pwd) {
            this.entId = entId;
            this.pwd = pwd;
        }
    }

    /// <remarks/>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.service.example/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetServerIpResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetServerIpResult;
        
        public GetServerIpResponseBody() {
        }
        
        public GetServerIpResponseBody(string GetServerIpResult) {
            this.GetServerIpResult = GetServerIpResult;
        }
    }
}
