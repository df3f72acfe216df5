/*
 * Runs the level flow as a state machine. Awake publishes this object through the static Inst and
 * starts in READY. Update then advances the current state every frame. The nested READY, MAIN,
 * PAUSE, GAMEOVER and FINISH states are each used through one static Instance, so their timers
 * live on that shared object rather than on the manager. The states read and write the manager's
 * fields, such as m_ShowUI and m_GameTime, and spawn the prefabs assigned to it.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake. The static SetState and IsState dereference it, so calling them before any
	/// manager has woken throws a NullReferenceException.
	/// </summary>
	public static GameManager Inst;
	public GUISkin          m_skin;

    public GameObject  m_ReadyGoPrefab;
    public static int LevelNum = 1;
    public GameObject m_GamePauseWnd;
    public GameObject m_GameOverText;
    public GameObject m_GameOverWindow;
    public GameObject m_LevelFinishText;
    public GameObject m_LevelFinishWindow;
    public GameObject m_BonusWindow;

	public StateMachine<GameManager> m_State;						
	internal float m_GameTime ;										
	internal int   m_GameMeat ;
	public AudioClip[] m_MainMusic;
	public bool m_KeyLevel;
	public AudioClip m_ActivMusic;
	public AudioClip m_TimestopMusic;
    internal bool m_ShowUI;
    internal bool m_DoNotShowWnd;
    internal bool m_ShowTutorial = true;
    internal bool m_ShowHelp;

	private void Awake () {
		Inst = this;
		m_State = new StateMachine<GameManager> (this);
        m_State.SetState(GameManager.READY.Instance);
        // A nonzero IsContinue turns the tutorial off. Resetting it to 0 straight afterwards means
        // only the next manager to wake sees the flag.
        if (GameData.IsContinue != 0)
            m_ShowTutorial = false;
        GameData.IsContinue = 0;
	}

	// Use this for initialization
	void Start () {
	}

    private void OnApplicationQuit()
    {
        UnityIOSKit.ReleaseGameCenterManager();
    }
	
	// Update is called once per frame
	void Update () {
		m_State.UpdateState ();
	}

	public static void SetState(State<GameManager> stateinstance) {
		Inst.m_State.SetState(stateinstance);
	}

	public static bool IsState(State<GameManager> stateinstance)
	{
		return Inst.m_State.IsState (stateinstance);
	}

	/// <summary>
	/// Each of these one-shot players stays silent while GameData.EnableSound is false.
	/// </summary>
	public void PlayActivShot()
	{
		if (!GameData.EnableSound)
			return;
		audio.PlayOneShot (m_ActivMusic);
	}
	public void PlayTimestopShot()
	{
		if (!GameData.EnableSound)
			return;
		audio.PlayOneShot (m_TimestopMusic);
	}
	public void PlayAShot(AudioClip shot)
	{
		if (!GameData.EnableSound)
			return;
		audio.PlayOneShot (shot);
	}

	public class READY : State<GameManager>
	{
		/// <summary>
		/// The timer belongs to this shared static instance, so Enter has to reset it every time
		/// the state is entered.
		/// </summary>
		public static READY Instance = new READY();
		public override bool Enter(GameManager t)
		{
            Instantiate(t.m_ReadyGoPrefab);
			timer = 1.5f;
			return false;
		}
		private float timer;
		public override bool Execute(GameManager t)
		{
            // Counts down 1.5 seconds of scaled time, about 90 frames at 60 fps, before switching
            // to MAIN.
            if (timer > 0)
				timer -= Time.deltaTime;
			if(timer <= 0)
				t.m_State.SetState(MAIN.Instance);
			return true;
		}
	}

	public class MAIN : State<GameManager>
	{
		public static MAIN Instance = new MAIN();
		public override bool Enter(GameManager t)
		{
            t.m_ShowUI = true;
			return false;
		}
		public override bool Execute(GameManager t)
		{
			// m_GameTime grows only while MAIN runs, so time spent in READY, PAUSE or the end
			// states is not counted. Music always uses the first entry of m_MainMusic, which must
			// therefore hold at least one clip.
			t.m_GameTime += Time.deltaTime;
			if(GameData.EnableMusic)
				Core.LoopMusic(t.audio, t.m_MainMusic[0]);
			else
				if (t.audio.isPlaying)
					t.audio.Stop();
			return true;
		}
	}

	public class PAUSE : State<GameManager>
	{
		public static PAUSE Instance = new PAUSE();
		public override bool Enter(GameManager t)
		{

            // No pause window is spawned when either m_DoNotShowWnd or m_ShowHelp is set.
            if (t.m_DoNotShowWnd == false && t.m_ShowHelp == false)
            {
                Instantiate(t.m_GamePauseWnd);
            }
			return false;
		}
		public override bool Execute(GameManager t)
		{
            return true;
		}
	}

	public class GAMEOVER : State<GameManager>
	{
        public static GAMEOVER Instance = new GAMEOVER();
		public override bool Enter(GameManager t)
		{
            // Resets the time scale to 1 so the Time.deltaTime countdown below advances even if
            // the game had been slowed or stopped.
            Time.timeScale = 1;
            Instantiate(t.m_GameOverText);
            timer = 3;
            t.m_ShowUI = false;
			return false;
		}
		private float timer;
		public override bool Execute(GameManager t)
		{
			if (timer > 0)
				timer -= Time.deltaTime;
			if(timer <= 0)
			{
                Instantiate(t.m_GameOverWindow);
                return false;
			}
			return true;
		}

		public override bool Exit(GameManager t)
		{
			return true;
		}
	}

	public class FINISH : State<GameManager>
	{
		public static FINISH Instance = new FINISH();
        public override bool Enter(GameManager t)
        {
            Time.timeScale = 1;
            Instantiate(t.m_LevelFinishText);
            timer = 3;

            return false;
        }
        private float timer;
		public override bool Execute(GameManager t)
		{
            if (timer > 0)
                timer -= Time.deltaTime;
            // After the 3 second delay the state keeps returning true each frame until the
            // player's m_Meat drops to 0 or below.
            if (timer <= 0)
                if(PlayerController.Inst.m_Meat <= 0)
                {
				// The bonus window is chosen above level 42, or when bonuses exist and either the
				// unlocked level is below LevelNum or the first bonus key is not unlocked. For
				// example, LevelNum 10, unlock level 9 and one bonus give the bonus window.
				// Otherwise the normal finish window appears.
				if (GameManager.LevelNum > 42 || (PlayerController.Inst.m_Bonus.Length > 0 &&
					                                ((GameData.GetUnlockLevel() < GameManager.LevelNum) || !GameData.IsUnlockKey (PlayerController.Inst.m_Bonus [0])))) {
						GameObject obj = (GameObject)(Instantiate (t.m_BonusWindow));
						BonusWindow win = obj.GetComponent<BonusWindow> ();
						win.Ini (PlayerController.Inst.m_Bonus);
						t.m_ShowUI = false;
					} else {                    
						t.m_ShowUI = false;                
						Instantiate (t.m_LevelFinishWindow);
					}
                    return false;
                }
                else
                    return true;

			return true;
		}

		public override bool Exit(GameManager t)
		{
			return true;
		}
	}
}
