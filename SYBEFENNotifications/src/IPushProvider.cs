/*
 * Combines the remote, initiable and local notification interfaces into one provider contract.
 */
namespace SYBEFEN.Notifications
{
    public interface IPushProvider : IRemoteNotificationCapable, IInitiable, ILocalNotificationCapable
    {
    }
}
