namespace TorraDex.Framework.UpdateLib.ClientDownSrv {
    using System;
    
    
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ClientDownSrv.IClientDownSrv")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IClientDownSrv {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IClientDownSrv/DownFile", ReplyAction="http://tempuri.org/IClientDownSrv/DownFileResponse")]
        System.IO.Stream DownFile(string fileName);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IClientDownSrv/DownFile", ReplyAction="http://tempuri.org/IClientDownSrv/DownFileResponse")]
        System.IAsyncResult BeginDownFile(string fileName, System.AsyncCallback callback, object asyncState);
        
        System.IO.Stream EndDownFile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IClientDownSrv/BeatHart", ReplyAction="http://tempuri.org/IClientDownSrv/BeatHartResponse")]
        void BeatHart();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IClientDownSrv/BeatHart", ReplyAction="http://tempuri.org/IClientDownSrv/BeatHartResponse")]
        System.IAsyncResult BeginBeatHart(System.AsyncCallback callback, object asyncState);
        
        void EndBeatHart(System.IAsyncResult result);
    }
}
