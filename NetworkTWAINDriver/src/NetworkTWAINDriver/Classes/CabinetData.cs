/*
 * The state the driver's screens and dialogs share: the device connected to, the lists the device
 * returned, the box and documents chosen, where documents go, and the TWAIN transfer's signals.
 * One instance per process, from Instance(); ClearData empties it for the next TWAIN session.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;
using NetworkTWAINWebServerClient;
using NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService;

namespace NetworkTWAINDriver.Classes
{
    public class CabinetData
    {
        private static CabinetData instance;
        private static object syncRoot = new object();

        public static CabinetData Instance()
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new CabinetData();
                    }
                }
            }
            return instance;
        }

        private CabinetData()
        {
            ClearData();
        }

        public EXECTYPE ExecType;

        // 接続先デバイス
        public string ServerHostName;
        public string ServerIpAddress;
        public int ServerPortNo;
        public bool ServerSSL;
        public string ServerLocation;

        public string ClientVersion;
        public int ClientCharaSet;

        private int serverCharaSet;
        /// <summary>
        /// The character set the device named in conMFP; names coming from the device are decoded
        /// with it.
        /// </summary>
        public int ServerCharaSet
        {
            get { return serverCharaSet; }
            set
            {
                serverCharaSet = value;
                WebClientUtil.EncodValue = value;
            }
        }

        public ClientInfo ClientInfoCabinet;
        public ImageBoxList ImageBoxListCabinet;
        public DocumentList DocumentListCabinet;

        /// <summary>-1 while no box is chosen.</summary>
        public int SelectBoxid;
        public string Inputpass;
        /// <summary>The chosen documents, by their document ids (the list's hidden docid column).</summary>
        public string[] SelectDocid;
        public int SelectDocidIndex;

        private string localFilePath;
        /// <summary>The download folder (standalone) or the page file the data source asked for
        /// (TWAIN). Never null: the list screen locks on it.</summary>
        public string LocalFilePath
        {
            get { return localFilePath; }
            set { localFilePath = value ?? ""; }
        }

        private string tmpLocalFilePath;
        /// <summary>
        /// A .tmp path in the driver's own temporary folder, where a document is downloaded before
        /// its pages are converted; a new one is made whenever it was cleared.
        /// </summary>
        public string TmpLocalFilePath
        {
            get
            {
                if (string.IsNullOrEmpty(tmpLocalFilePath))
                {
                    Directory.CreateDirectory(TmpFolder);
                    tmpLocalFilePath = Path.Combine(TmpFolder, Guid.NewGuid().ToString("N") + ".tmp");
                }
                return tmpLocalFilePath;
            }
            set { tmpLocalFilePath = value; }
        }

        private static readonly string TmpFolder = Path.Combine(Path.GetTempPath(), "NetworkTWAINDriver" + Path.DirectorySeparatorChar + "tmp");

        public bool NextPage;
        public ManualResetEvent WaitSignal;

        public ImageBox GetImageBox(int boxid)
        {
            if (ImageBoxListCabinet != null && ImageBoxListCabinet.results != null)
            {
                foreach (ImageBox box in ImageBoxListCabinet.results)
                {
                    if (box != null && box.boxid == boxid)
                    {
                        return box;
                    }
                }
            }
            return null;
        }

        /// <param name="key">the document's id, as the list screen's hidden docid column holds it</param>
        public Document GetDocument(string key)
        {
            if (DocumentListCabinet != null && DocumentListCabinet.results != null)
            {
                foreach (Document doc in DocumentListCabinet.results)
                {
                    if (doc != null && doc.docid == key)
                    {
                        return doc;
                    }
                }
            }
            return null;
        }

        /// <summary>The calling application's window, from its handle.</summary>
        public Control GetTwainAppObject(IntPtr handle)
        {
            return Control.FromHandle(handle);
        }

        /// <summary>Removes the downloaded temporary files and forgets their path.</summary>
        public void ClearTmpFileFullPath()
        {
            tmpLocalFilePath = "";
            if (Directory.Exists(TmpFolder))
            {
                foreach (string file in Directory.GetFiles(TmpFolder))
                {
                    File.Delete(file);
                }
            }
        }

        public void ClearData()
        {
            ServerHostName = "";
            ServerIpAddress = "";
            ServerPortNo = 0;
            ServerSSL = false;
            ServerLocation = "";
            ClientVersion = NtdConfig.GetSetting(NtdSections.ClientWebService, "client_version");
            int charSet;
            ClientCharaSet = int.TryParse(NtdConfig.GetSetting(NtdSections.ClientWebService, "client_charset"), out charSet) ? charSet : (int)TIB_CHARACTER_SET.TIB_CHARACTER_SJIS;
            ServerCharaSet = 0;
            ClientInfoCabinet = null;
            ImageBoxListCabinet = null;
            DocumentListCabinet = null;
            SelectBoxid = -1;
            Inputpass = "";
            SelectDocid = null;
            SelectDocidIndex = 0;
            LocalFilePath = "";
            tmpLocalFilePath = "";
            NextPage = false;
            WaitSignal = new ManualResetEvent(false);
        }
    }
}
