/*
 * UWP local-notification implementation with empty bodies: scheduling, clearing and handling
 * received notifications have no effect. The overload without a payload forwards with
 * string.Empty, so callers may use either form.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SYBEFEN.Notifications 
{
    public class DefaultLocalNotificationUWP : ILocalNotificationCapable
    {
        public DefaultLocalNotificationUWP()
        {
        }

        public void ScheduleLocalNotification(string message, DateTime fireDate)
        {
            ScheduleLocalNotification(message, fireDate, string.Empty);
        }

        public void ScheduleLocalNotification(string message, DateTime fireDate, string payload)
        {

        }

        public void ClearLocalNotifications()
        {
			
        }

        public void HandleReceivedNotifications(Action<string> payloadCallback)
        {
        }
    }
}
