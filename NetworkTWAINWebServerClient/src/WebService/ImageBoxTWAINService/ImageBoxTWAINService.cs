namespace NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService {
    using System;
    using NetworkTWAINWebServerClient.TWAINImageBox;


    public class DocumentList {
        private int StatusCode;
        private int BoxId;
        private int TotalNum;
        private int ResultNum;
        private Document[] Results;

        public DocumentList() { }
        public DocumentList(NetworkTWAINWebServerClient.TWAINImageBox.DocumentList dl)
        {
            StatusCode = dl.statusCode;
            BoxId      = dl.boxid;
            TotalNum   = dl.totalNum;
            ResultNum  = dl.resultsNum;
            Results    = new Document[ResultNum];
            if (dl.statusCode == (int)TIB_STATUS_CODE.TIB_STATUS_NOERROR){
              for (int i=0; i<ResultNum; i++) Results[i] = new Document(dl.results[i]);
            }
        }

        public int statusCode {
            get {
                return StatusCode;
            }
            set {
                StatusCode = value;
            }
        }

        public int boxid {
            get {
                return BoxId;
            }
            set {
                BoxId = value;
            }
        }

        public int resultsNum {
            get {
                return ResultNum;
            }
            set {
                ResultNum = value;
            }
        }

        public int totalNum {
            get {
                return TotalNum;
            }
            set {
                TotalNum = value;
            }
        }

        public Document[] results {
            get {
                return Results;
            }
            set {
                Results = value;
            }
        }
    }

    public class DocParam {
        private NetworkTWAINWebServerClient.TWAINImageBox.DocParam docprm;
        private int encodingCode = NetworkTWAINWebServerClient.WebClientUtil.EncodValue;

        public int EncodingCode
        {
            get
            {
                return encodingCode;
            }
            set{
                encodingCode = value;
            }
        }

        public DocParam() { 
            docprm = new NetworkTWAINWebServerClient.TWAINImageBox.DocParam();
        }
        public DocParam(NetworkTWAINWebServerClient.TWAINImageBox.DocParam docParam) { 
            docprm = docParam;
        }

        public string docid {
            get {
                return docprm.docid;
            }
            set {
                docprm.docid = value;
            }
        }

        public string docname {
            get {
                return NetworkTWAINWebServerClient.WebClientUtil.EncodingByteString(encodingCode, docprm.docname);
            }
            set {
                docprm.docname = NetworkTWAINWebServerClient.WebClientUtil.EncodingString(encodingCode, value);
            }
        }
        public object WebServerInstance {
            get {
                return docprm;
            }
        }
    }

    public class DeleteDoc {
        private NetworkTWAINWebServerClient.TWAINImageBox.DeleteDoc deldoc;
        private int encodingCode = NetworkTWAINWebServerClient.WebClientUtil.EncodValue;

        public int EncodingCode
        {
            get
            {
                return encodingCode;
            }
            set {
                encodingCode = value;
            }
        }
        public DeleteDoc() {
            deldoc = new NetworkTWAINWebServerClient.TWAINImageBox.DeleteDoc();
        }

        public int boxid {
            get {
                return deldoc.boxid;
            }
            set {
                deldoc.boxid = value;
            }
        }

        public string password {
            get {
                return deldoc.password;
            }
            set {
                deldoc.password = value;
            }
        }

        public DocParam docs {
            get {
                DocParam docParam = new DocParam();
                if (deldoc != null && deldoc.docs != null)
                {
                    docParam.docid = deldoc.docs.docid;
                    docParam.docname = NetworkTWAINWebServerClient.WebClientUtil.EncodingByteString(encodingCode, deldoc.docs.docname);
                }
                return docParam;
            }
            set {
                deldoc.docs = (NetworkTWAINWebServerClient.TWAINImageBox.DocParam)value.WebServerInstance;
            }
        }

        public object WebServerInstance {
            get {
                return deldoc;
            }
        }
    }

    public class ImageBoxClient {
        const string httpProtcol = "http://";
        const string sslProtcol  = "https://";
        const string webServiceUrl = "/NetworkScan/services/ImageBoxTWAIN";

        NetworkTWAINWebServerClient.TWAINImageBox.ImageBoxTWAINService its;
        int timeout = 5000;

        [System.Runtime.InteropServices.DllImport("CRYPT32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern IntPtr CertOpenStore(int storeProvider, int encodingType, int hcryptProv, int flags, string pvPara);

        [System.Runtime.InteropServices.DllImport("CRYPT32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern IntPtr CertEnumCertificatesInStore(IntPtr certStore, IntPtr prevCertContext);

        [System.Runtime.InteropServices.DllImport("CRYPT32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern bool CertCloseStore(IntPtr certStore, int flags);

        // Only a certificate that passes the standard checks (chain and host name) is accepted.
        private bool OnRemoteCertificateValidationCallback(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        public ImageBoxClient(String IPAddress, int Portno, bool Ssl)
        {
            its = new NetworkTWAINWebServerClient.TWAINImageBox.ImageBoxTWAINService();
            its.Proxy = new System.Net.WebProxy();
            its.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
            if (IPAddress.IndexOf('.') < 0){IPAddress = "[" + IPAddress + "]";}
            if (Ssl == false){
                its.Url = httpProtcol+ IPAddress+ ":"+ Portno.ToString() + webServiceUrl;
            }else{
                its.Url = sslProtcol + IPAddress + ":"+ Portno.ToString() + webServiceUrl;
            }
            its.Timeout = timeout;
        }

        public ImageBoxClient(String IPAddress, int Portno, bool Ssl, int TimeOut)
        {
            its = new NetworkTWAINWebServerClient.TWAINImageBox.ImageBoxTWAINService();
            its.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
            if (IPAddress.IndexOf('.') < 0) { IPAddress = "[" + IPAddress + "]"; }
            if (Ssl == false)
            {
                its.Url = httpProtcol + IPAddress + ":" + Portno.ToString() + webServiceUrl;
            }
            else
            {
                its.Url = sslProtcol + IPAddress + ":" + Portno.ToString() + webServiceUrl;
                System.Net.ServicePointManager.ServerCertificateValidationCallback = OnRemoteCertificateValidationCallback;
            }
            its.Proxy = new System.Net.WebProxy();
            its.Timeout = TimeOut;
        }

        public ServerInfo conMFP(ClientInfo clientInfo) {
            NetworkTWAINWebServerClient.TWAINImageBox.ServerInfo svinfo = its.conMFP((NetworkTWAINWebServerClient.TWAINImageBox.ClientInfo)clientInfo.WebServerInstance);
            return new ServerInfo(svinfo);
        }

        public ImageBoxList getImageBoxList(ClientInfo clientInfo, ReqBoxList reqParam)
        {
            NetworkTWAINWebServerClient.TWAINImageBox.ImageBoxList iblst = its.getImageBoxList((NetworkTWAINWebServerClient.TWAINImageBox.ClientInfo)clientInfo.WebServerInstance, (NetworkTWAINWebServerClient.TWAINImageBox.ReqBoxList)reqParam.WebServerInstance); 
            return new ImageBoxList(iblst);
        }

        public DocumentList getDocumentList(ClientInfo clientInfo, ReqDocList reqParam) { 
            NetworkTWAINWebServerClient.TWAINImageBox.DocumentList dlst = its.getDocumentList((NetworkTWAINWebServerClient.TWAINImageBox.ClientInfo)clientInfo.WebServerInstance, (NetworkTWAINWebServerClient.TWAINImageBox.ReqDocList)reqParam.WebServerInstance);
            return new DocumentList(dlst);
        }

        public DocumentResult deleteDocument(ClientInfo clientInfo, DeleteDoc reqParam){
            NetworkTWAINWebServerClient.TWAINImageBox.DocumentResult docRes = its.deleteDocument((NetworkTWAINWebServerClient.TWAINImageBox.ClientInfo)clientInfo.WebServerInstance, (NetworkTWAINWebServerClient.TWAINImageBox.DeleteDoc)reqParam.WebServerInstance);
            return new DocumentResult(docRes);
        }

    }

    public class ImageBox {
        private int BoxId;
        private String BoxName;
        private int BoxAttributes;
        private int DocNum;
        public int EncodingCode
        {
            get
            {
                return encodingCode;
            }
            set
            {
                encodingCode = value;
            }
        }
        private int encodingCode = NetworkTWAINWebServerClient.WebClientUtil.EncodValue;


        public ImageBox(){}
        public ImageBox(NetworkTWAINWebServerClient.TWAINImageBox.ImageBox ib) {
            BoxId = ib.boxid;
            if (ib.boxname != null) {
                BoxName = NetworkTWAINWebServerClient.WebClientUtil.EncodingByteString(encodingCode, ib.boxname);
            }
            BoxAttributes = ib.boxattributes;
            DocNum = ib.docNum;
        }

        public int boxid {
            get {
                return BoxId;
            }
            set {
                BoxId = value;
            }
        }

        public string boxname {
            get {
                return BoxName;
            }
            set {
                BoxName = value;
            }
        }

        public int boxattributes {
            get {
                return BoxAttributes;
            }
            set {
                BoxAttributes = value;
            }
        }

        public int docNum {
            get {
                return DocNum;
            }
            set {
                DocNum = value;
            }
        }
    }

    public class DocumentResult {
        private int StatusCode;
        private int BoxId;
        private DocParam Docs;

        public DocumentResult() { }
        public DocumentResult(NetworkTWAINWebServerClient.TWAINImageBox.DocumentResult dr)
        {
            StatusCode = dr.statusCode;
            BoxId      = dr.boxid;
            if (dr.docs != null) {
                Docs   = new DocParam(dr.docs);
            }
        }

        public int statusCode {
            get {
                return StatusCode;
            }
            set {
                StatusCode = value;
            }
        }

        public int boxid {
            get {
                return BoxId;
            }
            set {
                BoxId = value;
            }
        }

        public DocParam docs {
            get {
                return Docs;
            }
            set {
                Docs = value;
            }
        }
    }
}

namespace NetworkTWAINWebServerClient.TWAINImageBox {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ImageBoxTWAINServiceSoap", Namespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox")]
    public class ImageBoxTWAINService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback conMFPOperationCompleted;
        
        private System.Threading.SendOrPostCallback getImageBoxListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDocumentListOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteDocumentOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public ImageBoxTWAINService() {
            this.Url = global::NetworkTWAINWebServerClient.Properties.Settings.Default.NetworkTWAINWebServerClient_TWAINImageBox_ImageBoxTWAINService;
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
        
        public event conMFPCompletedEventHandler conMFPCompleted;
        
        public event getImageBoxListCompletedEventHandler getImageBoxListCompleted;
        
        public event getDocumentListCompletedEventHandler getDocumentListCompleted;
        
        public event deleteDocumentCompletedEventHandler deleteDocumentCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox/conMFP", RequestNamespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox", ResponseNamespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServerInfo conMFP(ClientInfo clientInfo) {
            object[] results = this.Invoke("conMFP", new object[] {
                        clientInfo});
            return ((ServerInfo)(results[0]));
        }
        
        public void conMFPAsync(ClientInfo clientInfo) {
            this.conMFPAsync(clientInfo, null);
        }
        
        public void conMFPAsync(ClientInfo clientInfo, object userState) {
            if ((this.conMFPOperationCompleted == null)) {
                this.conMFPOperationCompleted = new System.Threading.SendOrPostCallback(this.OnconMFPOperationCompleted);
            }
            this.InvokeAsync("conMFP", new object[] {
                        clientInfo}, this.conMFPOperationCompleted, userState);
        }
        
        private void OnconMFPOperationCompleted(object arg) {
            if ((this.conMFPCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.conMFPCompleted(this, new conMFPCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox/getImageBoxList", RequestNamespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox", ResponseNamespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ImageBoxList getImageBoxList(ClientInfo clientInfo, ReqBoxList reqParam) {
            object[] results = this.Invoke("getImageBoxList", new object[] {
                        clientInfo,
                        reqParam});
            return ((ImageBoxList)(results[0]));
        }
        
        public void getImageBoxListAsync(ClientInfo clientInfo, ReqBoxList reqParam) {
            this.getImageBoxListAsync(clientInfo, reqParam, null);
        }
        
        public void getImageBoxListAsync(ClientInfo clientInfo, ReqBoxList reqParam, object userState) {
            if ((this.getImageBoxListOperationCompleted == null)) {
                this.getImageBoxListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetImageBoxListOperationCompleted);
            }
            this.InvokeAsync("getImageBoxList", new object[] {
                        clientInfo,
                        reqParam}, this.getImageBoxListOperationCompleted, userState);
        }
        
        private void OngetImageBoxListOperationCompleted(object arg) {
            if ((this.getImageBoxListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getImageBoxListCompleted(this, new getImageBoxListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox/getDocumentList", RequestNamespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox", ResponseNamespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentList getDocumentList(ClientInfo clientInfo, ReqDocList reqParam) {
            object[] results = this.Invoke("getDocumentList", new object[] {
                        clientInfo,
                        reqParam});
            return ((DocumentList)(results[0]));
        }
        
        public void getDocumentListAsync(ClientInfo clientInfo, ReqDocList reqParam) {
            this.getDocumentListAsync(clientInfo, reqParam, null);
        }
        
        public void getDocumentListAsync(ClientInfo clientInfo, ReqDocList reqParam, object userState) {
            if ((this.getDocumentListOperationCompleted == null)) {
                this.getDocumentListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDocumentListOperationCompleted);
            }
            this.InvokeAsync("getDocumentList", new object[] {
                        clientInfo,
                        reqParam}, this.getDocumentListOperationCompleted, userState);
        }
        
        private void OngetDocumentListOperationCompleted(object arg) {
            if ((this.getDocumentListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDocumentListCompleted(this, new getDocumentListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox/deleteDocument", RequestNamespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox", ResponseNamespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentResult deleteDocument(ClientInfo clientInfo, DeleteDoc reqParam) {
            object[] results = this.Invoke("deleteDocument", new object[] {
                        clientInfo,
                        reqParam});
            return ((DocumentResult)(results[0]));
        }
        
        public void deleteDocumentAsync(ClientInfo clientInfo, DeleteDoc reqParam) {
            this.deleteDocumentAsync(clientInfo, reqParam, null);
        }
        
        public void deleteDocumentAsync(ClientInfo clientInfo, DeleteDoc reqParam, object userState) {
            if ((this.deleteDocumentOperationCompleted == null)) {
                this.deleteDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteDocumentOperationCompleted);
            }
            this.InvokeAsync("deleteDocument", new object[] {
                        clientInfo,
                        reqParam}, this.deleteDocumentOperationCompleted, userState);
        }
        
        private void OndeleteDocumentOperationCompleted(object arg) {
            if ((this.deleteDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteDocumentCompleted(this, new deleteDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.832")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox")]
    public class ClientInfo {
        
        private string versionCField;
        
        private string hostnameField;
        
        private byte[] useridField;
        
        private byte[] accountidField;
        
        private string iPv4addressField;
        
        private string iPv6addressField;
        
        private string mACaddressField;
        
        private int charSetCField;
        
        public string versionC {
            get {
                return this.versionCField;
            }
            set {
                this.versionCField = value;
            }
        }
        
        public string hostname {
            get {
                return this.hostnameField;
            }
            set {
                this.hostnameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] userid {
            get {
                return this.useridField;
            }
            set {
                this.useridField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] accountid {
            get {
                return this.accountidField;
            }
            set {
                this.accountidField = value;
            }
        }
        
        public string IPv4address {
            get {
                return this.iPv4addressField;
            }
            set {
                this.iPv4addressField = value;
            }
        }
        
        public string IPv6address {
            get {
                return this.iPv6addressField;
            }
            set {
                this.iPv6addressField = value;
            }
        }
        
        public string MACaddress {
            get {
                return this.mACaddressField;
            }
            set {
                this.mACaddressField = value;
            }
        }
        
        public int charSetC {
            get {
                return this.charSetCField;
            }
            set {
                this.charSetCField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.832")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox")]
    public class DocumentResult {
        private int statusCodeField;

        private int boxidField;

        private DocParam docsField;

        public int statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }

        public int boxid {
            get {
                return this.boxidField;
            }
            set {
                this.boxidField = value;
            }
        }

        public DocParam docs {
            get {
                return this.docsField;
            }
            set {
                this.docsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.832")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox")]
    public class DocParam {
        
        private string docidField;
        
        private byte[] docnameField;
        
        public string docid {
            get {
                return this.docidField;
            }
            set {
                this.docidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] docname {
            get {
                return this.docnameField;
            }
            set {
                this.docnameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.832")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox")]
    public class DeleteDoc {
        
        private int boxidField;
        
        private string passwordField;
        
        private DocParam docsField;
        
        public int boxid {
            get {
                return this.boxidField;
            }
            set {
                this.boxidField = value;
            }
        }
        
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        public DocParam docs {
            get {
                return this.docsField;
            }
            set {
                this.docsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.832")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox")]
    public class Document {
        
        private string docidField;
        
        private byte[] docnameField;
        
        private string doctypeField;
        
        private int docattributesField;
        
        private byte[] useridField;
        
        private byte[] accountidField;
        
        private string entryDateField;
        
        private long sizeField;
        
        private byte[] uriField;
        
        private byte[] thumnailUriField;
        
        public string docid {
            get {
                return this.docidField;
            }
            set {
                this.docidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] docname {
            get {
                return this.docnameField;
            }
            set {
                this.docnameField = value;
            }
        }
        
        public string doctype {
            get {
                return this.doctypeField;
            }
            set {
                this.doctypeField = value;
            }
        }
        
        public int docattributes {
            get {
                return this.docattributesField;
            }
            set {
                this.docattributesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] userid {
            get {
                return this.useridField;
            }
            set {
                this.useridField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] accountid {
            get {
                return this.accountidField;
            }
            set {
                this.accountidField = value;
            }
        }
        
        public string entryDate {
            get {
                return this.entryDateField;
            }
            set {
                this.entryDateField = value;
            }
        }
        
        public long size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] uri {
            get {
                return this.uriField;
            }
            set {
                this.uriField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] thumnailUri {
            get {
                return this.thumnailUriField;
            }
            set {
                this.thumnailUriField = value;
            }
        }
    }
}
