/*
 * Contract for scheduling and clearing on-device notifications and for receiving their payloads as
 * strings through a callback.
 */
using System;

namespace SYBEFEN.Notifications
{
    public interface ILocalNotificationCapable
	{
        void HandleReceivedNotifications(Action<string> payloadCallback);
        void ScheduleLocalNotification(string message, DateTime date);
        void ScheduleLocalNotification(string message, DateTime date, string payload);
        void ClearLocalNotifications();
    }
}
