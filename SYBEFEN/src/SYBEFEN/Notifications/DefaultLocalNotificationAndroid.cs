/*
 * Partial Android local-notification class holding only an empty constructor.
 */
using UnityEngine;

namespace SYBEFEN.Notifications
{
	public partial class DefaultLocalNotificationAndroid : ILocalNotificationCapable
	{
        public DefaultLocalNotificationAndroid ()
		{
		}
	}
}
