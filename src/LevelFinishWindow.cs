/*
 * Shows the end-of-level results window. On Start it turns the player's remaining life into a
 * health rating and 1 to 3 stars and reads the score. Outside arcade mode it also unlocks bonuses,
 * records stars, high score, shells and achievement counters, and saves. Update then animates the
 * results: after a delay the score counts down into the shell total, and the stars fill in one by
 * one. OnMyWindow draws the rows, stars and three buttons. A button stores a scene name in
 * m_NextLevel and switches the nested state machine from MAIN to LOADING, which spawns a fade and
 * loads that scene half a second later.
 */
using UnityEngine;


[AddComponentMenu("Game/GUI/Window/LevelFinishWindow")]
public class LevelFinishWindow : SimpleWindow
{
    public Texture m_UIApprove;
    public GameObject m_FadeInObj;
    public Texture m_StarBase;
    public Texture m_Star;
    public Texture[] m_Icons;
    public GUIStyle m_GUITextStytle;

    /// <summary>
    /// Starts in MAIN, which forwards each frame to OnUpdate; LOADING suppresses OnGUI and performs
    /// the scene change.
    /// </summary>
    public StateMachine<LevelFinishWindow> m_state;

    float m_butWidth;
    float m_butHeight;
    /// <summary>
    /// Scene to load; a button sets it just before entering LOADING, which reads it.
    /// </summary>
    string m_NextLevel = string.Empty;

    /// <summary>
    /// Remaining life as a fraction of maximum life.
    /// </summary>
    float m_damageState;
    /// <summary>
    /// Number of filled stars currently drawn; it climbs toward m_StarLevel.
    /// </summary>
    int m_starState;

    /// <summary>
    /// Score shown on the Score row; Update counts it down to 0 as it converts it into shells.
    /// </summary>
    int m_UnitPoint;

    int m_uistate;
    /// <summary>
    /// Shell total shown in the window. It is read before SetGold is called with this level's score
    /// and counted up in Update.
    /// </summary>
    int m_gold;
    string txt = string.Empty;
    string m_damageText = string.Empty;
    int m_StarLevel = 3;

    /// <summary>
    /// Delays in seconds before the star fill-in and the score countdown begin.
    /// </summary>
    float m_starTimer = 2.0f;
    float m_unitTimer = 1.5f;
    

    /// <summary>
    /// Text drawn on the Award row.
    /// </summary>
    internal string m_BonusText = "N/A";

    void Start()
    {
        m_state = new StateMachine<LevelFinishWindow>(this);
        m_state.SetState(MAIN.Instance);


        float life = PlayerController.Inst.m_Life;
        float maxlife = PlayerController.Inst.m_LifeMax;
        // For example, 50 of 100 life gives 0.5, rated severely damaged with 1 star. Above 0.99
        // gives 3 stars, and above 0.6 gives 2.
        m_damageState = life / maxlife;
        int gold = 0;
        if (GameData.Language == 0)
        {
            if (m_damageState > 0.99f)
            {
                m_damageText = "完好如初";
                gold = 0;
                m_StarLevel = 3;
            }
            else if (m_damageState > 0.6f)
            {
                m_damageText = "轻微损害";
                gold = 10;
                m_StarLevel = 2;
            }
            else if (m_damageState > 0.25f)
            {
                m_damageText = "受损严重";
                gold = 20;
                m_StarLevel = 1;
            }
            else if (m_damageState > 0)
            {
                m_damageText = "破坏殆尽";
                gold = 30;
                m_StarLevel = 1;
            }
        }
        else if (GameData.Language == 1)
        {
            if (m_damageState > 0.99f)
            {
                m_damageText = "Perfect Shape";
                gold = 0;
                m_StarLevel = 3;
            }
            else if (m_damageState > 0.6f)
            {
                m_damageText = "Slightly Damaged";
                gold = 10;
                m_StarLevel = 2;
            }
            else if (m_damageState > 0.25f)
            {
                m_damageText = "Severely Damaged";
                gold = 20;
                m_StarLevel = 1;
            }
            else if (m_damageState > 0)
            {
                m_damageText = "Destroyed";
                gold = 30;
                m_StarLevel = 1;
            }
        }

        m_UnitPoint = PlayerController.Inst.m_Score;
        Debug.Log("Unit Point " + m_UnitPoint);
        // Game time is split only for the log: 3725 s gives 1 h, 2 min, 5 s.
        int seconds = (int)GameManager.Inst.m_GameTime;
        int h = seconds / 3600;
        int m = (seconds / 60) % 60;
        int s = seconds % 60;
        Debug.Log("Time used:" + h + "/" + m + "/" + s);
        Debug.Log("Total meat:" + GameManager.Inst.m_GameMeat);

        // Arcade runs stop here, so nothing below is unlocked or saved for them.
        if (PlayerController.Inst.m_ArcadePlayMode == true)
            return;

        for (int i = 0; i < PlayerController.Inst.m_Bonus.Length; i++)
        {
            GameData.UnlockNewKey(PlayerController.Inst.m_Bonus[i]);
        }

       
        // Captured before SetGold so the window can count shells up from the earlier total.
        m_gold = GameData.Gold;
        
        GameData.SetUnlockLevel(GameManager.LevelNum);
        // Star and high-score slots are indexed with LevelNum - 1.
        GameData.SetStar(GameManager.LevelNum-1, m_StarLevel);
        GameData.SetHighscore(GameManager.LevelNum - 1, m_UnitPoint);
        GameData.SetGold(m_UnitPoint / 50);
        GameData.IsContinue = 0;
        GameData.CupState[0] = GameData.GetUnlockLevel();
        GameData.CupState[1] = 0;
        GameData.CupState[2] = 0;
        // Slots 1 and 2 both receive the star total over the first 32 levels, recomputed from
        // scratch each time.
        for (int i = 0; i < 32; i++)
        {
            GameData.CupState[1] += GameData.Star[i];
            GameData.CupState[2] += GameData.Star[i];
        }
        // Each counter grows only while it is below 100000. The check comes before the add, so one
        // run can push a counter past the cap (99990 + 30 gives 100020), after which it stops
        // growing.
        if (GameData.CupState[5] < 100000) GameData.CupState[5] += PlayerController.Inst.m_AData.MeleeKill; 
        if (GameData.CupState[6] < 100000) GameData.CupState[6] += PlayerController.Inst.m_AData.ArrowKill;
        if (GameData.CupState[7] < 100000) GameData.CupState[7] += PlayerController.Inst.m_AData.BeastKill;
        if (GameData.CupState[8] < 100000) GameData.CupState[8] += PlayerController.Inst.m_AData.WaterKill;
        if (GameData.CupState[9] < 100000) GameData.CupState[9] += PlayerController.Inst.m_AData.GaintKill;
        if (GameData.CupState[10] < 100000) GameData.CupState[10] += PlayerController.Inst.m_AData.TotalKilled;
        if (GameData.CupState[11] < 100000) GameData.CupState[11] += PlayerController.Inst.m_AData.Fly3Killed;
        if (GameData.CupState[12] < 100000) GameData.CupState[12] += PlayerController.Inst.m_AData.Boss1Killed;
        if (GameData.CupState[13] < 100000) GameData.CupState[13] += PlayerController.Inst.m_AData.Boss2Killed;
        if (GameData.CupState[14] < 100000) GameData.CupState[14] += PlayerController.Inst.m_AData.Boss3Killed;
        if (GameData.CupState[15] < 100000) GameData.CupState[15] += PlayerController.Inst.m_AData.DragonWarriorKill;
        if (GameData.CupState[16] < 100000) GameData.CupState[16] += PlayerController.Inst.m_AData.Boss4Killed;
        if (GameData.CupState[17] < 100000) GameData.CupState[17] += PlayerController.Inst.m_AData.DragonKilled;
        if (GameData.CupState[18] < 100000) GameData.CupState[18] += PlayerController.Inst.m_AData.SparkUsed;
        // Slots 19 and 21 are overwritten with current totals instead of accumulated.
        if (GameData.CupState[19] < 100000) GameData.CupState[19] = GameData.GetFirDragonStars();
        if (GameData.CupState[20] < 100000) GameData.CupState[20] += PlayerController.Inst.m_AData.DarkKill;
        if (GameData.CupState[21] < 100000) GameData.CupState[21] = GameData.GetTowerLevel();
        GameData.SaveGameData();
    }

    protected override void SetupGUI()
    {
        base.SetupGUI();

        // Buttons take their size from the CloseBut style's background. Below a UI scale of 0.6
        // they shrink to 60%, so a 128-pixel background becomes 76.8.
        m_butWidth = GUI.skin.GetStyle("CloseBut").normal.background.width;
        m_butHeight = GUI.skin.GetStyle("CloseBut").normal.background.height;
        if (m_UIScale < 0.6f)
        {
            m_butWidth = m_butWidth * 0.6f;
            m_butHeight = m_butHeight * 0.6f;
        }
    }

    void Update()
    {
        // Runs the current state's Execute, so in MAIN this calls OnUpdate every frame.
        m_state.UpdateState();

        if (m_uistate == 0)
        {
            if (PlayerController.Inst.m_ArcadePlayMode == false)
            {
                // After the initial 1.5 s, the timer is reset to 0.001 s per step, so the
                // countdown advances about once per frame.
                if (m_unitTimer > 0f)
                    m_unitTimer -= Time.deltaTime;
                if (m_unitTimer <= 0f)
                {
                    // Counts score down into shells: below 300, 50 points per shell; otherwise 200
                    // points per 4 shells, the same 50-point rate. A step that lands on 0 still
                    // adds its shell, so the count ends at the saved score / 50.
                    if (m_UnitPoint > 0)
                    {
                        // Trace for 350: 150 (+4), 100 (+1), 50 (+1), 0 (+1), giving 7 shells. For
                        // 370, the last step goes from 20 to -30, which is clamped to 0 without a
                        // shell, so the total is still 7.
                        if (m_UnitPoint < 300)
                        {
                            m_UnitPoint -= 50;
                            if (m_UnitPoint >= 0)
                                m_gold++;
                            else
                                m_UnitPoint = 0;
                        }
                        else
                        {
                            m_UnitPoint -= 200;
                            if (m_UnitPoint > 0)
                                m_gold +=4;
                            else
                                m_UnitPoint = 0;
                        }
                        m_unitTimer = 0.001f;
                    }
                }
            }
        }

        // Stars start after 2 s and add one every 0.25 s up to m_StarLevel; for 3 stars they fill
        // at about 2.0, 2.25 and 2.5 s.
        if (m_starTimer > 0f)
            m_starTimer -= Time.deltaTime;
        if (m_starTimer <= 0f)
        {
            if (m_starState < m_StarLevel)
            {
                m_starState++;
                m_starTimer = 0.25f;
            }
        }

    }

    void OnGUI()
    {
        GUI.skin = m_Skin;

        // we do not do GUI if loading is in final stage
        if (m_state.IsState(LOADING.Instance) == true)
            return;
        OnMyGUI();
    }

    protected override void OnMyWindow(int id)
    {
        base.OnMyWindow(id);

        // Title image centred horizontally, 3% of the window height below the top.
        GUI.DrawTexture(new Rect(m_wndWidth * 0.5f - m_UIApprove.width * m_UIScale * 0.5f, m_wndHeight * 0.03f, m_UIApprove.width * m_UIScale, m_UIApprove.height * m_UIScale), m_UIApprove, ScaleMode.ScaleToFit);

        float y = m_wndHeight*0.25f;
        float delta = m_wndHeight * 0.1f;
        float scale = m_UIScale;
        // Icons use a reduced scale: 1.0 becomes 0.8, while 0.5 or less is kept, so 0.6 yields
        // 0.4, smaller than 0.5.
        if (scale > 0.5f)
            scale -= 0.2f;
        // Gap between the label and value columns; Chinese labels widen it to 40.
        float deltax = 20f;
        string strHealth = string.Empty;
        string strScore = string.Empty;
        string strShell = string.Empty;
        string strReward = string.Empty;
        if (GameData.Language == 0)
        {
            strHealth = "部落状况";
            strScore = "单位得分";
            strShell = "贝壳数量";
            strReward = "过关奖励";
            deltax = 40f;
        }
        else if (GameData.Language == 1)
        {
            strHealth = "Health";
            strScore = "Score";
            strShell = "Shell";
            strReward = "Award";
        }
        GUI.skin.label.alignment = TextAnchor.MiddleLeft;
        GUI.DrawTexture(new Rect(Screen.width * 0.112f, y + m_Icons[0].height * scale * 0.1f, m_Icons[0].width * scale, m_Icons[0].height * scale), m_Icons[0]);
        GUI.Label(new Rect(Screen.width*0.175f, y, 200, 30), strHealth);
        GUI.color = new Color(1, 1, 0);
        // Values sit in a second column, offset by the shell icon's width plus deltax. They are
        // drawn in yellow, and the colour is then reset to white so later drawing is not tinted.
        GUI.Label(new Rect(Screen.width * 0.175f + m_Icons[2].width * scale + deltax, y, 200, 30), m_damageText);
        GUI.color = new Color(1, 1, 1);
        y += delta;
        GUI.DrawTexture(new Rect(Screen.width * 0.112f, y - m_Icons[1].height * scale * 0.0f, m_Icons[1].width * scale, m_Icons[1].height * scale), m_Icons[1]);
        GUI.Label(new Rect(Screen.width * 0.175f, y, 200, 30), strScore);
        GUI.color = new Color(1, 1, 0);
        GUI.Label(new Rect(Screen.width * 0.175f + m_Icons[2].width * scale + deltax, y, 200, 30), m_UnitPoint.ToString(), m_GUITextStytle);
        GUI.color = new Color(1, 1, 1);
        y += delta;
        GUI.DrawTexture(new Rect(Screen.width * 0.108f, y - m_Icons[2].height * scale * 0.0f, m_Icons[2].width * scale, m_Icons[2].height * scale), m_Icons[2]);
        GUI.Label(new Rect(Screen.width * 0.175f, y, 200, 30), strShell);
        GUI.color = new Color(1, 1, 0);
        GUI.Label(new Rect(Screen.width * 0.175f + m_Icons[2].width * scale + deltax, y, 200, 30), m_gold.ToString(), m_GUITextStytle);
        GUI.color = new Color(1, 1, 1);
        // The Award row follows a double gap.
        y += delta*2f;
        GUI.Label(new Rect(Screen.width * 0.175f, y, 200, 30), strReward);
        GUI.color = new Color(1, 1, 0);
        GUI.Label(new Rect(Screen.width * 0.175f + m_Icons[2].width * scale + deltax, y, 400, 30), m_BonusText);
        GUI.color = new Color(1, 1, 1);

        GUI.skin.label.alignment = TextAnchor.UpperLeft;


        scale = m_UIScale;
        // Stars use their own scale, never below 0.7.
        if (scale < 0.7f)
            scale = 0.7f;
        float x = m_wndWidth *0.55f; float deltaw = m_Star.width * scale;
        // Three empty bases are drawn first, then m_starState filled stars are drawn over them at
        // the same positions, spaced by the star width.
        for (int i = 0; i < 3; i++)
        {
            GUI.DrawTexture(new Rect(x, m_wndHeight * 0.25f, m_StarBase.width * scale, m_StarBase.height * scale), m_StarBase, ScaleMode.ScaleToFit);
            x += deltaw;
        }
        x = m_wndWidth * 0.55f;
        for (int i = 0; i < m_starState; i++)
        {
            GUI.DrawTexture(new Rect(x, m_wndHeight * 0.25f, m_Star.width * scale, m_Star.height * scale), m_Star, ScaleMode.ScaleToFit);
            x += deltaw;
        }

        // setup and do some button
        float width = m_butWidth;
        float height = m_butHeight;
        // Buttons sit 1.2 button heights above a 10% bottom margin. Return is three widths left of
        // centre, replay is centred, and next is two widths right of centre.
        float startY = m_wndHeight - m_wndHeight * 0.1f - height * 1.2f;
        if (GUI.Button(new Rect(m_wndWidth/2 - width*3f, startY, width, height), string.Empty, "return") == true) 
        {
            m_NextLevel = "MainMenu";
            m_state.SetState(LOADING.Instance);
        }
        // From level 44 on, replaying costs 15 shells per level past 43, so level 45 costs 30. The
        // button is greyed out when gold is short.
        if (GameManager.LevelNum > 43)
        {
            if (GameData.Gold < (GameManager.LevelNum-43)*15)
                GUI.enabled = false;
        }
        if (GUI.Button(new Rect(m_wndWidth / 2 - width/2f, startY, width, height), string.Empty, "replay") == true)
        {
            // Reloads the current scene.
            m_NextLevel = Application.loadedLevelName;
            if (GameManager.LevelNum > 43)
            {
                GameData.Gold -= (GameManager.LevelNum-43)*15;
                if (GameData.Gold < 0)
                    GameData.Gold = 0;
                GameData.SaveGameData();
            }
            m_state.SetState(LOADING.Instance);
        }
        // Re-enabled so the greyed state does not carry over to the next button.
        GUI.enabled = true;

        // The next-level button is unavailable in arcade mode.
        if (PlayerController.Inst.m_ArcadePlayMode == true)
            GUI.enabled = false;

        if(GUI.Button(new Rect(m_wndWidth / 2 + width*2f, startY, width, height), string.Empty, "butnext") == true)
        {
            GameManager.LevelNum++;
            // Clamped so that at the last level, next stays on that level.
            if (GameManager.LevelNum > GameData.MAX_LEVELS)
                GameManager.LevelNum = GameData.MAX_LEVELS;
            m_NextLevel = "WorldMap";
            m_state.SetState(LOADING.Instance);
        }
        GUI.enabled = true;
    }

    /// <summary>
    /// Idle state: each frame it hands control to the window's OnUpdate.
    /// </summary>
    public class MAIN : State<LevelFinishWindow>
    {
        public static MAIN Instance = new MAIN();

        public override bool Enter(LevelFinishWindow t)
        {
            return false;
        }

        public override bool Execute(LevelFinishWindow t)
        {
            t.OnUpdate();
            return true;
        }

        public override bool Exit(LevelFinishWindow t)
        {
            return false;
        }
    }

    /// <summary>
    /// Transition state shared through one static instance, so oldtime holds the entry time of
    /// whichever window entered it last.
    /// </summary>
    public class LOADING : State<LevelFinishWindow>
    {
        public static LOADING Instance = new LOADING();
        float oldtime;

        public override bool Enter(LevelFinishWindow t)
        {
            oldtime = Time.time;
            // On entry, pushes the window back and spawns the fade object once.
            t.SetToBackground();
            GameObject.Instantiate(t.m_FadeInObj);
            return false;
        }

        public override bool Execute(LevelFinishWindow t)
        {
            // Waits half a second after entry before loading m_NextLevel, leaving time for the
            // fade.
            if (Time.time - 0.5f > oldtime)
            {
                Application.LoadLevel(t.m_NextLevel);
            }
            return true;
        }

        public override bool Exit(LevelFinishWindow t)
        {
            return false;
        }
    }

}
