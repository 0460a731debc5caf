namespace TorraDex.Platform.UpdateLib.CenterIpSrv {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.ws.example/", ConfigurationName="CenterIpSrv.IpHelperSrvSoap")]
    public interface IpHelperSrvSoap {
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ws.example/ReportServerIp", ReplyAction="*")]
        ReportServerIpResponse ReportServerIp(ReportServerIpRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ws.example/GetServerIp", ReplyAction="*")]
        GetServerIpResponse GetServerIp(GetServerIpRequest request);
    }
}
