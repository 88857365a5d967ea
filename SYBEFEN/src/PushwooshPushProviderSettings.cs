/*
 * Component fields that carry Pushwoosh settings into the push provider.
 */
using UnityEngine;
using SYBEFEN.Notifications;

public class PushwooshPushProviderSettings : MonoBehaviour, IPushProviderSettings
{
	public string ApplicationCode;
	public string GcmProjectNumber;
}
