/*
 * Snaps a horizontal ScrollRect so that one child "screen" at a time is centred in view. Awake
 * collects a BaseScreen from every child of the content, and Start records the content position
 * for each screen index. A drag stops any snap animation and turns on the neighbouring screens.
 * When the drag ends, either a quick swipe's direction or the nearest recorded position picks the
 * target. Update then eases the content toward that target, fixes the current screen once it is
 * close, and turns off the child objects of the other screens. Each change sends Started and then
 * Finish notifications to both screens and to OnScreenChanged.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollToContent : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public ScrollRect scrollRect;

    /// <summary>
    /// Distance in content local units; while lerping, once the content is closer than this,
    /// UpdateCurrentScreen runs every frame.
    /// </summary>
    public float screenChangedThreshold = 10f;

    /// <summary>
    /// Multiplied by Time.deltaTime to give the Lerp fraction, so each frame closes a share of the
    /// remaining gap: at 60 fps, 7.5 * 0.0167 ≈ 0.125, about an eighth per frame.
    /// </summary>
    public float snapSpeed = 7.5f;

    private Transform contentContainer;

    private List<BaseScreen> screens = new List<BaseScreen>();
    private int startingScreen = 0;

    /// <summary>
    /// -1 means no screen has been reported yet; UpdateCurrentScreen then sends no Hide to a
    /// previous screen.
    /// </summary>
    private int currentScreen = -1;
    
    /// <summary>
    /// Arguments are change type, phase, the screen the event is about and the other screen; each
    /// change raises it twice, Show for the incoming screen and Hide for the outgoing one with the
    /// roles swapped.
    /// </summary>
    public event Action<BaseScreen.ScreenChangeType, BaseScreen.ScreenChange, BaseScreen, BaseScreen> OnScreenChanged;

    private bool wasLerping;
    private bool isLerping;

    /// <summary>
    /// Forces UpdateCurrentScreen to send Finish notifications even when the index under the view
    /// has not changed, for a drag that cut a snap short on the same screen; cleared once they are
    /// sent.
    /// </summary>
    private bool didDragWhileLerpingWhenAboutToUpdateCurrentScreen;

    private Vector3 lerpTarget = Vector3.zero;
    private bool startDrag = true;
    private Vector3 dragStartPosition = Vector3.zero;

    /// <summary>
    /// Content localPosition for each screen index, kept in the same order as screens.
    /// </summary>
    private List<Vector3> screenPositions = new List<Vector3>();
    
    /// <summary>
    /// While set, Update counts frames into _fastSwipeCounter; a drag that ends within
    /// _fastSwipeTarget (30) frames and moved more than FastSwipeThreshold (100) units in x counts
    /// as a fast swipe.
    /// </summary>
    private bool _fastSwipeTimer = false;
    private int _fastSwipeCounter = 0;
    private int _fastSwipeTarget = 30;
    private bool UseFastSwipe = true;
    private int FastSwipeThreshold = 100;

    private bool fastSwipe = false;

    /// <summary>
    /// Makes the 0.1 check in Update run only once per snap; reset when the snap stops.
    /// </summary>
    private bool hasDisabledOtherScreens = false;

    private void Awake()
    {
        contentContainer = scrollRect.content;      

        // Child order in the content defines screen indices, so every child needs a BaseScreen.
        for (int i = 0; i < contentContainer.childCount; i++)
        {
            BaseScreen screen = contentContainer.GetChild(i).GetComponent<BaseScreen>();
            if(screen == null)
            {
                throw new InvalidOperationException("GameObjects within the 'Content'-view must have a component of type 'BaseScreen'");
            }
            screens.Add(screen);
        }

        // Normalized position i/(count-1) brings screen i into view, so startingScreen 0 maps to
        // 0.
        scrollRect.horizontalNormalizedPosition = (float)startingScreen / (float)(screens.Count - 1);
        // The content must carry an OnContentChange component; its dimension-change event rebuilds
        // screenPositions so snap targets follow layout changes.
        contentContainer.GetComponent<OnContentChange>().OnRectDimensionsChange += () => RecalculateScreenPositions();
    }

    void Start()
    {
        // screenPositions must be filled before it is indexed below.
        RecalculateScreenPositions();
        contentContainer.localPosition = screenPositions[startingScreen];
        // With currentScreen still -1, this counts as a change and sends Finish Show to the
        // starting screen with no previous screen.
        UpdateCurrentScreen();
    }

    void Update()
    {
        if (isLerping)
        {
            // The eased approach never lands exactly on the target, so the distance thresholds
            // below end it.
            contentContainer.localPosition = Vector3.Lerp(contentContainer.localPosition, lerpTarget, snapSpeed * Time.deltaTime);

            float d = Vector3.Distance(contentContainer.localPosition, lerpTarget);

            // Three thresholds run in order of closeness: screenChangedThreshold fixes the current
            // screen, 0.1 disables the other screens once, and 0.005 disables them again and ends
            // the snap.
            if(d < screenChangedThreshold)
            {
                UpdateCurrentScreen();
            }

            if(d < 0.1f && !hasDisabledOtherScreens)
            {
                DisableAllScreensOtherThenCurrent();
                hasDisabledOtherScreens = true;
            }

            //Stop lerping when at target	
            if (d < 0.005f)
            {
                DisableAllScreensOtherThenCurrent();
                isLerping = false;
                hasDisabledOtherScreens = false;
            }
        }

        // Counts frames rather than time, so the fast-swipe window depends on frame rate: 30
        // frames is half a second at 60 fps.
        if(_fastSwipeTimer)
        {
            _fastSwipeCounter++;
        }
    }

    public int ScreenCount
    {
        get { return screens.Count; }
    }

    /// <summary>
    /// Inserts at the same index in the hierarchy and in the list so the two stay aligned;
    /// screenPositions is rebuilt only through the content's dimension-change event.
    /// </summary>
    public void AddScreen(BaseScreen screen, int index)
    {
        screen.transform.SetParent(contentContainer, false);
        screen.transform.SetSiblingIndex(index);
        screens.Insert(index, screen);
    }

    /// <summary>
    /// The screen must be in screens; a screen not found gives index -1 to RemoveAt.
    /// </summary>
    public void RemoveScreen(BaseScreen screen)
    {
        if(screen == null)
        {
            return;
        }
        int screenIndex = screens.FindIndex(a => a == screen);
        screens.RemoveAt(screenIndex);

        // Stops the snap and places the content at the last target's x and at the removed screen's
        // stored y.
        isLerping = false;
        contentContainer.localPosition = new Vector2(lerpTarget.x, screenPositions[screenIndex].y);

        Destroy(screen.gameObject);

        // Passing true steps the stored index back by one before comparing, so the change is
        // measured against the shifted list.
        UpdateCurrentScreen(true);
    }

    public void EnableScrolling(bool enabled)
    {
        scrollRect.horizontal = enabled;
    }
    
    public BaseScreen GetCurrentScreen()
    {
        return screens[GetCurrentScreenIndex()];
    }

    public BaseScreen GetScreen(int index)
    {
        if(index >= 0 && index < screens.Count)
            return screens[index];
        return null;
    }

    /// <summary>
    /// Splits the normalized range into count equal slices. With 3 screens the slice is 1/3:
    /// position 0.5 gives page 1, and position 1.0 gives 3, which is pulled back to 2. An
    /// overscroll below -1/3 gives a negative page, which becomes 0.
    /// </summary>
    public int GetCurrentScreenIndex()
    {
        float pos = scrollRect.horizontalNormalizedPosition;
        float pageSize = 1.0f / screens.Count;
        int page = (int)(pos / pageSize);

        bool isAtEnd = page == screens.Count;
        bool isAtStart = page < 0;

        page = isAtEnd ? page - 1 : isAtStart ? 0 : page;

        return page;
    }

    /// <summary>
    /// Throws when the index is out of range; the current screen is a no-op.
    /// </summary>
    public void GoToScreen(int screenIndex)
    {
        bool isCurrentScreen = screenIndex == currentScreen;
        bool isValidScreenIndex = screenIndex < screens.Count;
        bool isNotNegative = screenIndex >= 0;
        if (isValidScreenIndex && isNotNegative)
        {
            if(!isCurrentScreen)
            {
                SetLerpTargetScreen(screenIndex);
            }
        }
        else
        {
            throw new InvalidOperationException("Trying to go to Screen (" + screenIndex + "), but that doesn't exist!");
        }
            
    }

    /// <summary>
    /// Does nothing on the last screen; GoToPreviousScreen likewise does nothing on the first.
    /// </summary>
    public void GoToNextScreen()
    {
        if (currentScreen < screens.Count - 1)
            SetLerpTargetScreen(currentScreen + 1);
    }

    public void GoToPreviousScreen()
    {
        if(currentScreen > 0)
            SetLerpTargetScreen(currentScreen - 1);
    }

    /// <summary>
    /// Returns 0 when the screen is absent, which looks the same as the first screen.
    /// </summary>
    public int GetScreenIndex(BaseScreen screen)
    {
        for (int i = 0; i < screens.Count; i++)
        {
            if (screens[i].Equals(screen))
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Moves the ScrollRect to each screen's normalized position in turn and records where the
    /// content ends up, then puts the original position back.
    /// </summary>
    private void RecalculateScreenPositions()
    {
        float storedPosition = scrollRect.horizontalNormalizedPosition;

        screenPositions.Clear();
        for (int i = 0; i < screens.Count; i++)
        {
            scrollRect.horizontalNormalizedPosition = (float)i / (float)(screens.Count - 1);
            screenPositions.Add(contentContainer.localPosition);
        }

        scrollRect.horizontalNormalizedPosition = storedPosition;
    }

    /// <summary>
    /// Sends the Finish phase to the screen now under the view and to the one before it.
    /// </summary>
    private void UpdateCurrentScreen(bool didRemoveScreen = false)
    {
        if (didRemoveScreen && currentScreen > 0)
            currentScreen--;

        int newScreen = GetCurrentScreenIndex();

        bool isNewScreen = newScreen != currentScreen;

        if (isNewScreen || didDragWhileLerpingWhenAboutToUpdateCurrentScreen)
        {
            int previousScreen = currentScreen;
            currentScreen = newScreen;

            BaseScreen currentScreenObj = GetScreen(newScreen);
            BaseScreen previousScreenObj = previousScreen != -1 ? GetScreen(previousScreen) : null;

            if(currentScreenObj != null)
            {
                currentScreenObj.NotifyScreenChanged(
                    BaseScreen.ScreenChangeType.Show,
                    BaseScreen.ScreenChange.Finish,
                    null
                    );
            }
            
            if (previousScreenObj != null)
            {
                previousScreenObj.NotifyScreenChanged(
                    BaseScreen.ScreenChangeType.Hide,
                    BaseScreen.ScreenChange.Finish,
                    null
                    );
            }

            if (OnScreenChanged != null)
            {
                OnScreenChanged(
                    BaseScreen.ScreenChangeType.Show,
                    BaseScreen.ScreenChange.Finish,
                    currentScreenObj,
                    previousScreenObj
                    );

                OnScreenChanged(
                    BaseScreen.ScreenChangeType.Hide,
                    BaseScreen.ScreenChange.Finish,
                    previousScreenObj,
                    currentScreenObj
                    );
            }

            didDragWhileLerpingWhenAboutToUpdateCurrentScreen = false;
        }
    }

    /// <summary>
    /// Sets the snap target even when it is the current screen, but only a real switch enables
    /// screens and sends Started. Every screen from current to target, both included, is enabled so
    /// the content it passes through is visible; going from 0 to 3 enables 0, 1, 2 and 3.
    /// </summary>
    private void SetLerpTargetScreen(int targetScreen)
    {
        isLerping = true;
        lerpTarget = screenPositions[targetScreen];
        bool isSwitchingScreen = targetScreen != currentScreen;
        if (isSwitchingScreen)
        {
            bool isMovingForward = targetScreen > currentScreen;
            for (int i = currentScreen; isMovingForward ? i <= targetScreen : i >= targetScreen; i = isMovingForward ? i + 1 : i - 1)
            {
                BaseScreen childScreen = GetScreen(i);
                if (childScreen != null)
                {
                    childScreen.EnableChildObjects(true);
                }
            }

            BaseScreen destinationScreen = GetScreen(targetScreen);
            BaseScreen currentlyEnabledScreen = GetScreen(currentScreen);
            if (destinationScreen != null)
            {
                destinationScreen.NotifyScreenChanged(
                    BaseScreen.ScreenChangeType.Show,
                    BaseScreen.ScreenChange.Started,
                    currentlyEnabledScreen
                    );
            }

            if (currentlyEnabledScreen != null)
            {
                currentlyEnabledScreen.NotifyScreenChanged(
                    BaseScreen.ScreenChangeType.Hide,
                    BaseScreen.ScreenChange.Started,
                    destinationScreen
                    );
            }

            if (OnScreenChanged != null)
            {
                OnScreenChanged(
                    BaseScreen.ScreenChangeType.Show,
                    BaseScreen.ScreenChange.Started,
                    destinationScreen,
                    currentlyEnabledScreen
                    );

                OnScreenChanged(
                    BaseScreen.ScreenChangeType.Hide,
                    BaseScreen.ScreenChange.Started,
                    currentlyEnabledScreen,
                    destinationScreen
                    );
            }
            
        }
    }

    /// <summary>
    /// Ties keep the lower index, and an empty list gives 0.
    /// </summary>
    private int FindClosestFrom(Vector3 start, List<Vector3> positions)
    {
        Vector3 closest = Vector3.zero;
        float distance = Mathf.Infinity;
        int screenIndex = 0;
        for (int i = 0; i < positions.Count; i++)
        {
            Vector3 position = positions[i];

            if (Vector3.Distance(start, position) < distance)
            {
                distance = Vector3.Distance(start, position);
                closest = position;
                screenIndex = i;
            }
        }
        return screenIndex;
    }

    private void DisableAllScreensOtherThenCurrent()
    {
        // GetCurrentScreen reads the scroll position afresh on each pass.
        foreach (BaseScreen screen in screens)
        {
            if (!screen.Equals(GetCurrentScreen()))
            {
                screen.EnableChildObjects(false);
            }
        }
    }

    private bool IsValidScreenIndex(int screenIndex)
    {
        return screenIndex >= 0 && screenIndex < screens.Count;
    }

    /*	If currently lerping, then stop lerping as the user is now taking control	*/
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Ignored while horizontal scrolling is turned off, so OnEndDrag also returns early.
        if (!scrollRect.horizontal)
            return;

        wasLerping = isLerping;
        isLerping = false;

        int screen = GetCurrentScreenIndex();

        if(wasLerping && currentScreen == screen)
        {
            didDragWhileLerpingWhenAboutToUpdateCurrentScreen = true;
        }

        dragStartPosition = contentContainer.localPosition;

        _fastSwipeCounter = 0;
        _fastSwipeTimer = true;

        // Takes the screen under the view as current without sending notifications; the neighbours
        // are enabled so they render as the user drags into them.
        currentScreen = screen;

        BaseScreen nextScreen = GetScreen(currentScreen + 1);
        BaseScreen prevScreen = GetScreen(currentScreen - 1);
        if (nextScreen != null)
        {
            nextScreen.EnableChildObjects(true);
        }
        if (prevScreen != null)
        {
            prevScreen.EnableChildObjects(true);
        }
    }

    /*	Set the lerp target to the nearest screen position when dragging ends	*/
    public void OnEndDrag(PointerEventData eventData)
    {
        startDrag = true;
        if (!scrollRect.horizontal)
            return;

        // Every branch below except GoToNextScreen or GoToPreviousScreen at an end calls
        // SetLerpTargetScreen, which turns lerping back on.
        isLerping = wasLerping;

        if (UseFastSwipe)
        {
            fastSwipe = false;
            _fastSwipeTimer = false;
            if (_fastSwipeCounter <= _fastSwipeTarget)
            {
                if (Mathf.Abs(dragStartPosition.x - contentContainer.localPosition.x) > FastSwipeThreshold)
                {
                    fastSwipe = true;
                }
            }
            if (fastSwipe)
            {
                // A positive start x minus current x means the content moved left, toward the next
                // screen: moving 150 units left within 20 frames goes forward one screen.
                if (dragStartPosition.x - contentContainer.localPosition.x > 0)
                {
                    GoToNextScreen();
                }
                else
                {
                    GoToPreviousScreen();
                }
            }
            else
            {
                SetLerpTargetScreen(FindClosestFrom(contentContainer.localPosition, screenPositions));
            }
        }
        else
        {
            SetLerpTargetScreen(FindClosestFrom(contentContainer.localPosition, screenPositions));
        }
    }
}
