/*
 * Base for push providers that pairs typed settings with a local-notification handler supplied by
 * the subclass. The constructor gets that handler, casts the settings to T and routes payloads the
 * handler reports into OnPushNotificationsReceived. After that, local-notification calls pass to
 * the handler unchanged. Subclasses do their setup in OnInitialize and report registration results
 * through the protected Internal methods, which raise the public callbacks.
 */
using System;

namespace SYBEFEN.Notifications
{
    public abstract class BasePushProvider<T> : IPushProvider
        where T : IPushProviderSettings
    {
        /// <summary>
        /// Set by the constructor's cast, so a settings object that is not a T throws
        /// InvalidCastException there.
        /// </summary>
        public T PushProviderSettings { get; protected set; }

        public Action<string> OnRegisteredForPushNotifications { get; set; }
        public Action<string> OnFailedToRegisteredForPushNotifications { get; set; }
        public Action<string> OnPushNotificationsReceived { get; set; }
        public bool IsInitialized { get; set; }

        private ILocalNotificationCapable localNotificationHandler = null;

        protected BasePushProvider(IPushProviderSettings pushProviderSettings)
        {
            if (pushProviderSettings == null)
                throw new ArgumentNullException(
                    "The parameter pushProviderSettings can't be null! Make sure to pass valid IPushProviderSettings.");

            // This must come before HandleReceivedNotifications below, which forwards to this
            // handler. It runs during base construction, before the subclass constructor body.
            localNotificationHandler = GetLocalNotificationImplementation();

            PushProviderSettings = (T)pushProviderSettings;

            // Each payload the handler reports is raised through OnPushNotificationsReceived,
            // which is read when the payload arrives, so listeners assigned later still get it.
            HandleReceivedNotifications((payload) =>
            {
                InternalOnPushNotificationsReceived(payload);
            });
        }

        public void Initialize()
        {
            if (IsInitialized)
                throw new InvalidOperationException("Initialize() should only be called once. Make sure you are not explicitly calling Initialize() somewhere.");

            OnInitialize();
            // This is set only after OnInitialize returns, so if OnInitialize throws, the provider
            // stays uninitialized and Initialize can be called again.
            IsInitialized = true;
        }

        protected abstract ILocalNotificationCapable GetLocalNotificationImplementation();
        protected abstract void OnInitialize();

        #region Local Notification Handling

        public virtual void HandleReceivedNotifications(Action<string> payloadCallback)
        {
            localNotificationHandler.HandleReceivedNotifications(payloadCallback);
        }

        public virtual void ScheduleLocalNotification(string message, DateTime date)
        {
            localNotificationHandler.ScheduleLocalNotification(message, date);
        }

        public virtual void ScheduleLocalNotification(string message, DateTime date, string payload)
        {
            localNotificationHandler.ScheduleLocalNotification(message, date, payload);
        }

        public virtual void ClearLocalNotifications()
        {
            localNotificationHandler.ClearLocalNotifications();
        }

        #endregion

        protected void InternalOnRegisteredForPushNotifications(string token)
        {
            OnRegisteredForPushNotifications?.Invoke(token);
        }

        protected void InternalOnFailedToRegisteredForPushNotifications(string error)
        {
            OnFailedToRegisteredForPushNotifications?.Invoke(error);
        }

        protected void InternalOnPushNotificationsReceived(string payload)
        {
            OnPushNotificationsReceived?.Invoke(payload);
        }
    }
}
