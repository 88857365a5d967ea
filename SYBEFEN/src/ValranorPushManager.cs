/*
 * Creates the static push manager on Awake and handles incoming notifications. A payload whose "u"
 * field holds a JSON string with Energy and Groove grants those amounts through EconomyManager.
 */
using SYBEFEN.Notifications;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;

public class ValranorPushManager : PushwooshPushProviderSettings
{
	private class PushUserData
    {
		public int Energy;
		public int Groove;
    }

	public static IPushManager PushManager { get; private set; }

	private void Awake()
	{
		PushManager = new PushManager(new PushwooshPushProvider(this));
		PushManager.OnPushNotificationsReceived += OnPushNotificationsReceived;
	}

	private void OnPushNotificationsReceived(string payload)
	{
		if (string.IsNullOrEmpty(payload))
        {
			return;
        }

		try
		{
			JObject payloadJSON = JObject.Parse(payload);
			string userData = payloadJSON.Value<string>("u");
			if (string.IsNullOrEmpty(userData))
            {
				return;
            }

			// Fields missing from the user data default to 0. Any parse error is caught and
			// logged, so a malformed payload is skipped.
			PushUserData pushData = JsonConvert.DeserializeObject<PushUserData>(userData);
			EconomyManager.Instance.GiveEnergy(pushData.Energy);
			EconomyManager.Instance.GiveGroove(pushData.Groove);
		}
		catch (Exception e)
        {
			Debug.Log("Failed to parse notification payload. Message: " + e.Message);
        }
	}
}
