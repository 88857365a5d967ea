/*
 * The editor's stand-in ad: a popup (a prefab set in UnityEditorAdProviderSettings) with three
 * buttons: watch to the end, click the ad, and close it early.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SYBEFEN.Ads
{
    public class UnityEditorAdPopup : MonoBehaviour
    {
        public Button WatchToEndButton;
        public Button ClickButton;
        public Button CloseButton;

        /// <summary>
        /// Watching to the end or closing removes the popup and calls onHidden with whether the ad was
        /// watched to the end; clicking calls onClicked and leaves the popup open.
        /// </summary>
        public void Show(Action<bool> onHidden, Action onClicked)
        {
            WatchToEndButton.onClick.AddListener(() => Hide(true, onHidden));
            ClickButton.onClick.AddListener(() => onClicked());
            CloseButton.onClick.AddListener(() => Hide(false, onHidden));
        }

        private void Hide(bool didComplete, Action<bool> onHidden)
        {
            Destroy(gameObject);
            onHidden(didComplete);
        }
    }
}
