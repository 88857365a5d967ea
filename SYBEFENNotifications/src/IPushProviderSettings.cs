/*
 * Declares IPushProviderSettings, a push provider settings interface with no members.
 */
namespace SYBEFEN.Notifications
{
    public interface IPushProviderSettings
    {
    }
}
