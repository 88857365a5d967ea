/*
 * A screen with no behaviour of its own, because all four BaseScreen show and hide hooks are
 * empty.
 */
using UnityEngine;

public class MoreToComeScreen : BaseScreen {

	protected override void OnScreenHideFinish() { }

	protected override void OnScreenHideStarted() { }

	protected override void OnScreenShowFinish() { }

	protected override void OnScreenShowStarted() { }
}
