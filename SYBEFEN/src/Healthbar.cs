/*
 * Drives a boss health bar. SetBossHealth stores the full health and resets the bar. Each
 * AddDamage flashes the bar, punches its parent's scale and shrinks the bar horizontally to the
 * remaining fraction. When health reaches zero it is pinned at zero and the static OnBossDeath
 * event is raised.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Healthbar : MonoBehaviour {

    public static Healthbar instance;

    int CurrentHealth;
    int BaseHealth;
    float startingWidth;

    RawImage rawImage;

    public static event System.Action OnBossDeath;

    void Awake ()
    {
        instance = this;
    }

	void Start ()
    {
        startingWidth = GetComponent<RectTransform>().sizeDelta.x;
        rawImage = GetComponent<RawImage>();
	}
	
    public void SetBossHealth (int health)
    {
        CurrentHealth = health;
        BaseHealth = health;

        UpdateMeterSize();
    }

    public void AddDamage (int damage)
    {
        // Killing the tagged tweens first lets rapid hits restart the flash and punch instead of
        // stacking them.
        DOTween.Kill("HealthBarFade");
        DOTween.Kill("HealthBarScale");
        CurrentHealth -= damage;

        rawImage.color = new Vector4(rawImage.color.r, rawImage.color.g, rawImage.color.b, 1);

        rawImage.DOFade(0.2f, 0.2f).SetId("HealthBarFade").SetEase(Ease.InCirc);
        transform.parent.transform.localScale = Vector3.one * 1.2f;
        transform.parent.transform.DOScale(Vector3.one, 0.2f).SetId("HealthBarScale").SetEase(Ease.OutBack);

        if (CurrentHealth <= 0)
        {
            CurrentHealth = 0;

            Healthbar.OnBossDeath();
        }

        UpdateMeterSize();
    }

    void UpdateMeterSize ()
    {
        // With 100 base health and 30 damage taken, this gives 0.7, so the bar's x scale becomes
        // 0.7.
        float perc = (float)CurrentHealth / (float)BaseHealth;

        GetComponent<RectTransform>().localScale = new Vector2(perc * 1f, 1);
    }
	
}
