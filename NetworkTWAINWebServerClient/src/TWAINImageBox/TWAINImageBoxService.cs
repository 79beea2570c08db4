namespace NetworkTWAINWebServerClient.TWAINImageBox {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.832")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://lorvolin.co.jp/pcc/mooc/soap/ImageBox")]
    public class DocumentList {
        
        private int statusCodeField;
        
        private int boxidField;
        
        private int totalNumField;
        
        private int resultsNumField;
        
        private Document[] resultsField;
        
        /// <remarks/>
        public int statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
        
        /// <remarks/>
        public int boxid {
            get {
                return this.boxidField;
            }
            set {
                this.boxidField = value;
            }
        }
        
        /// <remarks/>
        public int totalNum {
            get {
                return this.totalNumField;
            }
            set {
                this.totalNumField = value;
            }
        }
        
        /// <remarks/>
        public int resultsNum {
            get {
                return this.resultsNumField;
            }
            set {
                this.resultsNumField = value;
            }
        }
        
        /// <remarks/>
        public Document[] results {
            get {
                return this.resultsField;
            }
            set {
                this.resultsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.832")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://lorvolin.co.jp/pcc/mooc/soap/ImageBox")]
    public class ReqDocList {
        
        private int boxidField;
        
        private string passwordField;
        
        private int sortKeyField;
        
        private bool sortOrderField;
        
        private int startNoField;
        
        private int reqNumField;
        
        private string docidField;
        
        private byte[] docnameField;
        
        private byte[] useridField;
        
        private byte[] accountidField;
        
        private string startDateField;
        
        private string endDateField;
        
        /// <remarks/>
        public int boxid {
            get {
                return this.boxidField;
            }
            set {
                this.boxidField = value;
            }
        }
        
        /// <remarks/>
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <remarks/>
        public int sortKey {
            get {
                return this.sortKeyField;
            }
            set {
                this.sortKeyField = value;
            }
        }
        
        /// <remarks/>
        public bool sortOrder {
            get {
                return this.sortOrderField;
            }
            set {
                this.sortOrderField = value;
            }
        }
        
        /// <remarks/>
        public int startNo {
            get {
                return this.startNoField;
            }
            set {
                this.startNoField = value;
            }
        }
        
        /// <remarks/>
        public int reqNum {
            get {
                return this.reqNumField;
            }
            set {
                this.reqNumField = value;
            }
        }
        
        /// <remarks/>
        public string docid {
            get {
                return this.docidField;
            }
            set {
                this.docidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] docname {
            get {
                return this.docnameField;
            }
            set {
                this.docnameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] userid {
            get {
                return this.useridField;
            }
            set {
                this.useridField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] accountid {
            get {
                return this.accountidField;
            }
            set {
                this.accountidField = value;
            }
        }
        
        /// <remarks/>
        public string startDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        /// <remarks/>
        public string endDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.832")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://lorvolin.co.jp/pcc/mooc/soap/ImageBox")]
    public class ImageBox {
        
        private int boxidField;
        
        private byte[] boxnameField;
        
        private int boxattributesField;
        
        private int docNumField;
        
        /// <remarks/>
        public int boxid {
            get {
                return this.boxidField;
            }
            set {
                this.boxidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] boxname {
            get {
                return this.boxnameField;
            }
            set {
                this.boxnameField = value;
            }
        }
        
        /// <remarks/>
        public int boxattributes {
            get {
                return this.boxattributesField;
            }
            set {
                this.boxattributesField = value;
            }
        }
        
        /// <remarks/>
        public int docNum {
            get {
                return this.docNumField;
            }
            set {
                this.docNumField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.832")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://lorvolin.co.jp/pcc/mooc/soap/ImageBox")]
    public class ImageBoxList {
        
        private int statusCodeField;
        
        private int totalNumField;
        
        private int resultsNumField;
        
        private ImageBox[] resultsField;
        
        /// <remarks/>
        public int statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
        
        /// <remarks/>
        public int totalNum {
            get {
                return this.totalNumField;
            }
            set {
                this.totalNumField = value;
            }
        }
        
        /// <remarks/>
        public int resultsNum {
            get {
                return this.resultsNumField;
            }
            set {
                this.resultsNumField = value;
            }
        }
        
        /// <remarks/>
        public ImageBox[] results {
            get {
                return this.resultsField;
            }
            set {
                this.resultsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.832")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://lorvolin.co.jp/pcc/mooc/soap/ImageBox")]
    public class ReqBoxList {
        
        private int sortKeyField;
        
        private bool sortOrderField;
        
        private int startNoField;
        
        private int reqNumField;
        
        /// <remarks/>
        public int sortKey {
            get {
                return this.sortKeyField;
            }
            set {
                this.sortKeyField = value;
            }
        }
        
        /// <remarks/>
        public bool sortOrder {
            get {
                return this.sortOrderField;
            }
            set {
                this.sortOrderField = value;
            }
        }
        
        /// <remarks/>
        public int startNo {
            get {
                return this.startNoField;
            }
            set {
                this.startNoField = value;
            }
        }
        
        /// <remarks/>
        public int reqNum {
            get {
                return this.reqNumField;
            }
            set {
                this.reqNumField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.832")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://lorvolin.co.jp/pcc/mooc/soap/ImageBox")]
    public class ServerInfo {
        
        private int statusCodeField;
        
        private string versionSField;
        
        private int charSetSField;
        
        /// <remarks/>
        public int statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
        
        /// <remarks/>
        public string versionS {
            get {
                return this.versionSField;
            }
            set {
                this.versionSField = value;
            }
        }
        
        /// <remarks/>
        public int charSetS {
            get {
                return this.charSetSField;
            }
            set {
                this.charSetSField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class conMFPCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal conMFPCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ServerInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServerInfo)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class getImageBoxListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getImageBoxListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ImageBoxList Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ImageBoxList)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class getDocumentListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getDocumentListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public DocumentList Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DocumentList)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class deleteDocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteDocumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public DocumentResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DocumentResult)(this.results[0]));
            }
        }
    }
}
namespace NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService {
    /// <summary>
    /// サーバ情報Soap クラス
    /// </summary>
    /// <remarks>
    ///サーバ情報Soap クラス
    ///</remarks>
    public class ServerInfo
    {
        /// <summary>
        /// サーバー情報クラス
        /// </summary>
        private NetworkTWAINWebServerClient.TWAINImageBox.ServerInfo server = null;

        /// <summary>
        /// Statusコードを保存しているのはここ
        /// </summary>
        private int StatusCode;

        /// <summary>
        /// バージョン情報を保存しているのはここ
        /// </summary>
        private string VersionS;

        /// <summary>
        /// 文字コードを保存しているのはここ
        /// </summary>
        private int CharaSet;

        /// <summary>
        /// サーバ情報クラスのインスタンスを取得
        /// </summary>
        public object WebServerInstance
        {
            get
            {
                return server;
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ServerInfo()
        {
            server = new NetworkTWAINWebServerClient.TWAINImageBox.ServerInfo();
            
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="si">サーバ情報</param>
        public ServerInfo(NetworkTWAINWebServerClient.TWAINImageBox.ServerInfo si)
        {
            this.StatusCode = si.statusCode;
            this.VersionS = si.versionS;
            this.CharaSet = si.charSetS;
        }

        /// <summary>
        /// 文字コード情報を返します
        /// </summary>
        public int charSetS
        {
            get
            {
                return this.CharaSet;
            }
        }
        
        /// <summary>
        /// 文書Statusコード情報を返します
        /// </summary>
        public int statusCode
        {
            get
            {
                return this.StatusCode;
            }
        }

        /// <summary>
        /// バージョン情報を返します
        /// </summary>
        public string versionS
        {
            get
            {
                return this.VersionS;
            }
        }
    }
}
namespace NetworkTWAINWebServerClient.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:3902/WebSite2/Service.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string NetworkTWAINWebServerClient_TWAINImageBox_ImageBoxTWAINService {
            get {
                return ((string)(this["NetworkTWAINWebServerClient_TWAINImageBox_ImageBoxTWAINService"]));
            }
        }
    }
}
namespace NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService {

    /// <summary>
    /// ドキュメントを操作するためのクラス
    /// </summary>
    public class Document
    {
        /// <summary>
        /// ドキュメントID
        /// </summary>
        private string DocId;

        /// <summary>
        /// ドキュメント名
        /// </summary>
        private string DocName;

        /// <summary>
        /// ドキュメント型種類
        /// </summary>
        private string DocTypte;

        /// <summary>
        /// ドキュメント属性
        /// </summary>
        private int DocAttributes;

        /// <summary>
        /// 登録者ユーザID
        /// </summary>
        private string UserId;

        /// <summary>
        /// 登録者アカウントID
        /// </summary>
        private string AccountId;

        /// <summary>
        /// 登録日時
        /// </summary>
        private string EntryDate;

        /// <summary>
        /// サイズ
        /// </summary>
        private long Size;

        /// <summary>
        /// URI
        /// </summary>
        private string Uri;

        /// <summary>
        /// サムネールURI
        /// </summary>
        private string ThumnailUri;

        /// <summary>
        /// 文字コードタイプ
        /// </summary>
        private int encodingCode = WebClientUtil.EncodValue;
        public int EncodingCode
        {
            get { return encodingCode; }
            set { encodingCode = value; }
        }


        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public Document()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Document(NetworkTWAINWebServerClient.TWAINImageBox.Document doc)
        {
            this.DocId = doc.docid;
            this.DocName = WebClientUtil.EncodingByteString(encodingCode, doc.docname);
            this.DocAttributes = doc.docattributes;
            this.DocTypte = doc.doctype;
            this.UserId = WebClientUtil.EncodingByteString(encodingCode, doc.userid);
            this.AccountId = WebClientUtil.EncodingByteString(encodingCode, doc.accountid);
            this.EntryDate = doc.entryDate;
            this.Size = doc.size;
            this.Uri = WebClientUtil.EncodingByteString(encodingCode, doc.uri);
            this.ThumnailUri = WebClientUtil.EncodingByteString(encodingCode, doc.thumnailUri);
        }

        /// <summary>
        /// ドキュメントID
        /// </summary>
        public string docid
        {
            set { this.DocId = value; }
            get
            {
                return this.DocId;
            }
        }

        /// <summary>
        /// ドキュメント名
        /// </summary>
        public string docname
        {
            set { this.DocName = value; }
            get
            {
                return this.DocName;
            }
        }

        /// <summary>
        /// ドキュメント型
        /// </summary>
        public string doctypte
        {
            set { this.DocTypte = value; }
            get
            {
                return this.DocTypte;
            }
        }

        /// <summary>
        /// ドキュメント属性
        /// </summary>
        public int docattributes
        {
            set { this.DocAttributes = value; }
            get
            {
                return this.DocAttributes;
            }
        }
        /// <summary>
        /// 登録者ユーザID
        /// </summary>
        public string userid
        {
            set { this.UserId = value; }
            get
            {
                return this.UserId;
            }
        }

        /// <summary>
        /// 登録者アカウントID
        /// </summary>
        public string accountid
        {
            set { this.AccountId = value; }
            get
            {
                return this.AccountId;
            }
        }

        /// <summary>
        /// 登録年月日
        /// </summary>
        public string entryDate
        {
            set { this.EntryDate = value; }
            get
            {
                return this.EntryDate;
            }
        }

        /// <summary>
        /// サイズ
        /// </summary>
        public long size
        {
            set { this.Size = value; }
            get
            {
                return this.Size;
            }
        }

        /// <summary>
        /// URI
        /// </summary>
        public string uri
        {
            set { this.Uri = value; }
            get
            {
                return this.Uri;
            }
        }

        /// <summary>
        /// サムネールURI
        /// </summary>
        public string thumnailUri
        {
            set { this.ThumnailUri = value; }
            get
            {
                return this.ThumnailUri;
            }
        }
    }

    /// <summary>
    /// ドキュメント種類
    /// <para>ImageBoxTWAINService.TIB_DOCUMENT_KIND</para>
    /// </summary>
    public enum TIB_DOCUMENT_KIND
    {
        /// <summary>TIFF</summary>
        [DocumentKindEnumAttribute("TIFF")]
        TIB_DOCUMENT_TIFF = 0,

        /// <summary>PDF</summary>
        [DocumentKindEnumAttribute("PDF")]
        TIB_DOCUMENT_PDF = 1,

        /// <summary>JPEG</summary>
        [DocumentKindEnumAttribute("JPEG")]
        TIB_DOCUMENT_JPEG = 2,
    }

    /// <summary>
    /// StatusCodeEnum
    /// </summary>
    public enum TIB_STATUS_CODE
    {
        /// <summary>
        /// 正常終了
        /// </summary>
        TIB_STATUS_NOERROR                 = 0,
        /// <summary>
        /// 存在しないボックスIDを指定された
        /// </summary>
        TIB_STATUS_MISSING_IMAGEBOX        = -1001,
        /// <summary>
        /// 存在しないドキュメントIDを指定された
        /// </summary>
        TIB_STATUS_MISSING_DOCUMENT        = -1002,
        /// <summary>
        /// パスワードが一致しない
        /// </summary>
        TIB_STATUS_MISMATCH_PASSWORD       = -1003,
        /// <summary>
        /// 引数が不正
        /// </summary>
        TIB_STATUS_CROOKERY_PARAMETER      = -1004,
        /// <summary>
        /// ネットワーク通信が正常に行えない
        /// </summary>
        TIB_STATUS_NETWORK_ERROR           = -1005,
        /// <summary>
        /// 親ドキュメントのサムネール削除に失敗
        /// </summary>
        TIB_STATUS_UNDELETED_DOCUMENT      = -1006,
        /// <summary>
        /// HDDスリープ中のために処理を中止
        /// </summary>
        TIB_STATUS_HDD_SLEEP               = -2000,
        /// <summary>
        /// システムエラー
        /// </summary>
        TIB_STATUS_SYSTEM_ERROR            = -9999
    }

    /// <summary>
    /// 文字コード
    /// </summary>
    public enum TIB_CHARACTER_SET
    {
        /// <summary>ギリシャ語</summary>
        TIB_CHARACTER_GREEK                = 10,
        /// <summary>日本語（Shift-JIS）</summary>
        TIB_CHARACTER_SJIS                 = 17,
        /// <summary>韓国語</summary>
        TIB_CHARACTER_KOREAN               = 36,
        /// <summary>欧米言語(ISO8859-1)(Latin1)</summary>
        TIB_CHARACTER_LATIN1               = 2001,
        ///<summary>中国語</summary>
        TIB_CHARACTER_CHINESE              = 2025,
        /// <summary>中国語（台湾）</summary>
        TIB_CHARACTER_FORMOSAN             = 2026,
        /// <summary>ヨーロッパ言語</summary>
        TIB_CHARACTER_EUROPE               = 2050,
        /// <summary>ロシア語</summary>
        TIB_CHARACTER_RUSSIAN              = 2051
    }

    /// <summary>
    /// ソートキー
    /// </summary>
    public enum TIB_SORT_KEY
    {
        /// <summary>
        /// ボックスID
        /// </summary>
        TIB_SORT_BOX_ID                       = 1,
        /// <summary>
        /// ボックス名
        /// </summary>
        TIB_SORT_BOX_NAME                     = 2,
        /// <summary>
        /// ドキュメントID
        /// </summary>
        TIB_SORT_DOCUMENT_ID                  = 3,
        /// <summary>
        /// ドキュメント名
        /// </summary>
        TIB_SORT_DOCUMENT_NAME                = 4,
        /// <summary>
        /// ドキュメント種別
        /// </summary>
        TIB_SORT_DOCUMENT_KIND                = 5,
        /// <summary>
        /// ドキュメント登録日時
        /// </summary>
        TIB_SORT_DOCUMENT_DATE                = 6,
        /// <summary>
        /// 格納時の登録ユーザID
        /// </summary>
        TIB_SORT_ENTRY_USERID                 = 7,
        /// <summary>
        /// ドキュメントサイズ
        /// </summary>
        TIB_SORT_SIZE                         = 8
    }
}
namespace NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService {

    /// <summary>
    /// ボックスリスト要求クラス
    /// </summary>
    public class ReqBoxList
    {
        /// <summary>
        /// 内部で扱うオブジェクト
        /// </summary>
        private NetworkTWAINWebServerClient.TWAINImageBox.ReqBoxList boxlist = null;

        /// <summary>
        /// 内部で扱うオブジェクトのインスタンスを取得
        /// </summary>
        public object WebServerInstance
        {
            get
            {
                return boxlist;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReqBoxList()
        {
            boxlist = new NetworkTWAINWebServerClient.TWAINImageBox.ReqBoxList();
        }
        /// <summary>
        /// ソートキー
        /// <para>supplied by ImageBoxTWAINService.TIB_SORT_KEY</para>
        /// </summary>
        public int sortKey
        {
            set { boxlist.sortKey = value; }
            get
            {
                return this.boxlist.sortKey;
            }
        }
        /// <summary>
        /// ソートオーダー
        /// </summary>
        public bool sortOrder
        {
            set { this.boxlist.sortOrder = value; }
            get
            {
                return this.boxlist.sortOrder;
            }
        }
        /// <summary>
        /// 要求先頭番号
        /// </summary>
        public int startNo
        {
            set { this.boxlist.startNo = value; }
            get
            {
                return this.boxlist.startNo;
            }
        }
        /// <summary>
        /// 要求件数
        /// </summary>
        public int reqNum
        {
            set { this.boxlist.reqNum = value; }
            get
            {
                return this.boxlist.reqNum;
            }
        }
    }

    /// <summary>
    /// ドキュメントリスト要求クラス
    /// </summary>
    public class ReqDocList
    {
        /// <summary>
        /// 内部オブジェクト用クラス
        /// </summary>
        private NetworkTWAINWebServerClient.TWAINImageBox.ReqDocList doclist = null;

        /// <summary>
        /// 内部オブジェクトのインスタンスを取得
        /// </summary>
        public object WebServerInstance
        {
            get
            {
                return doclist;
            }
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReqDocList()
        {
            doclist = new NetworkTWAINWebServerClient.TWAINImageBox.ReqDocList();
        }
        /// <summary>
        /// ボックスID
        /// </summary>
        public int boxid
        {
            set { this.doclist.boxid = value; }
            get
            {
                return this.doclist.boxid;
            }
        }
        /// <summary>
        /// ドキュメントパスワード
        /// </summary>
        public string password
        {
            set { this.doclist.password = value; }
            get
            {
                return this.doclist.password;
            }
        }
        /// <summary>
        /// ソートキー
        /// <para>supplied by ImageBoxTWAINService.TIB_SORT_KEY</para>
        /// </summary>
        public int sortKey
        {
            set { this.doclist.sortKey = value; }
            get
            {
                return this.doclist.sortKey;
            }
        }
        /// <summary>
        /// ソートオーダー
        /// </summary>
        public bool sortOrder
        {
            set { this.doclist.sortOrder = value; }
            get
            {
                return this.doclist.sortOrder;
            }
        }
        /// <summary>
        /// 要求先頭番号 
        /// <para>0より大きい値であること</para>
        /// </summary>
        public int startNo
        {
            set
            {
                this.doclist.startNo = value;
                if (this.doclist.startNo <= 0) this.doclist.startNo = 1;
            }
            get
            {
                return this.doclist.startNo;
            }
        }
        /// <summary>
        /// 処理件数
        /// </summary>
        public int reqNum
        {
            set { this.doclist.reqNum = value; }
            get
            {
                return this.doclist.reqNum;
            }
        }
        /// <summary>
        /// ドキュメントID
        /// </summary>
        public string docid
        {
            set { this.doclist.docid = value; }
            get
            {
                return this.doclist.docid;
            }
        }
        /// <summary>
        /// ドキュメント名
        /// </summary>
        public string docname
        {
            set
            {
                if (value != null)
                {
                    doclist.docname = System.Text.Encoding.Unicode.GetBytes(value);
                }
                else
                {
                    doclist.docname = null;
                }
            }
            get
            {
                return (doclist.docname != null ? System.Text.Encoding.Unicode.GetString(doclist.docname) : null);
            }
        }
        /// <summary>
        /// 登録ユーザID
        /// </summary>
        public string userid
        {
            set
            {
                if (value != null)
                {
                    doclist.userid = System.Text.Encoding.Unicode.GetBytes(value);
                }
                else
                {
                    doclist.userid = null;
                }
            }
            get
            {
                return (doclist.userid != null ? System.Text.Encoding.Unicode.GetString(doclist.userid) : null);
            }
        }
        /// <summary>
        /// 登録アカウントID
        /// </summary>
        public string accountid
        {
            set
            {
                if (value != null)
                {
                    doclist.accountid = System.Text.Encoding.Unicode.GetBytes(value);
                }
                else
                {
                    doclist.accountid = null;
                }
            }
            get
            {
                return (doclist.accountid != null ? System.Text.Encoding.Unicode.GetString(doclist.accountid) : null);
            }
        }
        /// <summary>
        /// 登録日付範囲(開始)
        /// </summary>
        public string startDate
        {
            set { this.doclist.startDate = value; }
            get
            {
                return this.doclist.startDate;
            }
        }
        /// <summary>
        /// 登録日付範囲(終了)
        /// </summary>
        public string endDate
        {
            set { this.doclist.endDate = value; }
            get
            {
                return this.doclist.endDate;
            }
        }
    }

    /// <summary>
    /// ボックスリスト応答クラス
    /// </summary>
    public class ImageBoxList
    {
        private int StatusCode;
        private int TotalNum;
        private int ResultsNum;
        private ImageBox[] Results;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public ImageBoxList()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ImageBoxList(NetworkTWAINWebServerClient.TWAINImageBox.ImageBoxList ibl)
        {
            this.StatusCode = ibl.statusCode;
            this.TotalNum = ibl.totalNum;
            this.ResultsNum = ibl.resultsNum;
            this.Results = new ImageBox[this.ResultsNum];
            if (ibl.statusCode == (int)TIB_STATUS_CODE.TIB_STATUS_NOERROR)
            {
                for (int i = 0; i < ResultsNum; i++)
                {
                    this.Results[i] = new ImageBox(ibl.results[i]);
                }
            }
        }

        /// <summary>
        /// ステータスコード 
        /// <para>ImageBoxTWAINService.TIB_STATUS_CODEのいずれかが設定（処理が正常終了した場合は0を設定）</para>
        /// </summary>
        public int statusCode
        {
            set { this.StatusCode = value; }
            get
            {
                return this.StatusCode;
            }
        }
        /// <summary>
        /// 総数
        /// </summary>
        public int totalNum
        {
            set { this.TotalNum = value; }
            get
            {
                return this.TotalNum;
            }
        }
        /// <summary>
        /// 件数
        /// </summary>
        public int resultsNum
        {
            set { this.ResultsNum = value; }
            get
            {
                return this.ResultsNum;
            }
        }
        /// <summary>
        /// ボックスリストの配列
        /// </summary>
        public ImageBox[] results
        {
            set { this.Results = value; }
            get
            {
                return this.Results;
            }
        }
    }

    /// <summary>
    /// クライアント情報クラス
    /// </summary>
    public class ClientInfo
    {
        public object WebServerInstance
        {
            get
            {
                return client;
            }
        }
        /// <summary>
        /// クライアント情報クラス
        /// </summary>
        private NetworkTWAINWebServerClient.TWAINImageBox.ClientInfo client = null;

        public ClientInfo()
        {
            client = new NetworkTWAINWebServerClient.TWAINImageBox.ClientInfo();
        }

        public byte[] accountid
        {
            set { this.client.accountid = value; }
            get
            {
                return this.client.accountid;
            }
        }
        public int charSetC
        {
            set { this.client.charSetC = value; }
            get
            {
                return this.client.charSetC;
            }
        }
        public string hostname
        {
            set { this.client.hostname = value; }
            get
            {
                return this.client.hostname;
            }
        }
        public string IPv4address
        {
            set { this.client.IPv4address = value; }
            get
            {
                return this.client.IPv4address;
            }
        }
        public string IPv6address
        {
            set { this.client.IPv6address = value; }
            get
            {
                return this.client.IPv6address;
            }
        }
        public string MACaddress
        {
            set { this.client.MACaddress = value; }
            get
            {
                return this.client.MACaddress;
            }
        }
        public byte[] userid
        {
            set { this.client.userid = value; }
            get
            {
                return this.client.userid;
            }
        }
        public string versionC
        {
            set { this.client.versionC = value; }
            get
            {
                return this.client.versionC;
            }
        }
    }
}
namespace NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService {
    using System;

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class DocumentKindEnumAttribute : Attribute
    {
        public DocumentKindEnumAttribute(string label)
        {
            this.label = label;
        }
        
        public static string GetLabel(Enum value)
        {
            Type type = value.GetType();
            string name = Enum.GetName(type, value);
            DocumentKindEnumAttribute[] attrs = (DocumentKindEnumAttribute[])type.GetField(name).GetCustomAttributes(typeof(DocumentKindEnumAttribute), false);
            return attrs[0].label;
        }
        string label;
    }
}
namespace NetworkTWAINWebServerClient.TWAINImageBox {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void conMFPCompletedEventHandler(object sender, conMFPCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void getImageBoxListCompletedEventHandler(object sender, getImageBoxListCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void getDocumentListCompletedEventHandler(object sender, getDocumentListCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void deleteDocumentCompletedEventHandler(object sender, deleteDocumentCompletedEventArgs e);
}
