namespace BelmeVo.UsageTrackingWebService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="trackingSoap", Namespace="http://tempuri.org/")]
    public partial class tracking : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback saveTrackingOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public tracking() {
            this.Url = "https://tracking-service.example/tracking.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event saveTrackingCompletedEventHandler saveTrackingCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/saveTracking", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void saveTracking(string appName, string platform, string appVersion, string deviceID, System.Guid embassyID, UsageRecord[] usageRecords, string password) {
            this.Invoke("saveTracking", new object[] {
                        appName,
                        platform,
                        appVersion,
                        deviceID,
                        embassyID,
                        usageRecords,
                        password});
        }
        
        /// <remarks/>
        public void saveTrackingAsync(string appName, string platform, string appVersion, string deviceID, System.Guid embassyID, UsageRecord[] usageRecords, string password) {
            this.saveTrackingAsync(appName, platform, appVersion, deviceID, embassyID, usageRecords, password, null);
        }
        
        /// <remarks/>
        public void saveTrackingAsync(string appName, string platform, string appVersion, string deviceID, System.Guid embassyID, UsageRecord[] usageRecords, string password, object userState) {
            if ((this.saveTrackingOperationCompleted == null)) {
                this.saveTrackingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsaveTrackingOperationCompleted);
            }
            this.InvokeAsync("saveTracking", new object[] {
                        appName,
                        platform,
                        appVersion,
                        deviceID,
                        embassyID,
                        usageRecords,
                        password}, this.saveTrackingOperationCompleted, userState);
        }
        
        private void OnsaveTrackingOperationCompleted(object arg) {
            if ((this.saveTrackingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.saveTrackingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class UsageRecord {
        
        private string actionField;
        
        private System.DateTime timeStampField;
        
        /// <remarks/>
        public string action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime timeStamp {
            get {
                return this.timeStampField;
            }
            set {
                this.timeStampField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void saveTrackingCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
