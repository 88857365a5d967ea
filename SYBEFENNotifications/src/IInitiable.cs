/*
 * Contract for one-time setup that reports whether Initialize has run.
 */
namespace SYBEFEN.Notifications
{
    public interface IInitiable
    {
        bool IsInitialized { get; }

        void Initialize();
    }
}
