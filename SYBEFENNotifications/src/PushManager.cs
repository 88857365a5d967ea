/*
 * Front end over one IPushProvider. It relays the provider's registration, failure and receipt
 * callbacks to its own callback properties and forwards local-notification calls straight to the
 * provider. The constructor wires the relays first and then initializes the provider.
 */
using System;

namespace SYBEFEN.Notifications
{
    public class PushManager : IPushManager
    {
        public Action<string> OnRegisteredForPushNotifications { get; set; }
        public Action<string> OnFailedToRegisteredForPushNotifications { get; set; }
        public Action<string> OnPushNotificationsReceived { get; set; }

        private IPushProvider pushProvider = null;

        public PushManager(IPushProvider pushProvider)
        {
            if (pushProvider == null)
                throw new ArgumentNullException(
                    "The parameter pushProvider can't be null! Make sure to pass valid IPushProvider.");

            this.pushProvider = pushProvider;

            // Using += keeps handlers already set on the provider. Subscribing before Initialize
            // lets results raised during initialization reach the relays.
            pushProvider.OnRegisteredForPushNotifications += InternalOnRegisteredForPushNotifications;
            pushProvider.OnFailedToRegisteredForPushNotifications += InternalOnFailedToRegisteredForPushNotifications;
            pushProvider.OnPushNotificationsReceived += InternalOnPushNotificationsReceived;

            // A BasePushProvider that is already initialized, for example by another PushManager,
            // throws InvalidOperationException here.
            pushProvider.Initialize();
        }

        #region Local Notification Handling
        public void HandleReceivedNotifications(Action<string> payloadCallback)
        {
            pushProvider.HandleReceivedNotifications(payloadCallback);
        }

        public void ScheduleLocalNotification(string message, DateTime date)
        {
            pushProvider.ScheduleLocalNotification(message, date);
        }

        public void ScheduleLocalNotification(string message, DateTime date, string payload)
        {
            pushProvider.ScheduleLocalNotification(message, date, payload);
        }

        public void ClearLocalNotifications()
        {
            pushProvider.ClearLocalNotifications();
        }
        #endregion

        /// <summary>
        /// The manager's callbacks are read when the event is raised, so events are dropped until
        /// the caller sets them, including any raised synchronously inside the constructor's
        /// Initialize call.
        /// </summary>
        private void InternalOnRegisteredForPushNotifications(string payload)
        {
            OnRegisteredForPushNotifications?.Invoke(payload);
        }

        private void InternalOnFailedToRegisteredForPushNotifications(string payload)
        {
            OnFailedToRegisteredForPushNotifications?.Invoke(payload);
        }

        private void InternalOnPushNotificationsReceived(string payload)
        {
            OnPushNotificationsReceived?.Invoke(payload);
        }
    }
}
