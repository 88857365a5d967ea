/*
 * Drives a fail popup. It hides itself one second after the UI state changes to anything other
 * than BroModeFail. It dims and disables the continue-with-ad button when an ad was already used
 * or no video ad is cached. After a completed video ad, it sets the shared GameManager flag and
 * moves the continue and back buttons to their exit state.
 */
using UnityEngine;
using UnityEngine.UI;


public class FailPopupBehavior : MonoBehaviour
{
	[ SerializeField ] UIItemStates retryButton;
	[ SerializeField ] UIItemStates continueBGButton;
	[ SerializeField ] UIItemStates continueGrooveButton;
	[ SerializeField ] UIItemStates continueAdButton;
	[ SerializeField ] UIItemStates backButton;
	[ SerializeField ] UIItemStates playForFreeButton;
	public RawImage adButtonImage;
	public RawImage clipperImage;
	public Button adButton;
	
  private void Start()
  {
     UIStateManager.OnStateChange += UIStateManager_OnStateChange;      
  }

  private void OnDestroy()
  {
     UIStateManager.OnStateChange -= UIStateManager_OnStateChange;
  }

  private void UIStateManager_OnStateChange(State state)
  {
      // Invoke looks up InvokedDisable by name, so renaming that method stops the popup from
      // hiding.
      if(this.gameObject.activeSelf == true && state != State.BroModeFail){
          Invoke("InvokedDisable",1);
      }
      
  }
  
  void InvokedDisable(){
    this.gameObject.SetActive(false);
  }

	private void Update()
	{
			
	}

	public void ShowAdForContinue()
	{
		ValranorAdManager.AdManager.Show<SYBEFEN.Ads.VideoAdFormat>(result =>
		{
			if (result.DidComplete)
			{
				// Setting this shared flag makes OnEnable disable the ad button the next time the
				// popup is shown, which limits continuing with an ad to one use.
				GameManager.hasContinuedWithAd = true;
				WatchedAdState();
			}
		});
	}

	public void WatchedAdState(){
			continueBGButton.TransitionToState(State.Exit);
			continueGrooveButton.TransitionToState(State.Exit);
			continueAdButton.TransitionToState(State.Exit);
			backButton.TransitionToState(State.Exit);
			
			
	}
	/// <summary>
	/// Passing true sets both images to 25% alpha and turns off the Button component so it ignores
	/// clicks; passing false restores full opacity and input.
	/// </summary>
	public void SetContinueAdState(bool disableContinueWithAdButton)
    {
        if (disableContinueWithAdButton)
        {
            adButtonImage.color = new Vector4(1, 1, 1, 0.25f);
            clipperImage.color = new Vector4(1, 1, 1, 0.25f);
            adButton.enabled = false;
        }
        else
        {
            adButtonImage.color = new Vector4(1, 1, 1, 1);
            clipperImage.color = new Vector4(1, 1, 1, 1);
            adButton.enabled = true;
        }
	}

	private void OnEnable()
	{
		// This check runs on every enable, so ad availability is re-read each time the popup
		// appears.
		bool noAdCached = ValranorAdManager.AdManager.IsCached<SYBEFEN.Ads.VideoAdFormat>() == false;
		bool disableContinueWithAdButton = GameManager.hasContinuedWithAd || noAdCached;

        SetContinueAdState(disableContinueWithAdButton);
	}
}
