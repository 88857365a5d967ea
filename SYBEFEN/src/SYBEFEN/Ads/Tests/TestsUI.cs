/*
 * Displays a one-at-a-time ad test run on a TestCanvas. Each finished test is added to the canvas
 * List as a green or red line, and a large centered prompt in the Popup lets the user start the
 * next test. The constructor builds two popup texts once, a clickable start prompt and a loading
 * message, and ToggleNextTestButton keeps exactly one of them active. CreateRunNextTextUI rebinds
 * the start prompt to the next test; clicking it hides the prompt, shows the loading text and
 * calls Run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace SYBEFEN.Ads.Tests
{
    internal class TestsUI
    {
        private TestCanvas testCanvas;
        private Text startNextTestButton;
        private Text loadingTestText;

        public TestsUI(TestCanvas testCanvas)
        {
            this.testCanvas = testCanvas;
            InitTestUI();
        }

        public void CreateAllTestsCompletedUI()
        {
            SetLoadingTestText("All tests have been completed...");
        }

        public void CreateTestCompletedUI(AdTestNew completedTest)
        {
            CreateTextObject(completedTest.DidFail ? Color.red : Color.green, BuildTestDescriptionString(completedTest));
        }

        public void CreateRunNextTextUI(AdTestNew nextTest)
        {
            ToggleNextTestButton(true);
            SetNextTestButtonText("Press to start '" + nextTest.Description + "' test");
            SetNextTestButtonCallback(() => {
                // Hiding the prompt before Run brings up the loading text, and an inactive object
                // takes no further clicks, so the same test cannot start twice.
                ToggleNextTestButton(false);
                nextTest.Run();
            });
        }

        private void InitTestUI()
        {
            startNextTestButton = CreateNextTestButton(null, null);
            // The loading text also gets a Button, but with a null callback its clicks do nothing.
            loadingTestText = CreateNextTestButton("Attempting to perform test...", null);
        }

        private void SetNextTestButtonCallback(UnityEngine.Events.UnityAction callback)
        {
            // Clearing first removes the no-op listener from CreateNextTestButton and any earlier
            // test's handler, so one click runs only this test.
            startNextTestButton.GetComponent<Button>().onClick.RemoveAllListeners();
            startNextTestButton.GetComponent<Button>().onClick.AddListener(callback);
        }

        private void SetNextTestButtonText(string text)
        {
            startNextTestButton.text = text;
        }

        private void ToggleNextTestButton(bool show)
        {
            startNextTestButton.gameObject.SetActive(show);
            ToggleLoadingTestTextButton(!show);
        }

        private void SetLoadingTestText(string text)
        {
            loadingTestText.text = text;
        }

        private void ToggleLoadingTestTextButton(bool show)
        {
            loadingTestText.gameObject.SetActive(show);
        }

        protected Text CreateTextObject(Color color, string text, int fontSize = 14) {
            Text uiText = new GameObject().AddComponent<Text>();
            uiText.text = text;
            // Every text starts under the List; CreateNextTestButton then moves its results to the
            // Popup.
            uiText.transform.SetParent(testCanvas.List.transform);
            uiText.color = color;
            uiText.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
            uiText.fontSize = fontSize;
            return uiText;
        }

        protected string BuildTestDescriptionString(AdTestNew adTest) {
            // For example, a failed test described as "Banner show" yields "Banner show: FAILED".
            return adTest.Description + ": " + (adTest.DidFail ? "FAILED" : "SUCCESS");
        }

        protected Text CreateNextTestButton(string text, Action callback)
        {
            Text nextTestText = CreateTextObject(Color.black, text, 30);
            nextTestText.alignment = TextAnchor.MiddleCenter;

            Button nextTestButton = nextTestText.gameObject.AddComponent<Button>();
            nextTestButton.onClick.AddListener(() => {
                if (callback != null) {
                    callback();
                }
            });
            nextTestText.transform.SetParent(testCanvas.Popup.transform);

            return nextTestText;
        }
    }
}
