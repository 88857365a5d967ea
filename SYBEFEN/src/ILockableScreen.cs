/*
 * A screen in the pager the player cannot play or pass while it is locked.
 */
public interface ILockableScreen
{
    bool IsLocked();

    void SetLocked(bool locked);
}
