/*
 * Callbacks raised with a token on successful registration, an error on failure, and each received
 * payload.
 */
using System;

namespace SYBEFEN.Notifications
{
	public interface IRemoteNotificationCapable
	{
        Action<string> OnRegisteredForPushNotifications { get; set; }
        Action<string> OnFailedToRegisteredForPushNotifications { get; set; }
        Action<string> OnPushNotificationsReceived { get; set; }

    }
}
