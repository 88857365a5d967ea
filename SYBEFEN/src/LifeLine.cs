using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//Lifeline.
//This apple symbol represents a life in the game.
//It will lose its colour and shatter if a note is failed
public class LifeLine : MonoBehaviour
{
    public Texture whole; //image of a full apple
    public Texture broken; //image of a broken apple
    private RectTransform rectTransform;
    private float timeBetweenBeats; //the music's playback speed
    private RawImage rawImage;
    private int randomVibrator; //triggers a vibration at random intervals

    private void Start()
    {
        GameManager.OnGameStart += GameManager_OnGameStart;
        rectTransform = GetComponent<RectTransform>();
        rawImage = GetComponent<RawImage>();
    }

    //briefly highlights and enlarges the apple, then fades it back
    public void TurnImmortal()
    {
        rawImage.color = Color.white;
        transform.localScale = Vector2.one * 1.1f;
        Invoke("TurnMortal", 0.6f);
    }

    private void TurnMortal()
    {
        rawImage.DOFade(0.25f, 0.1f);
        transform.DOScale(Vector2.one, 0.1f);
    }

    //starts the vibration method when the game start; ensures that vibration 
    //rate is at a beat-matched tempo
    private void GameManager_OnGameStart(int noteCount)  
    {   
        timeBetweenBeats = GameManager.instance.GetTimeBetweenBeats();
        CancelInvoke("Vibrate");
        Vibrate();
    }

    //vibrates lifeline apple pulsores in rhythm with each beat
    public void Vibrate()
    {
		randomVibrator = Random.Range(0, 3);
		if (randomVibrator == 0)
		{
            Invoke("Vibrate", timeBetweenBeats);
			return;
		}
		rectTransform.DOPunchAnchorPos(new Vector2(0, -10), 0.2f, 100, 1, false);
        Invoke("Vibrate", timeBetweenBeats);
    }

    //triggers when a player gets a note wrong, the apple will change from a full 
    //apple to a shattered apple using an expansion/contraction tween sequence
    //and then fade out
    public void LifeLoss()
    {
        rawImage.color = Color.white;
        GetComponent<AudioSource>().pitch = 1 + Random.Range(-0.25f,0.25f);
        GetComponent<AudioSource>().Play();
        transform.DOScale(Vector2.one*1.2f, 0.2f).OnComplete(() =>
        {            
            rawImage.texture = broken;
            transform.localScale = Vector2.zero;
            transform.DOScale(Vector2.one, 0.2f).SetEase(Ease.OutElastic).OnComplete(() =>
            {     
                GetComponent<RawImage>().DOFade(0,1);
            });
        });
    }

    //causes the apple to become full again.
    public void Reset()
    {
        rawImage.texture = whole;
        rawImage.DOFade(0.25f, 0.1f);
    }

    private void OnDestroy()
    {
        GameManager.OnGameStart -= GameManager_OnGameStart;
    }
}
