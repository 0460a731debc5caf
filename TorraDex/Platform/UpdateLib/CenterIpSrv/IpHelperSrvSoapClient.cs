namespace TorraDex.Platform.UpdateLib.CenterIpSrv {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ReportServerIpRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ReportServerIp", Namespace="http://www.updatecenter.example/", Order=0)]
        public TorraDex.Platform.UpdateLib.CenterIpSrv.ReportServerIpRequestBody Body;
        
        public ReportServerIpRequest() {
        }
        
        public ReportServerIpRequest(TorraDex.Platform.UpdateLib.CenterIpSrv.ReportServerIpRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ReportServerIpResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ReportServerIpResponse", Namespace="http://www.updatecenter.example/", Order=0)]
        public TorraDex.Platform.UpdateLib.CenterIpSrv.ReportServerIpResponseBody Body;
        
        public ReportServerIpResponse() {
        }
        
        public ReportServerIpResponse(TorraDex.Platform.UpdateLib.CenterIpSrv.ReportServerIpResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetServerIpRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetServerIp", Namespace="http://www.updatecenter.example/", Order=0)]
        public TorraDex.Platform.UpdateLib.CenterIpSrv.GetServerIpRequestBody Body;
        
        public GetServerIpRequest() {
        }
        
        public GetServerIpRequest(TorraDex.Platform.UpdateLib.CenterIpSrv.GetServerIpRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetServerIpResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetServerIpResponse", Namespace="http://www.updatecenter.example/", Order=0)]
        public TorraDex.Platform.UpdateLib.CenterIpSrv.GetServerIpResponseBody Body;
        
        public GetServerIpResponse() {
        }
        
        public GetServerIpResponse(TorraDex.Platform.UpdateLib.CenterIpSrv.GetServerIpResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class IpHelperSrvSoapClient : System.ServiceModel.ClientBase<TorraDex.Platform.UpdateLib.CenterIpSrv.IpHelperSrvSoap>, TorraDex.Platform.UpdateLib.CenterIpSrv.IpHelperSrvSoap {
        
        public IpHelperSrvSoapClient() {
        }
        
        public IpHelperSrvSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public IpHelperSrvSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public IpHelperSrvSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public IpHelperSrvSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        TorraDex.Platform.UpdateLib.CenterIpSrv.ReportServerIpResponse TorraDex.Platform.UpdateLib.CenterIpSrv.IpHelperSrvSoap.ReportServerIp(TorraDex.Platform.UpdateLib.CenterIpSrv.ReportServerIpRequest request) {
            return base.Channel.ReportServerIp(request);
        }
        
        public void ReportServerIp(int entId, string serNo) {
            TorraDex.Platform.UpdateLib.CenterIpSrv.ReportServerIpRequest inValue = new TorraDex.Platform.UpdateLib.CenterIpSrv.ReportServerIpRequest();
            inValue.Body = new TorraDex.Platform.UpdateLib.CenterIpSrv.ReportServerIpRequestBody();
            inValue.Body.entId = entId;
            inValue.Body.serNo = serNo;
            TorraDex.Platform.UpdateLib.CenterIpSrv.ReportServerIpResponse retVal = ((TorraDex.Platform.UpdateLib.CenterIpSrv.IpHelperSrvSoap)(this)).ReportServerIp(inValue);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        TorraDex.Platform.UpdateLib.CenterIpSrv.GetServerIpResponse TorraDex.Platform.UpdateLib.CenterIpSrv.IpHelperSrvSoap.GetServerIp(TorraDex.Platform.UpdateLib.CenterIpSrv.GetServerIpRequest request) {
            return base.Channel.GetServerIp(request);
        }
        
        public string GetServerIp(int entId, string pwd) {
            TorraDex.Platform.UpdateLib.CenterIpSrv.GetServerIpRequest inValue = new TorraDex.Platform.UpdateLib.CenterIpSrv.GetServerIpRequest();
            inValue.Body = new TorraDex.Platform.UpdateLib.CenterIpSrv.GetServerIpRequestBody();
            inValue.Body.entId = entId;
            inValue.Body.pwd = pwd;
            TorraDex.Platform.UpdateLib.CenterIpSrv.GetServerIpResponse retVal = ((TorraDex.Platform.UpdateLib.CenterIpSrv.IpHelperSrvSoap)(this)).GetServerIp(inValue);
            return retVal.Body.GetServerIpResult;
        }
    }
}
