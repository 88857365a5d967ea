/*
 * Screen with empty callbacks, except that it returns the UI state manager to its main state once
 * shown.
 */
using UnityEngine;

public class MainScreen : BaseScreen
{
	protected override void OnScreenHideFinish()
	{
	}

	protected override void OnScreenHideStarted()
	{
	}

	protected override void OnScreenShowFinish()
	{
		UIStateManager.instance.MainState();
	}

	protected override void OnScreenShowStarted()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
