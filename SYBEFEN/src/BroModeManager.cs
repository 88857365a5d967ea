using UnityEngine;
using UnityEngine.UI;
using System;
using SYBEFEN.Social;

public class BroModeManager : MonoBehaviour {

	#region Instance variables

	PlayerManager playerManager;
	UIStateManager stateManager;
	SpawnManager spawnManager;
	LevelCreator levelCreator;
	GenerateLevel generateLevel;

	[Header("AudioClips")]
	[SerializeField] private AudioSource BromodeMusic;
	[SerializeField] private AudioSource FailAudio;
	[SerializeField] private AudioSource standardTempo;

	[Header("time intervalls")]
	[Space(10)]

	public float BPM;

	private int beatsDone;				// amount of hands clapped (100s, 200s and 205 are stored as speacial beats)

	public static GameObject LatestValraNor;
	public static bool PlayerHandInAir;
	public bool Failed;
    public int Score;
    int lastNote;                                   //This is used to start the musiclevel with a different note progression than last

    public int perfects;     // total perfect ratings
	public int greats;       // total great ratings
	public int oks;          // total ok ratings
	public int fails;		// total fes ratings

	public Levels[] levels;
	public int currentLevel;
	bool levelCleared;

	[Serializable]
	public class Levels
	{
		public int[] notes;
	}


	// 100s, 200s and 205 will be generated on specific beats according to notes array. This array is a library of
	// all the possible speacial beat indexes
	int specialIndex;
	int[] specialBeats = { 100, 205, 500, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000 };
	
	public static int specialsInTheAir;				// counter for how many specials are in the are
	private float hardClickDelay = 0.1f;			// counter for the hardclick delay.
													// Will be cancelled if a hit has been registered since last clap

	public FailText failText;
	float currentDelay;

	public static BroModeManager instance = null;

	#endregion

	#region events
	
	public static event Action<int> TempoWarning;
	public static event Action<int> OnLevelCleared;
	public static event Action OnOutOfLifeLines;
	public static event Action OnReset;
	public static event Action OnEnergySpend;
	public static event Action<int> OnEnergyGain;
	#endregion

	#region engine methods

	void Awake()
	{
		playerManager = GetComponent<PlayerManager>();
		stateManager = GetComponent<UIStateManager>();
		spawnManager = GetComponent<SpawnManager>();
		levelCreator = GetComponent<LevelCreator>();
		generateLevel = GetComponent<GenerateLevel>();

		instance = this;
	}

	#endregion

	#region GameFlow functions

	public void Continue()
	{
		beatsDone = 0;
		Failed = false;
		SpawnManager.EarlyFail = false;		
		PlayerFistTarget.instance.Reset();

        CancelInvoke("FailMusicDescender");
        stateManager.GameState();
	}

	#endregion

}
