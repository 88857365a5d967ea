/*
 * On Awake, builds a PushManager over a Pushwoosh provider, taking its settings from a
 * PushwooshPushProviderSettings component on the same GameObject. It logs the registration and
 * each received payload as errors. Start and Update are empty.
 */
using UnityEngine;
using SYBEFEN.Notifications;

public class test : MonoBehaviour
{
    private void Awake ()
	{
        PushManager pushManager = new PushManager(new PushwooshPushProvider(GetComponent<PushwooshPushProviderSettings>()));
        pushManager.OnRegisteredForPushNotifications += (registrationId) => {
            Debug.LogError("ABC: Just registered for notifications");
        };

        pushManager.OnPushNotificationsReceived += (payload) =>
        {
            Debug.LogError("ABC: Just received a notification with data: " + payload);
        };
    }

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
