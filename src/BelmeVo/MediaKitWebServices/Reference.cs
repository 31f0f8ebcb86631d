namespace BelmeVo.MediaKitWebServices {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="MediaKitSoap", Namespace="http://tempuri.org/")]
    public partial class MediaKit : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public MediaKit() {
            this.Url = "https://api.example/mediakit.asmx";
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getAllEmbassies", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Embassy[] getAllEmbassies() {
            object[] results = this.Invoke("getAllEmbassies", new object[0]);
            return ((Embassy[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getCategories", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Category[] getCategories(System.Guid embassyID) {
            object[] results = this.Invoke("getCategories", new object[] {
                        embassyID});
            return ((Category[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getAllConent", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericContent[] getAllConent(System.Guid embassyID, string languageCode) {
            object[] results = this.Invoke("getAllConent", new object[] {
                        embassyID,
                        languageCode});
            return ((GenericContent[])(results[0]));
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
    public partial class Embassy {
        
        private System.Guid idField;
        
        private string titleField;
        
        private string localizedTitleField;
        
        private string languageCodeField;
        
        private string localizedAlternateLanguageNameField;
        
        private string cityField;
        
        private string localizedCityField;
        
        private string countryField;
        
        private string localizedCountryField;
        
        private string flagUrlField;
        
        private string facebookLogoUrlField;
        
        private string flagWSealUrlField;
        
        private string landingPageField;
        
        private string localizedLandingPageField;
        
        /// <remarks/>
        public System.Guid ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <remarks/>
        public string localizedTitle {
            get {
                return this.localizedTitleField;
            }
            set {
                this.localizedTitleField = value;
            }
        }
        
        /// <remarks/>
        public string languageCode {
            get {
                return this.languageCodeField;
            }
            set {
                this.languageCodeField = value;
            }
        }
        
        /// <remarks/>
        public string localizedAlternateLanguageName {
            get {
                return this.localizedAlternateLanguageNameField;
            }
            set {
                this.localizedAlternateLanguageNameField = value;
            }
        }
        
        /// <remarks/>
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        /// <remarks/>
        public string localizedCity {
            get {
                return this.localizedCityField;
            }
            set {
                this.localizedCityField = value;
            }
        }
        
        /// <remarks/>
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        public string localizedCountry {
            get {
                return this.localizedCountryField;
            }
            set {
                this.localizedCountryField = value;
            }
        }
        
        /// <remarks/>
        public string flagUrl {
            get {
                return this.flagUrlField;
            }
            set {
                this.flagUrlField = value;
            }
        }
        
        /// <remarks/>
        public string facebookLogoUrl {
            get {
                return this.facebookLogoUrlField;
            }
            set {
                this.facebookLogoUrlField = value;
            }
        }
        
        /// <remarks/>
        public string flagWSealUrl {
            get {
                return this.flagWSealUrlField;
            }
            set {
                this.flagWSealUrlField = value;
            }
        }
        
        /// <remarks/>
        public string landingPage {
            get {
                return this.landingPageField;
            }
            set {
                this.landingPageField = value;
            }
        }
        
        /// <remarks/>
        public string localizedLandingPage {
            get {
                return this.localizedLandingPageField;
            }
            set {
                this.localizedLandingPageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Category {
        
        private int idField;
        
        private string titleField;
        
        private string alternateTitleField;
        
        private System.Nullable<double> orderField;
        
        /// <remarks/>
        public int ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <remarks/>
        public string alternateTitle {
            get {
                return this.alternateTitleField;
            }
            set {
                this.alternateTitleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<double> order {
            get {
                return this.orderField;
            }
            set {
                this.orderField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class GenericContent {
        
        private string idField;
        
        private string categoryNameField;
        
        private string feedTypeField;
        
        private string feedUrlField;
        
        private string pageContentField;
        
        private string pageTypeField;
        
        private string titleField;
        
        private string iconIDField;
        
        private bool showOnHomePageField;
        
        private System.Nullable<bool> showArticleTitleField;
        
        /// <remarks/>
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string categoryName {
            get {
                return this.categoryNameField;
            }
            set {
                this.categoryNameField = value;
            }
        }
        
        /// <remarks/>
        public string feedType {
            get {
                return this.feedTypeField;
            }
            set {
                this.feedTypeField = value;
            }
        }
        
        /// <remarks/>
        public string feedUrl {
            get {
                return this.feedUrlField;
            }
            set {
                this.feedUrlField = value;
            }
        }
        
        /// <remarks/>
        public string pageContent {
            get {
                return this.pageContentField;
            }
            set {
                this.pageContentField = value;
            }
        }
        
        /// <remarks/>
        public string pageType {
            get {
                return this.pageTypeField;
            }
            set {
                this.pageTypeField = value;
            }
        }
        
        /// <remarks/>
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <remarks/>
        public string iconID {
            get {
                return this.iconIDField;
            }
            set {
                this.iconIDField = value;
            }
        }
        
        /// <remarks/>
        public bool showOnHomePage {
            get {
                return this.showOnHomePageField;
            }
            set {
                this.showOnHomePageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> showArticleTitle {
            get {
                return this.showArticleTitleField;
            }
            set {
                this.showArticleTitleField = value;
            }
        }
    }
}
