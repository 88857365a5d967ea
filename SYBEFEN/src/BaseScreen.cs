/*
 * Base class for UI screens. NotifyScreenChanged maps a show or hide notification and its phase to
 * one of four abstract hooks that each subclass implements. EnableChildObjects switches the
 * screen's direct children on or off.
 */
using UnityEngine;


using UnityEngine.UI;

[RequireComponent(typeof(FitToCanvas))]
[RequireComponent(typeof(LayoutElement))]
public abstract class BaseScreen : MonoBehaviour
{
    /// <summary>
    /// Only Started and Finish reach a hook. Might, for either type, returns without calling
    /// anything. otherScreen is not read here, but overrides receive it.
    /// </summary>
    public virtual void NotifyScreenChanged(ScreenChangeType type, ScreenChange change, BaseScreen otherScreen)
    {
        if (type == ScreenChangeType.Show)
        {
            if (change == ScreenChange.Started)
            {
                OnScreenShowStarted();
            }
            else if (change == ScreenChange.Finish)
            {
                OnScreenShowFinish();
            }
        }
        else if (type == ScreenChangeType.Hide)
        {
            if (change == ScreenChange.Started)
            {
                OnScreenHideStarted();
            }
            else if (change == ScreenChange.Finish)
            {
                OnScreenHideFinish();
            }
        }
    }

    protected abstract void OnScreenShowStarted();
    protected abstract void OnScreenShowFinish();

    protected abstract void OnScreenHideStarted();
    protected abstract void OnScreenHideFinish();

    public enum ScreenChange
    {
        Started,
        Finish,
        Might
    }

    public enum ScreenChangeType
    {
        Show,
        Hide
    }

    /// <summary>
    /// Acts on direct children only. Deeper objects keep their own active flag but follow their
    /// parent's state in the hierarchy.
    /// </summary>
    public void EnableChildObjects(bool enable)
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(enable);
        }
    }
}
