namespace TorraDex.Platform.UpdateLib.ClientDownSrv {
    using System;
    using System.ServiceModel;
    using System.ComponentModel;
    using System.ServiceModel.Channels;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DownFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public DownFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public System.IO.Stream Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.IO.Stream)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ClientDownSrvClient : System.ServiceModel.ClientBase<TorraDex.Platform.UpdateLib.ClientDownSrv.IClientDownSrv>, TorraDex.Platform.UpdateLib.ClientDownSrv.IClientDownSrv {
        
        private BeginOperationDelegate onBeginDownFileDelegate;
        
        private EndOperationDelegate onEndDownFileDelegate;
        
        private System.Threading.SendOrPostCallback onDownFileCompletedDelegate;
        
        private BeginOperationDelegate onBeginBeatHartDelegate;
        
        private EndOperationDelegate onEndBeatHartDelegate;
        
        private System.Threading.SendOrPostCallback onBeatHartCompletedDelegate;
        
        public ClientDownSrvClient() {
        }
        
        public ClientDownSrvClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ClientDownSrvClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ClientDownSrvClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ClientDownSrvClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        public event System.EventHandler<DownFileCompletedEventArgs> DownFileCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> BeatHartCompleted;
        
        /// <remarks/>
        public System.IO.Stream DownFile(string fileName) {
            return base.Channel.DownFile(fileName);
        }
        
        /// <remarks/>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDownFile(string fileName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDownFile(fileName, callback, asyncState);
        }
        
        /// <remarks/>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndDownFile(System.IAsyncResult result) {
            return base.Channel.EndDownFile(result);
        }
        
        private System.IAsyncResult OnBeginDownFile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string fileName = ((string)(inValues[0]));
            return this.BeginDownFile(fileName, callback, asyncState);
        }
        
        private object[] OnEndDownFile(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndDownFile(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDownFileCompleted(object state) {
            if ((this.DownFileCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DownFileCompleted(this, new DownFileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void DownFileAsync(string fileName) {
            this.DownFileAsync(fileName, null);
        }
        
        /// <remarks/>
        public void DownFileAsync(string fileName, object userState) {
            if ((this.onBeginDownFileDelegate == null)) {
                this.onBeginDownFileDelegate = new BeginOperationDelegate(this.OnBeginDownFile);
            }
            if ((this.onEndDownFileDelegate == null)) {
                this.onEndDownFileDelegate = new EndOperationDelegate(this.OnEndDownFile);
            }
            if ((this.onDownFileCompletedDelegate == null)) {
                this.onDownFileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDownFileCompleted);
            }
            base.InvokeAsync(this.onBeginDownFileDelegate, new object[] {
                        fileName}, this.onEndDownFileDelegate, this.onDownFileCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void BeatHart() {
            base.Channel.BeatHart();
        }
        
        /// <remarks/>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginBeatHart(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBeatHart(callback, asyncState);
        }
        
        /// <remarks/>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndBeatHart(System.IAsyncResult result) {
            base.Channel.EndBeatHart(result);
        }
        
        private System.IAsyncResult OnBeginBeatHart(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginBeatHart(callback, asyncState);
        }
        
        private object[] OnEndBeatHart(System.IAsyncResult result) {
            this.EndBeatHart(result);
            return null;
        }
        
        private void OnBeatHartCompleted(object state) {
            if ((this.BeatHartCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.BeatHartCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void BeatHartAsync() {
            this.BeatHartAsync(null);
        }
        
        /// <remarks/>
        public void BeatHartAsync(object userState) {
            if ((this.onBeginBeatHartDelegate == null)) {
                this.onBeginBeatHartDelegate = new BeginOperationDelegate(this.OnBeginBeatHart);
            }
            if ((this.onEndBeatHartDelegate == null)) {
                this.onEndBeatHartDelegate = new EndOperationDelegate(this.OnEndBeatHart);
            }
            if ((this.onBeatHartCompletedDelegate == null)) {
                this.onBeatHartCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBeatHartCompleted);
            }
            base.InvokeAsync(this.onBeginBeatHartDelegate, null, this.onEndBeatHartDelegate, this.onBeatHartCompletedDelegate, userState);
        }
    }
}
