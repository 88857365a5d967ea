/*
 * A MonoBehaviour that takes the tests in adTests one at a time on a TestCanvas. Start builds a
 * start button and a status text, subscribes to each test's completion event and offers the first
 * test. Pressing the button runs the offered test, advances completedTestsCounter and swaps the
 * button for the status text. When the completion event fires, a green or red result line is added
 * and the next test is offered. The counter is the only shared progress state, and it is read on
 * completion as the index of the finished test plus one.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SYBEFEN.Ads.Tests
{
    public class AdTestHandler : MonoBehaviour
    {
        [SerializeField]
        TestCanvas testCanvas;
        /// <summary>
        /// This is the index of the next test to offer, and also the number of tests already
        /// started.
        /// </summary>
        int completedTestsCounter = 0;
        Text startNextTestButton;
        Text loadingTestText;

        [SerializeField]
        private bool testSupersonicAds = true;
        [SerializeField]
        private bool testHeyzapAds = true;
        [SerializeField]
        private bool testWindowsAds = true;
        [SerializeField]
        private bool testVungleAds = true;
        [SerializeField]
        private bool testUnityEditorAds = true;



        List<AdTestNew> adTests = new List<AdTestNew>();

        void Start()
        {
            InitTestUI();
            SetupCallbacks();
            // Passing false means no result line is printed before any test has run.
            RunNextAdProviderTest(didCompleteTest: false);
        }

        private void AddTests(AdProviderTest test)
        {
        }

        public void SetupCallbacks()
        {
            // Only the tests in the list at this moment get the completion handler; tests added
            // later would not advance the sequence.
            foreach (var adTest in adTests)
                adTest.OnTestCompleted += RunNextAdProviderTest;
        }

        /// <summary>
        /// This overload without parameters matches the Action signature of OnTestCompleted, and it
        /// always reports a completed test.
        /// </summary>
        private void RunNextAdProviderTest()
        {
            RunNextAdProviderTest(true);
        }

        private void RunNextAdProviderTest(bool didCompleteTest)
        {
            if(didCompleteTest)
            {
                // The counter is advanced when a test starts, so after the first start it is 1 and
                // index 0 is the test that just finished.
                AdTestNew completedTest = adTests[completedTestsCounter-1];
                CreateTextObject(completedTest.DidFail ? Color.red : Color.green, 
                    BuildTestDescriptionString(completedTest), fontSize: 14);
            }

            // This also handles an empty list: with no tests, Start goes straight to the completed
            // message.
            if (completedTestsCounter == adTests.Count)
            {
                SetLoadingTestText("All tests have been completed...");
                return;
            }

            // The lambda below captures this local, so the button runs the test that was offered
            // even after the counter moves on.
            AdTestNew currentTest = adTests[completedTestsCounter];

            ToggleNextTestButton(true);
            SetNextTestButtonText("Press to start '" + currentTest.Description + "' test");
            // The callback is replaced each round, so the button only ever holds the current
            // test's action.
            SetNextTestButtonCallback(()=>
            {
                currentTest.Run();
                ++completedTestsCounter;
                ToggleNextTestButton(false);
            });
        }

        void InitTestUI()
        {
            startNextTestButton = CreateNextTestButton(null, null);
            // Both objects come from CreateNextTestButton, so the status text also carries a
            // Button whose callback is null and which does nothing when pressed.
            loadingTestText = CreateNextTestButton("Attempting to perform test...", null);
        }

        void SetNextTestButtonCallback(UnityEngine.Events.UnityAction callback)
        {
            // RemoveAllListeners also drops the wrapper added in CreateNextTestButton, because it
            // was added at run time with AddListener; after this the button holds only the new
            // callback.
            startNextTestButton.GetComponent<Button>().onClick.RemoveAllListeners();
            startNextTestButton.GetComponent<Button>().onClick.AddListener(callback);
        }

        void SetNextTestButtonText(string text)
        {
            startNextTestButton.text = text;
        }

        /// <summary>
        /// The button and the status text are mutually exclusive: showing one hides the other.
        /// </summary>
        void ToggleNextTestButton(bool show)
        {
            startNextTestButton.gameObject.SetActive(show);
            ToggleLoadingTestTextButton(!show);
        }

        void SetLoadingTestText(string text)
        {
            loadingTestText.text = text;
        }

        void ToggleLoadingTestTextButton(bool show)
        {
            loadingTestText.gameObject.SetActive(show);
        }

        protected Text CreateTextObject(Color color, string text, int fontSize = 14)
        {
            var go = new GameObject();
            var textObject = go.AddComponent<Text>();
            textObject.text = text;
            // A new GameObject is created for each line under testCanvas.List, so results pile up
            // in order, using the built-in Arial font.
            textObject.transform.SetParent(testCanvas.List.transform);
            textObject.color = color;
            textObject.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
            textObject.fontSize = fontSize;

            return textObject;
        }

        protected string BuildTestDescriptionString(AdTestNew adTest)
        {
            // For example, a passing test prints "VungleAdProvider:
            // VideoAdFormat-Show_Complete_CompleteTheShownAd`2: SUCCESS". The generic test class
            // name keeps its backtick and arity suffix because Description uses Type.Name.
            return adTest.Description + ": " + (adTest.DidFail ? "FAILED" : "SUCCESS");
        }

        protected Text CreateNextTestButton(string text, Action callback)
        {
            // This is larger than result lines, at 30, and centered.
            Text textObject = CreateTextObject(Color.black, text, 30);
            textObject.alignment = TextAnchor.MiddleCenter;

            Button uiButton = textObject.gameObject.AddComponent<Button>();
            uiButton.onClick.AddListener(() =>
            {
                if (callback != null)
                    callback();
            });

            // This moves the object from List, where CreateTextObject put it, to Popup, so
            // controls stay out of the results list.
            textObject.transform.SetParent(testCanvas.Popup.transform);

            return textObject;
        }
    }
}
