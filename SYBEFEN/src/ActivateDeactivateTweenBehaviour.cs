/*
 * Pops a UI panel in and out by scaling its RectTransform. ActivateObject shows the object,
 * re-enables the first Button found under it and grows the panel to full size over 0.5 seconds.
 * DeactivateObject disables that button and shrinks the panel to zero over 0.2 seconds. Each call
 * first kills running tweens so the two animations never overlap.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ActivateDeactivateTweenBehaviour : MonoBehaviour
{
    private RectTransform rectTransform;
    public bool isDestroyAfterDeactivation;
    public bool isKeepGameObjectActive;


    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void ActivateObject()
    {
        rectTransform.DOKill();
        var button = GetComponentInChildren<Button>(true);
        if (button != null)
        {
            button.interactable = true;
        }
        gameObject.SetActive(true);


        rectTransform.DOScale(Vector2.one, 0.5f);
    }

    public void DeactivateObject()
    {
        rectTransform.DOKill();
        var button = GetComponentInChildren<Button>();
        if (button != null)
        {
            button.interactable = false;
        }
        // Hiding and destroying are decided only after the shrink finishes, and
        // isDestroyAfterDeactivation wins whatever isKeepGameObjectActive says.
        rectTransform.DOScale(Vector2.zero, 0.2f).OnComplete(() =>
        {
                  if (!isKeepGameObjectActive)
                  {
                      rectTransform.DOKill();
                      gameObject.SetActive(false);
                  }
                  if (isDestroyAfterDeactivation)
                  {
                      rectTransform.DOKill();
                      Destroy(gameObject);
                  }
              });
    }
			    void OnDestroy()
    {
        rectTransform.DOKill();
    }
}
