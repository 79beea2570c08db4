using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Formatters;

namespace NetworkCommonUtility.Class.NotifyObject {
  /// <summary>
  /// 通知オブジェクトクラス
  /// </summary>
  public class NotificationObject : MarshalByRefObject {
    /// <summary>
    /// 通知用ハンドラ
    /// </summary>
    /// <param name="saveBox">保存ボックス</param>
    /// <param name="fileNms">ファイル名一覧</param>
    /// <param name="isLpd">LPD受信フラグ</param>
    public delegate void NotifyHandler(string saveBox, System.Collections.Generic.IList<string> fileNms, bool isLpd);

    /// <summary>
    /// Backing delegate for the event; it stays null until the first handler is added and goes back
    /// to null when the last one is removed.
    /// </summary>
    private NotifyHandler notifyHandler;
    /// <summary>
    /// 通知
    /// </summary>
    public event NotifyHandler notification {
      // Synchronized locks on the instance, so a subscribe and an unsubscribe running at the same
      // time cannot lose a handler while the delegate is being recombined.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        notifyHandler += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        notifyHandler -= value;
      }
    }

    /// <summary>
    /// 通知実行
    /// </summary>
    /// <param name="saveBox">保存ボックス</param>
    /// <param name="fileNms">ファイル名一覧</param>
    /// <param name="isLpd">LPD受信フラグ</param>
    public void DoNotification(string saveBox, System.Collections.Generic.IList<string> fileNms, bool isLpd) {
      // Runs every subscribed handler in order inside the process that hosts this object; a
      // handler must be subscribed before any client calls this.
      notifyHandler.Invoke(saveBox, fileNms, isLpd);
    }

  }

  /// <summary>
  /// 通知コントロールクラス
  /// </summary>
  public class NsuNotifyCtl {
    private const string mesageQue = "message";
    private static string channelName;
    /// <summary>
    /// チャンネル名
    /// </summary>
    public static string ChannelName {
      get {
        // Built once and then cached. Adding the Windows user name gives each signed-in user a
        // separate channel name: the text NsuNotification followed by that user name.
        if (String.IsNullOrEmpty(channelName)) {
          channelName = String.Format("NsuNotification{0}", Environment.UserName);
        }
        return channelName;
      }
    }
    /// <summary>
    /// メッセージキュー名
    /// </summary>
    public static string MessageQue {
      get {
        return mesageQue;
      }
    }
    /// <summary>
    /// 通知登録
    /// </summary>
    /// <param name="saveBox">保存ボックス</param>
    /// <param name="chName">チャンネル名</param>
    /// <param name="fileNms">ファイル名一覧</param>
    /// <param name="isLpd">LPD受信フラグ</param>
    public static void RegNotification(string saveBox, string chName, IList<string> fileNms, bool isLpd) {
      Boolean isRegChannel = false;
      IpcClientChannel ch = new IpcClientChannel();
      NotificationObject notification = new NotificationObject();

      try {
        // ChNameのチャンネルでIPC通信を行う
        ChannelServices.RegisterChannel(ch, true);
        // Recorded so that the finally block unregisters only a channel that this call actually
        // registered.
        isRegChannel = true;
        // IPCチャンネル上にあるNotificationObjクラスのオブジェクトをクライアントに渡す
        notification = (NotificationObject)Activator.GetObject(
          typeof(NotificationObject), String.Format("ipc://{0}/{1}", chName, mesageQue));
        // The proxy forwards this call to the hosting process. If nothing is listening on that
        // channel, the call throws here, and the finally block still unregisters the channel.
        notification.DoNotification(saveBox, fileNms, isLpd);
      } finally {
        if (isRegChannel && ch != null) {
          ChannelServices.UnregisterChannel(ch);
        }
        notification = null;
        ch = null;
      }
    }

  }
}
