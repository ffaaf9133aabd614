// The SOAP proxy of the upgrade web service: the calls MainForm makes and the event-argument types
// that the delegates of Reference.cs name.
namespace InvoiceSync.UpdateApp.UpgradeSvc {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UpgradeServiceSoap", Namespace="http://tempuri.org/")]
    public partial class UpgradeService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public UpgradeService() {
            this.Url = global::BRILELIN.UpdateApp.Properties.Settings.Default.BRILELIN_UpdateApp_UpgradeSvc_UpgradeService;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetServerUrl", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetServerUrl() {
            object[] results = this.Invoke("GetServerUrl", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUpgradeFileManifest", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUpgradeFileManifest() {
            object[] results = this.Invoke("GetUpgradeFileManifest", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUpgradeFileDir", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUpgradeFileDir() {
            object[] results = this.Invoke("GetUpgradeFileDir", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetBRILELINClientVer", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetBRILELINClientVer() {
            object[] results = this.Invoke("GetBRILELINClientVer", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetDownloadPage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDownloadPage() {
            object[] results = this.Invoke("GetDownloadPage", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetIsRedirectDownloadPage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetIsRedirectDownloadPage() {
            object[] results = this.Invoke("GetIsRedirectDownloadPage", new object[0]);
            return ((string)(results[0]));
        }
    }
    
    /// <summary>
    /// 各 CompletedEventArgs 的共同部分：调用结果 Result
    /// </summary>
    public class UpgradeServiceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UpgradeServiceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public partial class GetUpgradeFileManifestCompletedEventArgs : UpgradeServiceCompletedEventArgs {
        internal GetUpgradeFileManifestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetServerUrlCompletedEventArgs : UpgradeServiceCompletedEventArgs {
        internal GetServerUrlCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetIsMustUpdateCompletedEventArgs : UpgradeServiceCompletedEventArgs {
        internal GetIsMustUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetDBUpgradeScriptCompletedEventArgs : UpgradeServiceCompletedEventArgs {
        internal GetDBUpgradeScriptCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetUpgradeFileDirCompletedEventArgs : UpgradeServiceCompletedEventArgs {
        internal GetUpgradeFileDirCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetIsRedirectDownloadPageCompletedEventArgs : UpgradeServiceCompletedEventArgs {
        internal GetIsRedirectDownloadPageCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetBRILELINClientVerCompletedEventArgs : UpgradeServiceCompletedEventArgs {
        internal GetBRILELINClientVerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetDownloadPageCompletedEventArgs : UpgradeServiceCompletedEventArgs {
        internal GetDownloadPageCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
}
