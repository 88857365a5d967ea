/*
 * Push provider over the Pushwoosh SDK: registers with the settings' application code and GCM
 * project number, relays registration, failure and received pushes, and schedules and clears
 * local notifications through Pushwoosh so that they reach the device.
 */
using System;

namespace SYBEFEN.Notifications
{
	public class PushwooshPushProvider : BasePushProvider<PushwooshPushProviderSettings>
	{
		private Pushwoosh pushwoosh;

		public PushwooshPushProvider (IPushProviderSettings settings) : base (settings)
		{
		}

		protected override ILocalNotificationCapable GetLocalNotificationImplementation ()
		{
#if UNITY_ANDROID
			return new DefaultLocalNotificationAndroid ();
#elif UNITY_IOS
			return new DefaultLocalNotificationIOS ();
#elif UNITY_WSA
			return new DefaultLocalNotificationUWP ();
#else
			return new DefaultLocalNotificationUnity ();
#endif
		}

		protected override void OnInitialize ()
		{
			pushwoosh = new Pushwoosh (PushProviderSettings.ApplicationCode, PushProviderSettings.GcmProjectNumber);
			pushwoosh.OnRegisteredForPushNotifications += InternalOnRegisteredForPushNotifications;
			pushwoosh.OnFailedToRegisteredForPushNotifications += InternalOnFailedToRegisteredForPushNotifications;
			pushwoosh.OnPushNotificationsReceived += InternalOnPushNotificationsReceived;
			pushwoosh.RegisterForPushNotifications ();
		}

		public override void ScheduleLocalNotification (string message, DateTime date)
		{
			ScheduleLocalNotification (message, date, string.Empty);
		}

		public override void ScheduleLocalNotification (string message, DateTime date, string payload)
		{
			pushwoosh.ScheduleLocalNotification (message, date, payload);
		}

		public override void ClearLocalNotifications ()
		{
			pushwoosh.ClearLocalNotifications ();
		}
	}
}
