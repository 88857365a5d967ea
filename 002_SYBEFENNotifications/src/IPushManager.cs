using System;

namespace SYBEFEN.Notifications
{
    public interface IPushManager : IRemoteNotificationCapable
    {
        void HandleReceivedNotifications(Action<string> payloadCallback);
        void ScheduleLocalNotification(string message, DateTime date);
        void ScheduleLocalNotification(string message, DateTime date, string payload);
        void ClearLocalNotifications();
    }
}
