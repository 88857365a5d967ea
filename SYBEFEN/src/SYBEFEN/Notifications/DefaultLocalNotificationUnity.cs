/*
 * Local-notification implementation in which every method is empty. Scheduling without a payload
 * forwards to the payload overload with an empty string.
 */
using System;
using UnityEngine;

namespace SYBEFEN.Notifications 
{
	public class DefaultLocalNotificationUnity : ILocalNotificationCapable
	{
		public DefaultLocalNotificationUnity ()
		{
		}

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
