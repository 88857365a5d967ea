/*
 * The rest of the Android local-notification class: every method is empty, and scheduling without a
 * payload forwards to the payload overload with an empty string, as in its iOS, UWP and Unity siblings.
 */
using System;

namespace SYBEFEN.Notifications
{
	public partial class DefaultLocalNotificationAndroid
	{
		public void ClearLocalNotifications ()
		{
		}

		public void HandleReceivedNotifications (Action<string> payloadCallback)
		{
		}

		public void ScheduleLocalNotification (string message, DateTime date)
		{
			ScheduleLocalNotification (message, date, string.Empty);
		}

		public void ScheduleLocalNotification (string message, DateTime date, 
			string payload)
		{
		}
	}
}
