/*
 * The UI and game states UIStateManager moves through; UIItemStates lists the ones its element
 * shows in. Exit is only a target of UIItemStates.TransitionToState: it hides the element.
 */
public enum State
{
    InMenu,
    Game,
    BossWarning,
    Boss,
    BroModeFail,
    Result,
    Tutorial,
    Exit
}
