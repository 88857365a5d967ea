/*
 * The fist on the pooled prefab SpawnManager hands out. SpawnManager places it and names it; the
 * tag it sets decides the part the fist plays:
 * - "ValraNor", a bro fist, flies in from its spawner and reaches the centre one beat after it
 *   spawned. If no player fist bumps it in time it counts as a miss, leaves the queue of bro fists
 *   in the air and flies back.
 * - "Player", the player's fist, flies to the oldest bro fist in the air. At the bump the bro
 *   fist's age gives the timing result (Perfect, Great or ok), and both fly back.
 * - "PlayerEarlyFail", a player fist with no bro fist in the air, counts as a miss and flies back.
 * - "BossFist" flies at the boss and hits it from its spawner's side.
 * A fist goes back to the pool once it is back where it started.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class ValranorBehaviour : MonoBehaviour
{
    public static event Action<int> OnBump;
    public static event Action<int> OnHitCheck;
    public static event Action<int> OnFail;
    public static event Action OnLifeLossTutorial;

    /// <summary>
    /// False while the tutorial holds the fists: a bro fist waits at the centre until it is
    /// bumped, and bumped fists stay there until ReturnTween sends them back.
    /// </summary>
    public static bool isShouldReturn = true;

    [HideInInspector] public int spawnerIndex;
    [HideInInspector] public Vector3 startingPosition;
    [HideInInspector] public int rndID;

    // A bro fist not bumped by this long after its beat is missed.
    private float missAfterBeat = 0.3f;
    private float playerFistDuration = 0.1f;
    private float bossFistDuration = 0.2f;
    private float returnDuration = 0.2f;
    private float hoverDistance = 10f;

    private int broType;
    private float timeBetweenBeats;
    // The bro fist's age: a bump one beat after it spawned is on the beat.
    private float timer;
    private bool isWaitingForBump;
    private bool isTargeted;
    private ValranorBehaviour bro;

    void Awake()
    {
        rndID = UnityEngine.Random.Range(0, int.MaxValue);
    }

    void Update()
    {
        if (!isWaitingForBump)
        {
            return;
        }

        timer += Time.deltaTime;

        if (isShouldReturn && !isTargeted && timer > timeBetweenBeats + missAfterBeat)
        {
            isWaitingForBump = false;
            if (LeaveQueue())
            {
                Missed();
            }
            ReturnTween(0);
        }
    }

    public void ResetObject()
    {
        DOTween.Kill(transform);
        timer = 0;
        isWaitingForBump = false;
        isTargeted = false;
        bro = null;
    }

    public void OnSpawned(int broType = 0)
    {
        startingPosition = transform.position;
        Vector3 centre = new Vector3(0, 0, startingPosition.z);

        if (transform.tag == "Player")
        {
            bro = SpawnManager.SpawnedValraNors.Peek().GetComponent<ValranorBehaviour>();
            bro.isTargeted = true;
            MoveTo(bro.transform.position, playerFistDuration).OnComplete(BumpBro);
        }
        else if (transform.tag == "PlayerEarlyFail")
        {
            MoveTo(centre, playerFistDuration).OnComplete(() =>
            {
                GameManager.instance.PlayerHandInAir = false;
                SpawnManager.EarlyFail = true;
                Missed();
                ReturnTween(0);
            });
        }
        else if (transform.tag == "BossFist")
        {
            MoveTo(centre, bossFistDuration).OnComplete(() =>
            {
                if (OnHitCheck != null)
                {
                    OnHitCheck(spawnerIndex);
                }
                ReturnTween(0);
            });
        }
        else
        {
            this.broType = broType;
            timeBetweenBeats = GameManager.instance.GetTimeBetweenBeats();
            isWaitingForBump = true;
            MoveTo(centre, timeBetweenBeats).SetEase(Ease.InCubic);
        }
    }

    /// <summary>
    /// The player fist reached its bro fist: unless another player fist bumped it first, the bro
    /// fist's age is the timing result.
    /// </summary>
    private void BumpBro()
    {
        GameManager.instance.PlayerHandInAir = false;

        if (!bro.isWaitingForBump)
        {
            ReturnTween(0);
            return;
        }

        bro.isWaitingForBump = false;
        bro.LeaveQueue();
        GameManager.instance.CheckTimingResult(bro.timer);

        if (OnBump != null)
        {
            OnBump(bro.broType);
        }

        if (isShouldReturn)
        {
            bro.ReturnTween(0);
            ReturnTween(0);
        }
    }

    private void Missed()
    {
        if (UIStateManager.instance.CurrentState != State.Tutorial)
        {
            OnFail?.Invoke(1);
        }
        else
        {
            OnLifeLossTutorial?.Invoke();
        }
    }

    private bool LeaveQueue()
    {
        if (!SpawnManager.SpawnedValraNors.Contains(gameObject))
        {
            return false;
        }
        SpawnManager.SpawnedValraNors = new System.Collections.Generic.Queue<GameObject>(SpawnManager.SpawnedValraNors.Where(fist => fist != gameObject));
        return true;
    }

    private Tweener MoveTo(Vector3 target, float duration)
    {
        LookAt(target);
        return transform.DOMove(target, duration);
    }

    private void LookAt(Vector3 lookAtPoint)
    {
        Vector2 direction = lookAtPoint - transform.position;
        direction.Normalize();
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.localRotation = Quaternion.Euler(0f, 0f, angle - 270);
    }

    public void HoverUpAndDown()
    {
        transform.DOMoveX(transform.position.x + hoverDistance, 1f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo).SetId("hoveringValranorX");
        transform.DOMoveY(transform.position.y + hoverDistance, 1.3f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo).SetId("hoveringValranorY");
    }

    public void ReturnTween(float delay)
    {
        DOTween.Kill(transform);
        transform.DOMove(startingPosition, returnDuration).SetDelay(delay).SetEase(Ease.Linear).SetId("Return" + rndID).OnComplete(() =>
        {
            SpawnManager.instance.ReturnValranor(this);
        });
    }
}
