/*
 * Animates a special pickup on the UI canvas and plays its hit celebration. AnimateToCenter
 * records the current anchored position. StartTween then pops and spins the object toward the root
 * rect's center, and ReturnTween flies it back and destroys it; GameManager.specialsInTheAir goes
 * up at the start and down on return. Hit spawns confetti, a text burst, a rotating beam and a
 * number of coins that scales with specialIndex, then pulses the coin counter icon and its text.
 * Every spawned object is destroyed by its own tween callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpecialBehaviour : MonoBehaviour
{
    private RawImage rawImage;
    [SerializeField] private Texture[] frame;
    private RectTransform rectTransform;
    private Vector3 startingAnchoredPosition;
    [HideInInspector] public int specialIndex = 0;

    [Header("Hit Effects")]
    [SerializeField] private RectTransform Yeah;
    [SerializeField] private RectTransform Beam;

    [SerializeField] private RectTransform Confetti_Circle;
    [SerializeField] private RectTransform Confetti_Triangle;
    [SerializeField] private RectTransform Confetti_Spiral;

    [SerializeField] private RectTransform coins;

    private void Awake()
    {
        rawImage = GetComponent<RawImage>();
        rectTransform = GetComponent<RectTransform>();
    }

    public void AnimateToCenter()
    {
        // The start position must be captured before StartTween, because ReturnTween flies back to
        // it.
        startingAnchoredPosition = rectTransform.anchoredPosition;
        StartTween();
    }

    private void StartTween()
    {
        GameManager.instance.specialsInTheAir++;
        rectTransform.localScale = Vector2.one * 0.2f;
        rectTransform.DOScale(Vector2.one, 0.4f).SetEase(Ease.OutElastic);
        // Rotation lasts 1 s while the move lasts 0.4 s, so the object is still spinning when
        // ReturnTween begins.
        rectTransform.DORotate(new Vector3(0, 0, 180), 1f).SetEase(Ease.OutCirc);
        rectTransform.DOMove(transform.root.GetComponent<RectTransform>().rect.center, 0.4f).SetEase(Ease.OutCirc).SetId("SpecialStart").OnComplete(() =>
        {
            ReturnTween(0);
        });
    }

    private void ReturnTween(float delay)
    {
        // The shrink waits 0.2 s, while the move uses the delay argument, which StartTween passes
        // as 0.
        rectTransform.DOScale(Vector2.one * 0.5f, 0.4f).SetEase(Ease.InCirc).SetDelay(0.2f);
        rectTransform.DOAnchorPos(startingAnchoredPosition, 0.6f).SetEase(Ease.InCirc).SetId("SpecialEnd").SetDelay(delay).OnStart(()=> {

        }).OnComplete(()=> {
            Destroy(gameObject);
            GameManager.instance.specialsInTheAir--;
        });
    }

    public void SetFrame(int i)
    {
        // Indexes frame directly, so i must be within the array; SetNativeSize then resizes the
        // rect to the chosen texture.
        rawImage.texture = frame[i];
        rawImage.SetNativeSize();
    }

    static TweenCallback tf;

    public void Hit()
    {
        Confetti("circle");
        Confetti("circle");
        Confetti("circle");
        Confetti("triangle");
        Confetti("triangle");
        Confetti("triangle");
        Confetti("spiral");
        Confetti("spiral");

        GameManager.instance.specialsInTheAir--;


        RectTransform yeah = Instantiate(Yeah, transform.root, false);
        RectTransform beam = Instantiate(Beam, transform.root, false);
        // Moving the beam to first sibling under the root draws it behind the other root children.
        beam.SetAsFirstSibling();

        yeah.localScale = new Vector3(0, 0, 0);
        yeah.Rotate(new Vector3(0f, 0f, UnityEngine.Random.Range(-90f, -270f)));

        yeah.DOAnchorPos(new Vector2(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f)), 1f).SetEase(Ease.OutElastic);
        beam.DORotate(new Vector3(0f, 0f, UnityEngine.Random.Range(-500f, 500f)), 1f);

        yeah.DORotate(new Vector3(0f, 0f, UnityEngine.Random.Range(-10f, 10f)), 1f).SetEase(Ease.OutElastic);
        beam.DOScale(new Vector3(5f, 5f, 0f), 1f);
        yeah.DOScale(new Vector3(1f, 1f, 0f), 1f).SetEase(Ease.OutElastic);

        beam.GetComponent<RawImage>().DOFade(0, 1f).
            OnComplete(() => {
                Destroy(beam.gameObject);
            });
        // The fade starts at 0.8 s and ends at 1 s, matching the 1 s scale and move tweens, and
        // then the object is destroyed.
        yeah.GetComponent<RawImage>().DOFade(0, 0.2f).SetDelay(0.8f).
            OnComplete(() =>
            {
                Destroy(yeah.gameObject);
            });

        // Three coins per level: specialIndex 0 spawns 3 coins and specialIndex 2 spawns 9.
        for (int j = 0; j < (specialIndex + 1) * 3; j++)
        {
            Coins();
        }

        RawImage coinRawImage = CoinSingleton.instance.GetComponent<RawImage>();
        coinRawImage.transform.localScale = Vector2.one * 5f;
        // The 1.6 s delay falls inside the window when coins land. Each coin spends 0.5 to 1 s
        // flying out and 1 s flying back, so arrivals come between 1.5 and 2 s.
        coinRawImage.transform.DOScale(Vector2.one, 1f).SetEase(Ease.OutElastic).SetDelay(1.6f);
        coinRawImage.DOFade(1f, 0.2f).SetDelay(1.6f).
                    OnComplete(() => {
                        coinRawImage.DOFade(0f, 0.3f).SetDelay(1f).
                    OnComplete(() => {
                        
                    });
                    });

        // The counter text is the first Text under the icon's parent, and it gets the same delayed
        // pop, fade-in, hold and fade-out.
        Text text = coinRawImage.transform.parent.GetComponentInChildren<Text>();
        text.transform.localScale = Vector2.one * 0.5f;
        text.transform.DOScale(Vector2.one, 1f).SetEase(Ease.OutElastic).SetDelay(1.6f);
        text.DOFade(1f, 0.2f).SetDelay(1.6f).
                    OnComplete(() => {
                        text.DOFade(0f, 0.3f).SetDelay(1f).
                    OnComplete(() => {

                    });
                    });
    }

    /// <summary>
    /// Each coin starts at scale 4. Over 2 s its anchors move to the counter icon's viewport
    /// position, which is read as a normalized anchor in the root rect.
    /// </summary>
    private void Coins()
    {
        RectTransform coin = Instantiate(coins, transform.root, false);
        coin.localScale = new Vector3(4, 4, 4);
        coin.Rotate(new Vector3(0f, 0f, UnityEngine.Random.Range(-90f, -270f)));

        coin.DOScale(new Vector3(1f, 1f, 0f), 2f).SetEase(Ease.OutCirc);

        Vector2 coinWorldPosition = CoinSingleton.instance.transform.position;
        Vector2 coinViewportPosition = Camera.main.WorldToViewportPoint(coinWorldPosition);

        DOTween.To(() => coin.anchorMin, v => { coin.anchorMin = v; }, coinViewportPosition, 2f).SetEase(Ease.Linear);
        DOTween.To(() => coin.anchorMax, v => { coin.anchorMax = v; }, coinViewportPosition, 2f).SetEase(Ease.Linear);

        coin.DORotate(new Vector3(0f, 0f, UnityEngine.Random.Range(-10f, 10f)), 2f).SetEase(Ease.OutElastic);

        // The coin first bursts to a random offset of 50 to 550 units on each axis. It then falls
        // back to zero offset from its still-moving anchor and is destroyed.
        coin.DOAnchorPos(new Vector2(getRandomPos(50, 550), getRandomPos(50, 550)), UnityEngine.Random.Range(0.5f, 1f)).SetEase(Ease.OutCirc)
            .OnComplete(()=> {
                coin.DOAnchorPos(Vector2.zero, 1f).SetEase(Ease.InCirc)
                    .OnComplete((()=> { Destroy(coin.gameObject); }));
            });
    }

    private void Confetti(string shape)
    {
        // Shape strings other than circle, triangle and spiral spawn nothing. Each piece gets a
        // random colour, flies 500 to 1000 units out per axis, and is destroyed after its fade
        // ends at 1 s.
        if (shape == "circle")
        {
            RectTransform circle = Instantiate(Confetti_Circle, transform.root, false);
            circle.GetComponent<SetRandomStartingColor>().SetRandomColor(0);

            circle.DOAnchorPos(new Vector2(getRandomPos(500, 1000), getRandomPos(500, 1000)), UnityEngine.Random.Range(0.5f, 1f));
            circle.GetComponent<RawImage>().DOFade(0, 0.2f).SetDelay(0.8f).
                OnComplete(() =>
                {
                    Destroy(circle.gameObject);
                });
        }

        if (shape == "triangle")
        {
            RectTransform triangle = Instantiate(Confetti_Triangle, transform.root, false);
            triangle.GetComponent<SetRandomStartingColor>().SetRandomColor(0);

            triangle.DOAnchorPos(new Vector2(getRandomPos(500, 1000), getRandomPos(500, 1000)), UnityEngine.Random.Range(0.5f, 1f));
            triangle.GetComponent<RawImage>().DOFade(0, 0.2f).SetDelay(0.8f).
                           OnComplete(() =>
                           {
                               Destroy(triangle.gameObject);
                           });
        }

        if (shape == "spiral")
        {
            RectTransform spiral = Instantiate(Confetti_Spiral, transform.root, false);
            spiral.GetComponent<SetRandomStartingColor>().SetRandomColor(0);

            spiral.DOAnchorPos(new Vector2(getRandomPos(500, 1000), getRandomPos(500, 1000)), UnityEngine.Random.Range(0.5f, 1f));
            spiral.GetComponent<RawImage>().DOFade(0, 0.2f).SetDelay(0.8f).
                OnComplete(() =>
                {
                    Destroy(spiral.gameObject);
                });
        }
    }

    private float getRandomPos(float min, float max)
    {
        // Picks the sign with a coin flip and the magnitude between min and max, so
        // getRandomPos(50, 550) yields either about 50 to 550 or about -550 to -50.
        int rand = UnityEngine.Random.Range(0, 2);
        if (rand == 1)
            return UnityEngine.Random.Range(-max, -min);
        return UnityEngine.Random.Range(min, max);
    }
}
