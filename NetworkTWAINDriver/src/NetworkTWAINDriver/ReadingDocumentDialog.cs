/*
 * Downloads the selected documents one at a time from the document server and, in scanner-driver
 * mode, turns each downloaded file into bitmaps one page per run. WorkingDialog_Shown or
 * DocumentDownLoadStart picks the document at CabinetData's SelectDocidIndex, builds the local
 * path and request URI, and starts backwork. When backwork finishes, save-only mode closes the
 * dialog, while scanner mode starts the inherited backgroundWorker1, whose DowWork converts one
 * page. After each page a thread message to ParentThreadId carries 2 for more work, 1 for the end, or
 * -1 for an error. NextBmpConvStart or DocumentDownLoadStart then continues, sharing the page
 * counters, progress totals and the CabinetData index.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;

using NetworkTWAINDriver.Classes;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;
using NetworkTWAINDriver.NetworkTWAINDriverDocumentConverter;

namespace NetworkTWAINDriver
{
	public class ReadingDocumentDialog : WorkingDialog
	{
		/// <summary>
		/// Reloaded from CabinetData at every start, so it always matches SelectDocidIndex at that
		/// moment.
		/// </summary>
		private NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.Document document;
		/// <summary>
		/// In scanner mode this is the temp path with ".tmp" swapped for the document's extension;
		/// in save-only mode it is LocalFilePath plus the document name. A failed or cancelled
		/// download deletes it.
		/// </summary>
		private string localfile="";
		/// <summary>
		/// Each document gets an equal share of the bar. Staying at 1 when nothing is selected
		/// keeps the progress divisions finite.
		/// </summary>
		private int DocNum=1;
		/// <summary>
		/// Page count of the current file, read once per document; 0 means it has not been read
		/// yet.
		/// </summary>
		int MaxfileIndex=0;
		/// <summary>
		/// Number of pages already converted; both counters go back to 0 when moving to the next
		/// document.
		/// </summary>
		int NextfileIndex=0;
		uint ParentThreadId;
		/// <summary>
		/// Progress earned by finished documents; progressvalue holds the current document's share
		/// and is added here when that document ends.
		/// </summary>
		private double BeforeProgressValue=0;
		System.ComponentModel.BackgroundWorker backwork;
		double progressvalue=0;
		private DocumentConverter dc=null;
		/// <summary>
		/// Until this is true, WorkingDialog_FormClosing turns any close into a cancel.
		/// </summary>
		private bool Isfinish=false;
		private System.ComponentModel.IContainer components;
		private string overwrite1="";
		private string overwrite2="";
		private string overwrite3="";
		/// <summary>
		/// Loaded in OnLoad; overwrite is the text of the replace-existing-file prompt.
		/// </summary>
		private string overwrite="";

		/// <summary>
		/// ParentThreadId is the thread that receives the completion messages posted by the completion
		/// handlers.
		/// </summary>
		public ReadingDocumentDialog(uint parentThreadId)
		{
			InitializeComponent();
			ParentThreadId=parentThreadId;

			backwork = new System.ComponentModel.BackgroundWorker();
			//BackgroundWorkerに対して非同期処理を実行する
			//進捗状況を通知できるようにする
			backwork.WorkerReportsProgress = true;
			//キャンセルできるようにする
			backwork.WorkerSupportsCancellation = true;
			//DoWorkイベントハンドラを追加
			//この中に時間のかかる処理を書く
			backwork.DoWork +=
				new System.ComponentModel.DoWorkEventHandler(backwork_DoWork);
			//ProgressChangedイベントハンドラを追加
			//この中でUIに対して処理を行うことができる
			backwork.ProgressChanged +=
				new System.ComponentModel.ProgressChangedEventHandler(
				backwork_ProgressChanged);
			//RunWorkerCompletedイベントハンドラを追加
			//非同期処理が終了したときの処理を書く
			backwork.RunWorkerCompleted +=
				new System.ComponentModel.RunWorkerCompletedEventHandler(
				backwork_RunWorkerCompleted);

			// The configured reading_doc timeout applies only when it is numeric; otherwise the
			// inherited timeout value stays.
			NetworkCommonUtility.Class.CheckUtil cu=new NetworkCommonUtility.Class.CheckUtil();
			if (!String.IsNullOrEmpty(NtdConfig.GetSetting(NtdSections.TimeOut,"reading_doc"))){
				string _tm = NtdConfig.GetSetting(NtdSections.TimeOut,"reading_doc");
				if(cu.IsNumeric(_tm)){
                    timeout = Convert.ToInt32(_tm);
				}
			}

			if(CabinetData.Instance().SelectDocid != null && CabinetData.Instance().SelectDocid.Length >0){
				DocNum = CabinetData.Instance().SelectDocid.Length;
			}
		}

		/// <summary>
		/// Argument is the Uri built by the start methods. The outer loop repeats the whole request
		/// while the server answers 503 during disk wake-up.
		/// </summary>
		private void backwork_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			int pval = 0;
			do {
				// A fresh request is made each attempt because an HttpWebRequest cannot be sent
				// twice.
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create((Uri)e.Argument);
	            LogUtil.PutInfoLog("[ReadDocDlg]DL START  uri=" + ((Uri)e.Argument).AbsoluteUri + " timeout=" + timeout.ToString());
				req.Timeout = timeout;
	            // An empty WebProxy sends the request directly, with no system proxy settings.
	            WebProxy _proxy = new WebProxy();
	            req.Proxy = _proxy;

				 //Cache制御
	    	    System.Net.Cache.HttpRequestCachePolicy policy =
	        	    new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
			
				// NoCacheNoStore keeps a retry from being answered out of a cache.
				req.CachePolicy =policy;
			
	            Stream stContent = null ;
	            FileStream stOutput = null ;
	            try{
	                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
	                stContent = res.GetResponseStream() ;
					if (stContent.CanTimeout){
	                    stContent.ReadTimeout=timeout;
					}
					int chunkSize = 1000 ;
					int receivedBytes=0;
	                // FileMode.Create truncates the file, so every retry starts the local copy
	                // from zero.
	                stOutput = new FileStream(localfile,FileMode.Create) ;
	                long ContentLength = res.ContentLength ;
					int Read=0;
					do{
						// Receiving data means the server is awake, so a pending wait timer from
						// an earlier 503 is cleared.
						if(timer1.Enabled){
							ClearTimerThread();
						}
						byte[] Buffer = new byte[chunkSize] ;
						Read = stContent.Read(Buffer,0,chunkSize) ;
						if(Read == 0){break;}
						stOutput.Write(Buffer,0,Read);
						receivedBytes=receivedBytes+Read;
	                    // Reports the integer percentage only when it grows; for example, 250000
	                    // of 1000000 bytes gives 25. The product is a long, so files over 21 MB do
	                    // not overflow it.
	                    if(pval < (int)(receivedBytes*100L/ContentLength)){
	                        pval=(int)(receivedBytes*100L/ContentLength);
	                        backwork.ReportProgress(pval);
	                    }
						// Both the worker's cancel request and the inherited Is_Cancel flag end
						// the transfer by throwing "cancel". Because DoWork throws, the completed
						// event sees Error set and Cancelled false, and it matches that message
						// text.
						if(backwork.CancellationPending){
							e.Cancel = true;
							throw new Exception("cancel");
						}
						if(Is_Cancel){
							e.Cancel = true;
							throw new Exception("cancel");
						}
					}while(ContentLength > receivedBytes);
					// A body shorter or longer than Content-Length ends as a corrupt-file error.
					if(ContentLength != receivedBytes){
						throw new Exception("ファイルが破損している。");
					}
	            }
				catch(WebException wex){
	                LogUtil.PutFatalLog("[ReadDocDlg]DL ERR HTTPErr:status"+wex.Status.ToString());
	                LogUtil.PutFatalLog(wex);
	                HttpWebResponse hres = (HttpWebResponse)wex.Response;
	                if(hres !=null){
	                    LogUtil.PutErrorLog("[ReadDocDlg]Hit HDD Sleep");
	                    if(hres.StatusCode == HttpStatusCode.ServiceUnavailable){
							// The timer is armed only once, so repeated 503s during one wait do
							// not restart it.
							if(!timer1.Enabled){
	                            string retryAfter=hres.GetResponseHeader("Retry-After");
	                            LogUtil.PutInfoLog("[ReadDocDlg]HDD Sleep interval:"+retryAfter);
	                            // Retry-After is taken in seconds; "30" gives 30000 ms. A
	                            // non-numeric header throws here and fails the download.
	                            interval=Convert.ToInt16(retryAfter)*1000;
								SetTimerThread();
							}
							// Closed so that the connection is free for the retry.
							hres.Close();
	                    }else{
	                        hres.Close();
	                        throw wex;
	                    }
	                }else{
	                    throw wex;
	                }
	            }
				catch(Exception ex){
					if(timer1.Enabled){
						ClearTimerThread();
					}
	                LogUtil.PutFatalLog("[ReadDocDlg]DL ERR unknow");
	                LogUtil.PutFatalLog(ex);
	                throw ex; 
	            }
				finally{
	                if( stContent != null ) {
	                    stContent.Close() ;
	                }
	                if( stOutput != null) {
	                    stOutput.Close();
	                }
	            }
				// A cancel request noticed between attempts ends as Cancelled without an error.
				if(backwork.CancellationPending){
					e.Cancel=true;
					return;
				}
				if(Is_Cancel){
					e.Cancel=true;
					throw new Exception("cancel");
				}
				// When the inherited timer_tick flag is set, the wait is abandoned with an error.
				if(timer_tick){
					LogUtil.PutInfoLog("[ReadDocDlg]HDD SLEEP ERROR TIMEOUT ");
					throw new Exception("HDD SLEEP TIMEOUT");
				}
				// With no timer running, the body was read in full, so the loop ends. Otherwise it
				// sleeps for the Retry-After interval and requests again.
				if(!timer_tick && !timer1.Enabled){
					LogUtil.PutInfoLog("[ReadDocDlg]DL FINISH ");
					break;
				}else{
					LogUtil.PutInfoLog("[ReadDocDlg]HDD SLEEP RETRY ");
					System.Threading.Thread.Sleep(interval);
				}
			}while(!timer_tick);
		}

		/// <summary>
		/// Runs once the dialog is visible and uses the same start sequence as
		/// DocumentDownLoadStart.
		/// </summary>
		protected override void WorkingDialog_Shown(object sender, System.EventArgs e)
		{
	        LogUtil.PutInfoLog("[ReadDocDlg]Read Dlg Show");
			document = CabinetData.Instance().GetDocument(CabinetData.Instance().SelectDocid[CabinetData.Instance().SelectDocidIndex]);

			// More converted pages than the page count means the shared counters are out of step,
			// so the start stops.
			if(MaxfileIndex < NextfileIndex){
				throw new Exception("ｲﾝﾃﾞｯｸｽが不正");
			}
			//both save and application
			if(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN){
				string extd=document.doctypte;
				// Adds the dot when the server gives a bare type: "pdf" becomes ".pdf".
				if(extd[0] !='.'){
					extd="."+extd;
				}
				localfile=CabinetData.Instance().TmpLocalFilePath.Replace(".tmp",extd);
				CabinetData.Instance().TmpLocalFilePath=localfile;
			}
			else{//save only
				localfile=CabinetData.Instance().LocalFilePath+"\\"+document.docname;
				// A document name such as "..\x.pdf" would land outside the chosen folder, so it
				// is refused.
				if(!IsInsideFolder(CabinetData.Instance().LocalFilePath,localfile)){
					throw new Exception("ファイル名が不正");
				}
				if(File.Exists(localfile)){
					string ttl="";
	                if (!String.IsNullOrEmpty(NameConfig.GetSetting(NameSections.ReadingDialog,"dlfile_overtitle"))){
	                    ttl = NameConfig.GetSetting(NameSections.ReadingDialog,"dlfile_overtitle");
	                }
					string msg=overwrite;
					DialogResult re=MessageBox.Show(this,msg,ttl,MessageBoxButtons.YesNo,MessageBoxIcon.Question);
					// Declining the overwrite skips this document. The result is RESULT_NOERROR
					// while more documents follow, or RESULT_CANCEL on the last one.
					if(re != DialogResult.Yes){
						if(CabinetData.Instance().SelectDocid.Length > CabinetData.Instance().SelectDocidIndex+1){
							daialogResult = WORKINGDIALOG_RESULT.RESULT_NOERROR;
						}
						else{
							daialogResult = WORKINGDIALOG_RESULT.RESULT_CANCEL;
						}
						Is_Cancel=false;
						Isfinish=true;
						this.Close();
						return;
					}
				}
			}
			// NextfileIndex 0 means a new document, so it must be downloaded; otherwise only
			// conversion of the next page is started.
			if(NextfileIndex ==0){
				if(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN){
					string path=System.IO.Path.GetDirectoryName(localfile);
					// Empties the temp folder so files and pages from an earlier document cannot
					// mix with this one.
					string[] files= Directory.GetFiles(path);
					if (files != null && files.Length > 0){
						foreach(string file in files){
							File.Delete(file);                    
						}
					}
				}
				string head= "http://";
				if(CabinetData.Instance().ServerSSL){
					head="https://";
				}

	            LogUtil.PutInfoLog("[ReadDocDlg]Src URI="+ document.uri);
                // After the scheme is removed, token 0 is the server's own host and is skipped.
                // The configured ServerIpAddress replaces it, and an address without a dot is
                // bracketed as IPv6.
                string workUri = document.uri.Replace(head,"");
	            string[] tkUri = workUri.Split('/');
	            string URLBase=head;
	            if(CabinetData.Instance().ServerIpAddress.IndexOf(".")<0){
	                URLBase = URLBase+"["+CabinetData.Instance().ServerIpAddress+"]";
	            }else{
	                URLBase +=CabinetData.Instance().ServerIpAddress;
	            }
	        
	            // UrlEncode turns spaces into "+", so each segment is split on spaces and rejoined
	            // with %20. For example, "My File.pdf" becomes "My%20File.pdf".
	            for(int i=1;i<tkUri.Length;i++){
	                if(tkUri[i].IndexOf(' ')>=0){
	                    string[] bufpth = tkUri[i].Split(' ');
	                    string workpth=System.Web.HttpUtility.UrlEncode(bufpth[0]);
	                    for(int j=1;j<bufpth.Length;j++){
	                        workpth=workpth+"%20"+System.Web.HttpUtility.UrlEncode(bufpth[j]);
	                    }
	                    URLBase =URLBase+"/"+workpth;
	                }else{
	                    URLBase =URLBase+"/"+System.Web.HttpUtility.UrlEncode(tkUri[i]);
	                }
	            }
	            LogUtil.PutInfoLog("[ReadDocDlg]Convert URI="+ URLBase);
        
	            Uri serverURI = new System.Uri(URLBase);
				backwork.RunWorkerAsync(serverURI);
				return;
			}
			if(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN){
				backgroundWorker1.RunWorkerAsync(100);
			}
		}

		/// <summary>
		/// Load runs before Shown, so the overwrite prompt text is ready before WorkingDialog_Shown
		/// can show it.
		/// </summary>
		private void OnLoad(object sender, System.EventArgs e)
		{
			Text=GetName(NameSections.ReadingDialog,"title_title");
			label1.Text=GetName(NameSections.ReadingDialog,"state_serching");
			button1.Text=GetName(NameSections.ReadingDialog,"cancel_button");
			
			overwrite1=GetName(NameSections.ReadingDialog,"dlfile_overwrite1");
			overwrite2=GetName(NameSections.ReadingDialog,"dlfile_overwrite2");
			overwrite3=GetName(NameSections.ReadingDialog,"dlfile_overwrite3");
			overwrite=GetName(NameSections.ReadingDialog,"dlfile_overwrite");  
		}

		/// <summary>
		/// Maps the download percentage onto the whole bar. With 2 documents in scanner mode, a
		/// full download gives 100/2/2 = 25, and conversion supplies the other half of that
		/// document's share.
		/// </summary>
		private void backwork_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			if(backwork.IsBusy){

				if(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN){
					progressvalue=(e.ProgressPercentage/(double)DocNum)/2;
				}
				else{//save only
					progressvalue=(e.ProgressPercentage/(double)DocNum)*1;
				}
				// The bar shows the overall value, which only grows.
				if((int)(BeforeProgressValue+progressvalue) > progressBar1.Value){
					progressBar1.Value= (int)(BeforeProgressValue+progressvalue);
				}
			}
		}

		/// <summary>
		/// Turns the download outcome into daialogResult and decides whether to close, continue
		/// into conversion, or notify ParentThreadId.
		/// </summary>
		private void backwork_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null && !e.Cancelled){
				if(e.Error.Message.Equals("cancel")){
					daialogResult = WORKINGDIALOG_RESULT.RESULT_CANCEL;
		            LogUtil.PutInfoLog("[ReadDocDlg]DL Cancel Completed");
					if(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN){
		                TWAINMessage.WINAPI_PostThreadMessage(ParentThreadId,(int)NetworkTWAINDriver.Classes.TWAINVALUE.TWM_TWAINCPC_COMPLTE,IntPtr.Zero,IntPtr.Zero);
					}
				}
				else{
					//キャンセルでない。
					daialogResult = WORKINGDIALOG_RESULT.RESULT_ERROR_NW;
					LogUtil.PutFatalLog("[ReadDocDlg]DL Err Completed");
					// A WebException message carries the HTTP code, such as "(404) Not Found", so
					// a missing document is told apart from other network errors.
					if(e.Error.Message.IndexOf("404",0) >=0){
						daialogResult = WORKINGDIALOG_RESULT.RESULT_ERROR_NOT_FOUND;
					}
				}
			}
			else if(e.Cancelled){
				daialogResult = WORKINGDIALOG_RESULT.RESULT_CANCEL;
	            LogUtil.PutInfoLog("[ReadDocDlg]DL Cancel Completed");
				if(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN){
	                TWAINMessage.WINAPI_PostThreadMessage(ParentThreadId,(int)NetworkTWAINDriver.Classes.TWAINVALUE.TWM_TWAINCPC_COMPLTE,IntPtr.Zero,IntPtr.Zero);
				}
			}
			else{
	            LogUtil.PutInfoLog("[ReadDocDlg]DL Completed");
				if(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN){
					// A download that succeeds in scanner mode continues straight into page
					// conversion.
					backgroundWorker1.RunWorkerAsync(100);
				}else{
					daialogResult = WORKINGDIALOG_RESULT.RESULT_NOERROR;
					BeforeProgressValue+=progressvalue;
				}
			}
			// The downloaded file is kept only when daialogResult is RESULT_NOERROR.
			if(File.Exists(localfile)){
				if(daialogResult != WORKINGDIALOG_RESULT.RESULT_NOERROR){
					File.Delete(localfile);
				}
			}
			// Closes in save-only mode and after scanner-mode network or not-found errors. Setting
			// Isfinish first lets WorkingDialog_FormClosing allow the close.
			if (CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_STANDALONE || ((CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN && daialogResult == WORKINGDIALOG_RESULT.RESULT_ERROR_NW)||(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN && daialogResult == WORKINGDIALOG_RESULT.RESULT_ERROR_NOT_FOUND))){
				Is_Cancel=false;
				Isfinish=true;
				this.Close();
			}
		}
		
		/// <summary>
		/// Each run converts exactly one page, numbered from 1, into LocalFilePath, reopening the
		/// downloaded file every time.
		/// </summary>
		protected override void DowWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
            LogUtil.PutInfoLog("[ReadDocDlg]CnvFile START");
			int ret=0;
			try {                
				if(Is_Cancel){
					e.Cancel= true;
					return;
				}
				// One converter is created and reused for every page and document.
				if(dc == null){
					dc = new DocumentConverter("log.txt");
				}
				// Ｐｄｆ解析クラス オープン処理
                dc.FileOpen(localfile);
				// The page count is read only for a new document; the reset in RunWorkerCompleted
				// forces a fresh read.
				if(MaxfileIndex == 0){   
			        MaxfileIndex = (int)dc.FioGetPageNumsHandle();
			        LogUtil.PutInfoLog("[ReadDocDlg]GetPageNums: page=" + MaxfileIndex.ToString());
				}
			    // Zero or negative page counts come back as error codes and fail the conversion.
			    if (MaxfileIndex <=0){
			        LogUtil.PutFatalLog("[ReadDocDlg]CnvFile Error: code=" + MaxfileIndex.ToString());
					throw new Exception("[ReadDocDlg]CnvFile Error");
			    }
			    else{
		            LogUtil.PutInfoLog("[ReadDocDlg]CnvFile BMP START:srcfile="+localfile+"dstfile="+CabinetData.Instance().LocalFilePath+"PageNo="+NextfileIndex.ToString());
			        //PDF→BMP
					ret=dc.FileConvertToBMPHandle(CabinetData.Instance().LocalFilePath, ++NextfileIndex,(uint)MaxfileIndex);

		            LogUtil.PutInfoLog("[ReadDocDlg]CnvFile BMP END");

				    if (ret != 0){
			            LogUtil.PutFatalLog("[ReadDocDlg]CnvFile BMP ERROR ret=" + ret.ToString());
			            throw new Exception("[ReadDocDlg]CnvFile BMP ERROR："+ ret);
					}
			    }
			}
			catch (Exception ex) {
	            LogUtil.PutFatalLog("[ReadDocDlg]CnvFile EXCEPTION ERROR ");
	            LogUtil.PutFatalLog(ex);
			    throw ex;
			}

			// Cancellation is checked only after the page has been written.
			if(backgroundWorker1.CancellationPending){
				e.Cancel=true;
			}
			else{
				e.Result= WORKINGDIALOG_RESULT.RESULT_NOERROR;
			}

			// Each page adds 50/DocNum/MaxfileIndex; with 2 documents of 5 pages, that is 5 per
			// page, or 25 per document.
			progressvalue +=  (50.0 /  DocNum/MaxfileIndex);
			int progress=(int)(BeforeProgressValue+progressvalue);
			if(progress > 100){
				progress=100;
			}
			backgroundWorker1.ReportProgress(progress);
            LogUtil.PutInfoLog("[ReadDocDlg]CnvFile End");
		}

		/// <summary>
		/// Publishes NextPage and posts a message to ParentThreadId: wParam -1 for an error, 2 while
		/// pages or documents remain, and 1 at the end.
		/// </summary>
		protected override void RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			bool IsFin=false;
			if(MaxfileIndex > NextfileIndex){
				CabinetData.Instance().NextPage=true;
			}
			else{
				CabinetData.Instance().NextPage=false;
			}
			if (e.Error != null)
			{
				//EXCEPTION　シナリオ
	            LogUtil.PutFatalLog("[ReadDocDlg]CnvFile Error Complete");
				
				LogUtil.PutFatalLog(e.Error);
				IsFin=true;//文書一覧画面を閉じる
				daialogResult = WORKINGDIALOG_RESULT.RESULT_ERROR_FILE;
				
	            TWAINMessage.WINAPI_PostThreadMessage(ParentThreadId,(int)TWAINVALUE.TWM_TWAINDLFILE_COMPLTE,new IntPtr(-1),IntPtr.Zero);
			}
			else if (e.Cancelled)
			{
				//キャンセルシナリオ
				daialogResult = WORKINGDIALOG_RESULT.RESULT_CANCEL;
	            LogUtil.PutInfoLog("[ReadDocDlg]CnvFile Cancel Complete");
	            TWAINMessage.WINAPI_PostThreadMessage(ParentThreadId,(int)TWAINVALUE.TWM_TWAINCPC_COMPLTE,IntPtr.Zero,IntPtr.Zero);
			}
			else{
                // A failure to open LocalFilePath for reading is only shown in a message box and
                // does not change the result.
                try{
                    FileInfo fi=new FileInfo(CabinetData.Instance().LocalFilePath);
                    FileStream fs = fi.OpenRead();
                    fs.Close();
                }
                catch (Exception ex){
                    MessageBox.Show(ex.Message);
                }
		
                LogUtil.PutInfoLog("[ReadDocDlg]CnvFile Complete");
		
				daialogResult = WORKINGDIALOG_RESULT.RESULT_NOERROR;

				// The counters are kept, so NextBmpConvStart converts the following page.
				if(IsNextPage){
					//処理は繰り返しなので完了しない。
		            TWAINMessage.WINAPI_PostThreadMessage(ParentThreadId,(int)TWAINVALUE.TWM_TWAINDLFILE_COMPLTE,new IntPtr(2),IntPtr.Zero);
					LogUtil.PutInfoLog("[ReadDocDlg]CnvFile to be NextPage....");
				}
				else{
					if(CabinetData.Instance().SelectDocid.Length > CabinetData.Instance().SelectDocidIndex+1){
			            TWAINMessage.WINAPI_PostThreadMessage(ParentThreadId,(int)TWAINVALUE.TWM_TWAINDLFILE_COMPLTE,new IntPtr(2),IntPtr.Zero);
						LogUtil.PutInfoLog("[ReadDocDlg]CnvFile to be NextImg....");
						// Resetting the counters makes the next DocumentDownLoadStart download the
						// next document instead of converting.
						MaxfileIndex=0;
						NextfileIndex=0;
					}
					else{
						IsFin=true;
						progressBar1.Value =100;
			            TWAINMessage.WINAPI_PostThreadMessage(ParentThreadId,(int)TWAINVALUE.TWM_TWAINDLFILE_COMPLTE,new IntPtr(1),IntPtr.Zero);
			            LogUtil.PutInfoLog("[ReadDocDlg]CnvFile Fin");	
					}
					// Moves to the next document, banks this one's progress and closes the
					// converter's file.
					CabinetData.Instance().SelectDocidIndex++;
					BeforeProgressValue+=progressvalue;
					CabinetData.Instance().TmpLocalFilePath="";
					dc.FileClose();
				}
			}

			// The temp file path is cleared after an error or after the last document, not between
			// pages.
			if(IsFin){
				CabinetData.Instance().ClearTmpFileFullPath();
			}
		}

		protected override void CancelControllView(){
			label1.Text=GetName(NameSections.ReadingDialog,"state_stopping");
			base.CancelControllView();
		}
		/// <summary>
		/// Is_Cancel is set first so the running worker's loop sees it. A running conversion is
		/// cancelled by the base class, and a running download through CancelAsync, which is
		/// checked once per chunk.
		/// </summary>
		protected override void button1_Click(object sender, System.EventArgs e)
		{
			Is_Cancel=true;
			if(backgroundWorker1.IsBusy){
				base.button1_Click(sender,e);
			}
			else{
				if(backwork.IsBusy){
					backwork.CancelAsync();
					CancelControllView();
				}
				else{
					CancelControllView();
				}
			}
		}

		/// <summary>
		/// Conversion progress is already an overall value, so it is written directly. Lower values
		/// and values arriving after a cancel request are ignored.
		/// </summary>
		protected override void ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			if(e.ProgressPercentage > progressBar1.Value ){
				if(backgroundWorker1.IsBusy){
					if(!backgroundWorker1.CancellationPending){
						progressBar1.Value= e.ProgressPercentage;
					}
				}
			}
		}

		/// <summary>
		/// Cancels by the same path as the Cancel button.
		/// </summary>
		public void DoCancel(){
			button1.PerformClick();
		}

		/// <summary>
		/// True while pages remain: with 5 pages and 3 converted it is true, and with 5 converted
		/// it is false.
		/// </summary>
		public bool IsNextPage{
			get{
				bool isnp=false;
				if(MaxfileIndex > NextfileIndex){
					isnp=true;
				}
				return isnp;
			}
		}

        /// <summary>
        /// Once the path already carries the extension, the ".tmp" replace leaves it unchanged
        /// before the next page run starts.
        /// </summary>
        public void NextBmpConvStart(){

			if(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN){
				string extd=document.doctypte;
				if(extd[0] !='.'){
					extd="."+extd;
				}
				localfile=CabinetData.Instance().TmpLocalFilePath.Replace(".tmp",extd);
				CabinetData.Instance().TmpLocalFilePath=localfile;
			}
            backgroundWorker1.RunWorkerAsync(100);
        }
		
		/// <summary>
		/// GetFullPath resolves "..", and the trailing backslash stops "C:\Output\a" from matching
		/// the folder "C:\Out". The length test refuses the folder itself, as with an empty name.
		/// The comparison ignores case, as Windows paths do. Backslashes are read as separators
		/// where they are not (Mono), so that ".." in "dir\..\x" is resolved there too.
		/// </summary>
		private static bool IsInsideFolder(string folder, string file){
			string root = Path.GetFullPath((folder + "\\").Replace('\\', Path.DirectorySeparatorChar));
			string full = Path.GetFullPath(file.Replace('\\', Path.DirectorySeparatorChar));
			return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Public entry that repeats WorkingDialog_Shown's start sequence for the document at the
		/// current SelectDocidIndex.
		/// </summary>
		public void DocumentDownLoadStart(){
			document = CabinetData.Instance().GetDocument(CabinetData.Instance().SelectDocid[CabinetData.Instance().SelectDocidIndex]);

			if(MaxfileIndex < NextfileIndex){
				throw new Exception("ｲﾝﾃﾞｯｸｽが不正");
			}
			//both save and application
			if(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN){
				string extd=document.doctypte;
				if(extd[0] !='.'){
					extd="."+extd;
				}
				localfile=CabinetData.Instance().TmpLocalFilePath.Replace(".tmp",extd);
				CabinetData.Instance().TmpLocalFilePath=localfile;
			}
			else{//save only
				localfile=CabinetData.Instance().LocalFilePath+"\\"+document.docname;
				if(!IsInsideFolder(CabinetData.Instance().LocalFilePath,localfile)){
					throw new Exception("ファイル名が不正");
				}
				if(File.Exists(localfile)){
					string ttl="";
	                if (!String.IsNullOrEmpty(NameConfig.GetSetting(NameSections.ReadingDialog,"dlfile_overtitle"))){
	                    ttl = NameConfig.GetSetting(NameSections.ReadingDialog,"dlfile_overtitle");
	                }
					string msg=overwrite;
					DialogResult re=MessageBox.Show(this,msg,ttl,MessageBoxButtons.YesNo,MessageBoxIcon.Question);
					if(re != DialogResult.Yes){
						if(CabinetData.Instance().SelectDocid.Length > CabinetData.Instance().SelectDocidIndex+1){
							daialogResult = WORKINGDIALOG_RESULT.RESULT_NOERROR;
						}
						else{
							daialogResult = WORKINGDIALOG_RESULT.RESULT_CANCEL;
						}
						Is_Cancel=false;
						Isfinish=true;
						this.Close();
						return;
					}
				}
			}
			if(NextfileIndex ==0){
				if(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN){
					string path=System.IO.Path.GetDirectoryName(localfile);
					string[] files= Directory.GetFiles(path);
					if (files != null && files.Length > 0){
						foreach(string file in files){
							File.Delete(file);                    
						}
					}
				}
				string head= "http://";
				if(CabinetData.Instance().ServerSSL){
					head="https://";
				}

	            LogUtil.PutInfoLog("[ReadDocDlg]Src URI="+ document.uri);
                string workUri = document.uri.Replace(head,"");
	            string[] tkUri = workUri.Split('/');
	            string URLBase=head;
	            if(CabinetData.Instance().ServerIpAddress.IndexOf(".")<0){
	                URLBase = URLBase+"["+CabinetData.Instance().ServerIpAddress+"]";
	            }else{
	                URLBase +=CabinetData.Instance().ServerIpAddress;
	            }
	        
	            for(int i=1;i<tkUri.Length;i++){
	                if(tkUri[i].IndexOf(' ')>=0){
	                    string[] bufpth = tkUri[i].Split(' ');
	                    string workpth=System.Web.HttpUtility.UrlEncode(bufpth[0]);
	                    for(int j=1;j<bufpth.Length;j++){
	                        workpth=workpth+"%20"+System.Web.HttpUtility.UrlEncode(bufpth[j]);
	                    }
	                    URLBase =URLBase+"/"+workpth;
	                }else{
	                    URLBase =URLBase+"/"+System.Web.HttpUtility.UrlEncode(tkUri[i]);
	                }
	            }
	            LogUtil.PutInfoLog("[ReadDocDlg]Convert URI="+ URLBase);
        
	            Uri serverURI = new System.Uri(URLBase);
				backwork.RunWorkerAsync(serverURI);
				return;
			}
			if(CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN){
				backgroundWorker1.RunWorkerAsync(100);
			}
        }
		protected override void timer1_Tick(object sender, EventArgs e)
		{
			base.timer1_Tick(sender,e);
		}

		/// <summary>
		/// While a worker runs, or before Isfinish is set, closing becomes a cancel and the form
		/// stays open. The completion handlers close it later.
		/// </summary>
		protected override void WorkingDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(backgroundWorker1.IsBusy || backwork.IsBusy){
				button1.PerformClick();
				Is_Cancel=true;
				e.Cancel=true;
			}
			else{
				if(!Isfinish){
					button1.PerformClick();
					Is_Cancel=true;
					e.Cancel=true;
				}
			}
		}
		/// <summary>
		/// Shows the waiting text together with starting timer1; clearTimer restores the searching
		/// text when it stops.
		/// </summary>
		protected override void setTimer(){
			label1.Text=GetName(NameSections.ReadingDialog,"state_waitting");
			timer1.Start();
		}
		protected override void clearTimer(){
			label1.Text=GetName(NameSections.ReadingDialog,"state_serching");
			timer1.Stop();
		}
		protected override void Dispose(bool disposing){
			if(disposing && components != null){
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。 
		/// </summary> 
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// ReadingDocumentDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(412, 145);
			this.Name = "ReadingDocumentDialog";
			this.Text = "ReadingDocumentDialog";
			this.Load += new System.EventHandler(this.OnLoad);
			this.Controls.SetChildIndex(this.progressBar1, 0);
			this.Controls.SetChildIndex(this.button1, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.pictureBox1, 0);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
