/*
 * The static front the screens call to page through the levels. It passes everything on to the
 * scene's one ScrollToContent pager, found when first needed (and again after a scene load).
 */
using System;
using UnityEngine;

public static class ScreenManager
{
    private static ScrollToContent pager;

    private static ScrollToContent Pager
    {
        get
        {
            if (pager == null)
            {
                pager = UnityEngine.Object.FindObjectOfType<ScrollToContent>();
            }
            return pager;
        }
    }

    public static void AddOnScreenChangedEvent(Action<BaseScreen.ScreenChangeType, BaseScreen.ScreenChange, BaseScreen, BaseScreen> onScreenChanged)
    {
        Pager.OnScreenChanged += onScreenChanged;
    }

    public static void EnableScrolling(bool enabled)
    {
        Pager.EnableScrolling(enabled);
    }

    public static BaseScreen GetCurrentScreen()
    {
        return Pager.GetCurrentScreen();
    }

    public static int GetCurrentScreenIndex()
    {
        return Pager.GetCurrentScreenIndex();
    }

    public static bool IsCurrentScreen(BaseScreen screen)
    {
        return GetCurrentScreen() == screen;
    }

    public static BaseScreen GetScreen(int index)
    {
        return Pager.GetScreen(index);
    }

    public static int GetScreenIndex(BaseScreen screen)
    {
        return Pager.GetScreenIndex(screen);
    }

    public static int GetScreenCount()
    {
        return Pager.ScreenCount;
    }

    /// <summary>
    /// The screen after the current one, or null on the last screen.
    /// </summary>
    public static BaseScreen GetNextScreen()
    {
        return GetScreen(GetCurrentScreenIndex() + 1);
    }

    public static void GoToScreen(int screenIndex)
    {
        Pager.GoToScreen(screenIndex);
    }

    public static void GoToNextScreen()
    {
        Pager.GoToNextScreen();
    }

    /// <summary>
    /// The furthest screen the player may go to: the one before the first locked screen, or the
    /// last screen when none is locked.
    /// </summary>
    public static int GetScreenProgressIndex()
    {
        for (int i = 0; i < GetScreenCount(); i++)
        {
            ILockableScreen lockable = GetScreen(i) as ILockableScreen;
            if (lockable != null && lockable.IsLocked())
            {
                return Math.Max(i - 1, 0);
            }
        }
        return GetScreenCount() - 1;
    }

    public static void RemoveProgressionLockScreen()
    {
        Pager.RemoveScreen(FindScreen<ProgressionLockScreen>());
    }

    public static void RemoveReviewScreen()
    {
        Pager.RemoveScreen(FindScreen<ReviewScreen>());
    }

    /// <summary>
    /// Saves what LittleGirlScreen reads to skip the intro on later runs.
    /// </summary>
    public static void SetTutorialAsCompleted()
    {
        PlayerPrefs.SetInt("has_completed_tutorial", 1);
    }

    private static T FindScreen<T>() where T : BaseScreen
    {
        for (int i = 0; i < GetScreenCount(); i++)
        {
            if (GetScreen(i) is T)
            {
                return (T)GetScreen(i);
            }
        }
        return null;
    }
}
