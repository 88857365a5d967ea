/*
 * iOS local-notification implementation whose methods all do nothing. The two-argument schedule
 * overload forwards to the three-argument one with an empty payload, so both paths end in the same
 * empty body.
 */
using System;
using UnityEngine;

namespace SYBEFEN.Notifications 
{
	public class DefaultLocalNotificationIOS : ILocalNotificationCapable
	{
		public DefaultLocalNotificationIOS ()
		{
		}

        public void ClearLocalNotifications ()
		{
		}

        public void HandleReceivedNotifications (Action<string> payloadCallback)
		{
		}

		public void ScheduleLocalNotification (string message, System.DateTime date)
		{
			ScheduleLocalNotification (message, date, string.Empty);
		}

		public void ScheduleLocalNotification (string message, System.DateTime date, 
			string payload)
		{
		}
	}
}
