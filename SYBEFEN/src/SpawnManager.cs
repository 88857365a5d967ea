/*
 * Singleton that places pooled ValranorBehaviour objects in the UI as enemy ValraNor hands in bro
 * mode, BossFist hands in boss mode, or the player's hand. It also instantiates reward and special
 * prefabs. A single pool serves all three roles, so each spawn reactivates, resets, renames and
 * retags a reused object, and ReturnValranor deactivates it and pools it. Positions are random
 * points inside a spawner RectTransform, and with two or more spawners the random pick differs
 * from the last index used by either mode. Enemies spawned in the Game or Tutorial state are
 * queued so that SpawnPlayer can aim at the oldest one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SYBEFEN.Core;

public class SpawnManager : MonoBehaviour
{
    public static int rewardsInAir = 0;
    public static SpawnManager instance;
    /// <summary>
    /// Static and shared: only SpawnValranor enqueues, and SpawnPlayer only peeks, never dequeues.
    /// </summary>
    public static Queue<GameObject> SpawnedValraNors = new Queue<GameObject>();
    public static bool EarlyFail = false;
    public GameObject[] BromodeSpawners;
    public GameObject[] BossmodeSpawners;
    public Transform canvas;
    public Transform SpawnablesHolder;
    public GameObject EnergyReward;
    public GameObject GrooveReward;
    public GameObject CandyReward;
    public GameObject circleTemp;
    [SerializeField, Header("Spawnable Object")]
    private GameObject Valranor;
    /// <summary>
    /// Shared by SpawnValranor and SpawnBossfist. It starts at 0, so the first random pick avoids
    /// index 0.
    /// </summary>
    private int lastSpawnIndex;
    [SerializeField, Header("Specials")]
    private GameObject specials;
    private ObjectPool<ValranorBehaviour> valranors;

    void Start()
    {
    }
    void Awake()
    {
        // Set in Awake so other components can reach the manager from their Start.
        instance = this;

        valranors = new ObjectPool<ValranorBehaviour>(() =>
        {
            return Instantiate(Valranor).GetComponent<ValranorBehaviour>();
        });

        // Warm-up: three objects are created and returned through ReturnValranor, which also
        // deactivates them. The constructor's prefill would leave them active. After Awake the
        // pool holds 3.
        ValranorBehaviour b1 = valranors.GetObject();
        ValranorBehaviour b2 = valranors.GetObject();
        ValranorBehaviour b3 = valranors.GetObject();
        ReturnValranor(b1);
        ReturnValranor(b2);
        ReturnValranor(b3);
    }

    /// <summary>
    /// Rewards are instantiated under the canvas at its centre, not pooled. The count is set before
    /// AnimateToRewardPosition starts. The three reward methods differ only in prefab.
    /// </summary>
    public void SpawnGrooveReward(int pIndex, int rewardCount)
    {
        GameObject reward = Instantiate(GrooveReward, canvas, false);
        reward.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        reward.GetComponent<RewardBehaviour>().reward = rewardCount;
        reward.GetComponent<RewardBehaviour>().AnimateToRewardPosition(pIndex);
    }

    public void SpawnEnergyReward(int pIndex, int rewardCount)
    {
        GameObject reward = Instantiate(EnergyReward, canvas, false);
        reward.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        reward.GetComponent<RewardBehaviour>().reward = rewardCount;
        reward.GetComponent<RewardBehaviour>().AnimateToRewardPosition(pIndex);
    }

    public void SpawnCandyReward(int pIndex, int rewardCount)
    {
        GameObject reward = Instantiate(CandyReward, canvas, false);
        reward.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        reward.GetComponent<RewardBehaviour>().reward = rewardCount;
        reward.GetComponent<RewardBehaviour>().AnimateToRewardPosition(pIndex);
    }

    /// <summary>
    /// The special is parented to BossmodeSpawners[1], and both its frame and specialIndex are set
    /// to i before AnimateToCenter.
    /// </summary>
    public void SpawnSpecial(int i)
    {
        GameObject special = Instantiate(specials, BossmodeSpawners[1].transform, false);
        SpecialBehaviour sb = special.GetComponent<SpecialBehaviour>();
        sb.SetFrame(i);
        sb.specialIndex = i;

        Vector3 position = BossmodeSpawners[1].transform.position;
        special.transform.localPosition = position;
        sb.AnimateToCenter();
    }

    public ValranorBehaviour SpawnValranor(int _beatsDone, int broType)
    {
        int spawnerIndex = -1;
        if (BromodeSpawners.Length > 1)
        {
            // Int Random.Range excludes its maximum. With 3 spawners and a last index of 1, the
            // loop ends with 0 or 2.
            do
            {
                spawnerIndex = UnityEngine.Random.Range(0, BromodeSpawners.Length);
            }
            while (lastSpawnIndex == spawnerIndex);
        }

        // The pick before this call, used by the tutorial rule below.
        int previousSpawnIndex = lastSpawnIndex;
        lastSpawnIndex = spawnerIndex;

        float height = BromodeSpawners[spawnerIndex].GetComponent<RectTransform>().rect.height;
        float width = BromodeSpawners[spawnerIndex].GetComponent<RectTransform>().rect.width;

        // A uniform offset within the spawner's rect: width 200 gives x in [-100, 100]. z holds
        // the index, but only x and y are used for placement.
        Vector3 startPos = new Vector3(UnityEngine.Random.Range(-width / 2.0f, width / 2.0f), UnityEngine.Random.Range(-height / 2.0f, height / 2.0f), spawnerIndex);

        ValranorBehaviour valranorBehaviour = valranors.GetObject();
        valranorBehaviour.gameObject.SetActive(true);
        valranorBehaviour.ResetObject();

        // The pool serves every role, so name and tags on both the root and its first child are
        // rewritten on each spawn.
        valranorBehaviour.name = "ValraNor";
        valranorBehaviour.transform.GetChild(0).tag = "ValraNor";
        valranorBehaviour.transform.tag = "ValraNor";

        // Tutorial: the very first enemy always uses spawner 2 at offset (300, 0). Otherwise a
        // pick of 1 moves to 2, or to 0 when the previous pick was 2. The rect is then re-measured
        // for the new spawner.
        if (TutorialScreen1.isTutorialChecks)
        {
            if (TutorialScreen1.isFirstEverValranor)
            {
                startPos = new Vector3(300, 0);
                spawnerIndex = 2;
            }
            else if (spawnerIndex == 1)
            {
                //set to close to player
                if(previousSpawnIndex == 2)
                {
                    spawnerIndex = 0;
                    lastSpawnIndex = 0;
                }
                else
                {
                    spawnerIndex = 2;
                    lastSpawnIndex = 2;
                }

                height = BromodeSpawners[spawnerIndex].GetComponent<RectTransform>().rect.height;
                width = BromodeSpawners[spawnerIndex].GetComponent<RectTransform>().rect.width;

                startPos = new Vector3(UnityEngine.Random.Range(-width / 2.0f, width / 2.0f), UnityEngine.Random.Range(-height / 2.0f, height / 2.0f), spawnerIndex);
            }
        }

        // The parent changes with world position kept, then scale and local position are
        // overwritten anyway.
        valranorBehaviour.transform.SetParent(BromodeSpawners[spawnerIndex].transform, true);
        valranorBehaviour.transform.localScale = Vector2.one;
        Vector3 position = BromodeSpawners[spawnerIndex].transform.position;
        position += new Vector3(startPos.x, startPos.y,0f);
        valranorBehaviour.transform.localPosition = position;

        // Marks this as the newest enemy; SpawnPlayer clears it when it launches at a target.
        BroModeManager.LatestValraNor = valranorBehaviour.gameObject;

        // Every RandomStartingFrame in the hierarchy picks a new frame on every spawn, reused
        // objects included.
        RandomStartingFrame[] randoms = valranorBehaviour.GetComponentsInChildren<RandomStartingFrame>();
        foreach (RandomStartingFrame r in randoms)
        {
            r.RandomizeFrame();
        }

        valranorBehaviour.OnSpawned(broType);

        // Enemies spawned in other states are never queued, so SpawnPlayer cannot target them.
        if (UIStateManager.instance.CurrentState == State.Game || UIStateManager.instance.CurrentState == State.Tutorial)
        {
            SpawnedValraNors.Enqueue(valranorBehaviour.gameObject);
        }

        return valranorBehaviour;
    }

    /// <summary>
    /// Boss-mode counterpart: the same pick and placement with BossmodeSpawners, and spawnerIndex
    /// stored on the behaviour. It is neither queued nor recorded as LatestValraNor.
    /// </summary>
    public void SpawnBossfist()
    {
        int spawnerIndex = -1;
        if (BossmodeSpawners.Length > 1)
        {
            do
            {
                spawnerIndex = UnityEngine.Random.Range(0, BossmodeSpawners.Length);
            }
            while (lastSpawnIndex == spawnerIndex);
        }

        lastSpawnIndex = spawnerIndex;

        float height = BossmodeSpawners[spawnerIndex].GetComponent<RectTransform>().rect.height;
        float width = BossmodeSpawners[spawnerIndex].GetComponent<RectTransform>().rect.width;

        Vector3 startPos = new Vector3(UnityEngine.Random.Range(-width / 2.0f, width / 2.0f), UnityEngine.Random.Range(-height / 2.0f, height / 2.0f), spawnerIndex);

        ValranorBehaviour valranorBehaviour = valranors.GetObject();
        valranorBehaviour.gameObject.SetActive(true);
        valranorBehaviour.ResetObject();
        valranorBehaviour.transform.SetParent(BossmodeSpawners[spawnerIndex].transform, true);
        valranorBehaviour.transform.localScale = Vector2.one;
        Vector3 position = BossmodeSpawners[spawnerIndex].transform.position;
        position += new Vector3(startPos.x, startPos.y, 0f);
        valranorBehaviour.transform.localPosition = position;
        valranorBehaviour.name = "BossFist";
        valranorBehaviour.transform.GetChild(0).tag = "BossFist";
        valranorBehaviour.transform.tag = "BossFist";
        valranorBehaviour.GetComponent<ValranorBehaviour>().spawnerIndex = spawnerIndex;
        valranorBehaviour.GetComponent<ValranorBehaviour>().OnSpawned();

        RandomStartingFrame[] randoms = valranorBehaviour.GetComponentsInChildren<RandomStartingFrame>();
        foreach (RandomStartingFrame r in randoms)
        {
            r.RandomizeFrame();
        }
    }

    /// <summary>
    /// Drops the object from the pool without deactivating it. This has an effect only if the
    /// object is currently stored.
    /// </summary>
    public void RemoveValranor(ValranorBehaviour valranor)
    {
        valranors.RemoveObject(valranor);
    }

    /// <summary>
    /// Deactivation comes first. A second return of the same object is ignored by the pool.
    /// </summary>
    public void ReturnValranor(ValranorBehaviour valranor)
    {
        valranor.gameObject.SetActive(false);
        valranors.ReturnObject(valranor);
    }

    /// <summary>
    /// Flags the player hand as airborne, then either aims at the oldest queued enemy or, with the
    /// queue empty, takes the early-fail branch.
    /// </summary>
    public ValranorBehaviour SpawnPlayer()
    {
        GameManager.instance.PlayerHandInAir = true;

        ValranorBehaviour valranorBehaviour = valranors.GetObject();
        valranorBehaviour.gameObject.SetActive(true);
        valranorBehaviour.ResetObject();
        valranorBehaviour.name = "Player";
        valranorBehaviour.transform.GetChild(0).tag = "Player";
        valranorBehaviour.transform.tag = "Player";




        GameObject targetValranor = null;
        if (SpawnedValraNors.Count > 0) // play the game normally
        {
            targetValranor = SpawnedValraNors.Peek();
            BroModeManager.LatestValraNor = null;

            ValranorBehaviour targetBehaviour = targetValranor.GetComponent<ValranorBehaviour>();
            valranorBehaviour.transform.SetParent(targetValranor.transform.parent, true);
            valranorBehaviour.transform.localScale = Vector2.one;
            // Mirrors the target's starting point through the origin in world space: a target from
            // (120, -40, z) puts the player at (-120, 40, z), under the same parent.
            valranorBehaviour.transform.position = new Vector3(-targetBehaviour.startingPosition.x, -targetBehaviour.startingPosition.y, targetBehaviour.startingPosition.z);
        }
        else // Early fail 
        {
            // The failed-bump reaction is skipped while any special is in the air.
            if (GameManager.instance.specialsInTheAir == 0)
            {
                PlayerFistTarget.instance.FailedBump();
            }

            // Replaces the Player tag set above on the root only; the first child keeps Player.
            valranorBehaviour.transform.tag = "PlayerEarlyFail";

            Vector3 startPos;
            float height = BossmodeSpawners[1].GetComponent<RectTransform>().rect.height;
            float width = BossmodeSpawners[1].GetComponent<RectTransform>().rect.width;

            // Skewed offset: a rect 300 wide gives x in [-100, 30], and y stays within a quarter
            // of the height either side.
            startPos = new Vector3(UnityEngine.Random.Range(-width / 3f, width / 10f), UnityEngine.Random.Range(-height / 4f, height / 4f), 1);

            valranorBehaviour.transform.SetParent(BossmodeSpawners[1].transform, true);
            valranorBehaviour.transform.localScale = Vector2.one;
            Vector3 position = BossmodeSpawners[1].transform.position;
            position += new Vector3(startPos.x, startPos.y, 0f);
            valranorBehaviour.transform.localPosition = position;

        }
        valranorBehaviour.OnSpawned();

        return valranorBehaviour;
    }
}
