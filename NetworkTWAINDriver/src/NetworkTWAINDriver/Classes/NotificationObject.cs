/*
 * Relays a save-box value and a file name to every subscribed handler through DoNotification.
 * Deriving from MarshalByRefObject lets callers in another application domain reach the object by
 * reference.
 */
using System;
namespace NetworkTWAINDriver.Classes
{
	/// <summary>
	/// 保存先と保存ファイル名を通知するオブジェクトです。
	/// </summary>
	public class NotificationObject: MarshalByRefObject
	{

		public delegate void NotHandler(NetworkTWAINDriver.Classes.Codes.SaveBoxes saveBox, string fileNm);
		private NotHandler notHandler;
		public event NotHandler nortification
		{
			add 
			{
				lock (this) 
				{
					// Changes to the handler list are made under a lock on the instance, so
					// concurrent subscribe and unsubscribe calls are serialized.
					notHandler +=value;
				}
			}

			remove 
			{
				lock (this) 
				{
					notHandler -=value;
				}
			}
		}

		public void DoNotification(NetworkTWAINDriver.Classes.Codes.SaveBoxes saveBox, string fileNm)
		{ 
			// With no handler subscribed there is nobody to notify.
			NotHandler handler = notHandler;
			if (handler != null)
			{
				handler(saveBox, fileNm);
			}
		}
	}
}
