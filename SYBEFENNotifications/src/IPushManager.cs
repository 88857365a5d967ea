/*
 * Adds scheduling and clearing of local notifications to the remote notification capability.
 */
using System;

namespace SYBEFEN.Notifications
{
    public interface IPushManager : IRemoteNotificationCapable
    {
        void ScheduleLocalNotification(string message, DateTime date);
        void ClearLocalNotifications();
    }
}
