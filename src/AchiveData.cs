/*
 * Shows a scrollable list of achievement descriptions, each with a completion percentage worked
 * out from GameData.CupState against GameData.CupMaxCount, and a close button that destroys the
 * parent object and sends WorldMap back to its main menu state. Start creates the state machine,
 * puts it in MAIN and fills the description array for the current language. Update moves the
 * scroll offset with a one-finger drag and ticks the state machine. OnGUIFunc draws only while the
 * machine is in MAIN, and returns at once until Start has run.
 */
using UnityEngine;

public class AchiveData : HelpData {

    /// <summary>
    /// Created in Start; OnGUIFunc treats null as "not started yet" and checks for MAIN before
    /// drawing anything.
    /// </summary>
    protected StateMachine<AchiveData> m_loginstate;
    /// <summary>
    /// One entry per achievement, indexed like GameData.CupState and GameData.CupMaxCount, and
    /// sized by GameData.MaxCups in Start.
    /// </summary>
    private string[] desc = null;
    /// <summary>
    /// Scroll offset shared by the touch dragging in Update and GUI.BeginScrollView in OnGUIFunc,
    /// so either can move the list.
    /// </summary>
    private Vector2 m_scroll = new Vector2(0, 0);
    // Use this for initialization
    void Start () {
        m_loginstate = new StateMachine<AchiveData>(this);
        m_loginstate.SetState(MAIN.Instance);
        // The 22 assignments below need MaxCups to be at least 22, or they throw; for a language
        // value other than 0 or 1 every entry stays null.
        desc = new string[GameData.MaxCups];
        if (GameData.Language == 0)
        {
            desc[0] = "野人制霸-完成主线32个关卡";
            desc[1] = "初出茅庐-主线关卡共计获得20颗星";
            desc[2] = "超级野人-主线关卡共计获得96颗星";
            desc[3] = "武器升级-购买所有2级武器";
            desc[4] = "升级完毕-购买所有3级武器";
            desc[5] = "战争之王-用战士消灭2000个敌人";
            desc[6] = "百步穿杨-用弓箭手消灭1000个敌人";
            desc[7] = "驯兽大师-用宠物消灭500个敌人";
            desc[8] = "过度捕捞-用渔夫消灭1000个水中的敌人";
            desc[9] = "力量之神 -用大力士消灭500个敌人";
            desc[10] = "战场之神-消灭10000个敌人";
            desc[11] = "天空之王-消灭300只飞龙";
            desc[12] = "破坏之神-消灭50个破坏之王";
            desc[13] = "功夫之王-消灭40个鹿大师";
            desc[14] = "冰冻女王-消灭20个冰雪女王";
            desc[15] = "御剑大师-用神龙大侠消灭1000个敌人";
            desc[16] = "牛魔王-消灭30个牛魔王";
            desc[17] = "火龙王-拯救40条火龙";
            desc[18] = "欢庆佳节-使用30次烟花";
            desc[19] = "火山制霸-龙之谷关卡共计获得30颗星";
            desc[20] = "黑暗之王-使用黑暗龙虾消灭500个敌人";
            desc[21] = "恶魔塔-打通全部16层恶魔塔";
        }
        else if (GameData.Language == 1)
        {
            desc[0] = "Super Defender: Completed 32 Levels";
            desc[1] = "Junior Defender: Collected 20 stars";
            desc[2] = "Ultimate Defender: Collected 96 stars";
            desc[3] = "1st Upgrade: Purchased all 2nd level weapons";
            desc[4] = "2nd Upgrade: Purchased all 3rd level weapons";
            desc[5] = "Super Swordsman: Killed 2000 enemies";
            desc[6] = "Super Archer: Killed 1,000 enemies";
            desc[7] = "Super Tamer: Used pets to kill 500 enemies";
            desc[8] = "Super Fisherman: Killed 1,000 enemies in water";
            desc[9] = "Super Giant: Killed 500 enemies";
            desc[10] = "Ruler of the wild: Killed 10,000 enemies";
            desc[11] = "King of the sky: Killed 300 Flying Dragon Devils";
            desc[12] = "Ruler of the field: Killed 50 Armadillos Devils";
            desc[13] = "King of Kongfu: Killed 40 Deer Devils";
            desc[14] = "Queen of Ice World: Killed 20 Ice Devils";
            desc[15] = "Dragon Warrior: Killed 1,000 enemies.";
            desc[16] = "The Bull Ruler: Killed 30 Bull Devils";
            desc[17] = "Fire Dragon King: Saved 40 Fire Dragons";
            desc[18] = "Happy New Year: Used 30 Firework";
            desc[19] = "Ruler of the Dragon Valley: Collected 30 stars";
            desc[20] = "Dark Lobster: Killed 500 enemies";
            desc[21] = "Tower of Devil: 16 challenging levels";
        }
    }

    // Update is called once per frame
    void Update () {
        // Only the first touch counts, and only in its Moved phase; its vertical movement this
        // frame goes straight into the scroll offset, so a 12 pixel drag changes m_scroll.y by 12.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Moved){
            float diffy;
            diffy = Input.touches[0].deltaPosition.y;
			m_scroll.y += diffy;
		}
        // Ticks MAIN each frame; MAIN has no per-frame work of its own.
        m_loginstate.UpdateState();
    }
    public override void OnGUIFunc(float wndwidth, float wndheight, float butWidth, float butHeight, float uiscale)
    {
        if (m_loginstate == null)
            return;
        // Places the close button 1.2 button heights above a bottom margin of 10%: a window 600
        // high with 50 high buttons gives 600 - 60 - 60 = 480.
        float butY = wndheight - wndheight * 0.1f - butHeight * 1.2f;
        float textWidth = GUI.skin.textField.normal.background.width;
        float textHeight = GUI.skin.textField.normal.background.height;

        float xPos = wndwidth * 0.1f;
        // First row position, scaled by screen width against 1024: 75 on a 1024 wide screen, 150
        // on a 2048 wide one.
        float yPos = 75f * (Screen.width / 1024f);
        // Serves as each row's label height and row spacing, not as a font setting; screens under
        // 384 pixels high get tighter 20 pixel rows.
        float fontSize = 28;
        if (Screen.height < 384)
        {
            fontSize = 20;
        }
        GUIStyle itemStyle = GUI.skin.GetStyle("list");

        if (m_loginstate.IsState(MAIN.Instance))
        {
            GUI.color = new Color(1, 1, 0);
            if (GameData.Language == 0)
            {
                GUI.Label(new Rect(wndwidth * 0.12f, 115f * (Screen.width / 1024f), wndwidth, 50), "成就");
                GUI.Label(new Rect(wndwidth * 0.72f, 115f * (Screen.width / 1024f), wndwidth, 50), "完成度");
            }
            else if (GameData.Language == 1)
            {
                GUI.Label(new Rect(wndwidth * 0.12f, 115f * (Screen.width / 1024f), wndwidth, 50), "Achievements");
                GUI.Label(new Rect(wndwidth * 0.72f, 115f * (Screen.width / 1024f), wndwidth, 50), "Progress");
            }
            GUI.color = new Color(1, 1, 1);
            
            // Rows drawn, one per achievement; desc, CupState and CupMaxCount must all hold at
            // least this many entries.
            int count = GameData.MaxCups;
            
            Rect scrollRect = new Rect(10, wndheight * 0.25f, wndwidth*0.91f, wndheight * 0.5f);
            // Content height leaves one spare row: 22 achievements at 28 pixels gives 23 * 28 =
            // 644, which scrolls inside a view half the window high.
            Rect contentRect = new Rect(10, wndheight * 0.1f, wndwidth*0.72f, (count + 1) * fontSize);
            m_scroll = GUI.BeginScrollView(scrollRect, m_scroll, contentRect);
            for (int i = 0; i < count; i++)
            {
                GUI.color = new Color(1, 1, 0.5f);
                GUI.Label(new Rect(wndwidth * 0.12f, yPos, wndwidth * 0.7f, fontSize), desc[i]);
                GUI.color = new Color(1, 1, 1);
                GUI.color = new Color(0, 1, 0);
                // Progress ratio as a whole percentage, truncated: 750 of 1000 gives 75.
                int percent = (int)(100 * ((float)GameData.CupState[i] / (float)GameData.CupMaxCount[i]));
                // Counts can pass their target, so the value is clamped to 0..100: 2500 of 2000
                // gives 125, shown as 100.
                if (percent > 100)
                    percent = 100;
                if (percent < 0)
                    percent = 0;

                // Each inner else binds to the nearest if, so the screen width picks the column
                // position inside each language; any other language draws no percentage.
                if(GameData.Language == 0)
                    if (Screen.width >= 960)
                        GUI.Label(new Rect(wndwidth * 0.73f, yPos, 100, fontSize), percent + "%");
                    else
                        GUI.Label(new Rect(wndwidth * 0.75f, yPos, 125, fontSize), percent + "%");
                else if (GameData.Language == 1)
                    if (Screen.width >= 960)
                        GUI.Label(new Rect(wndwidth * 0.7315f, yPos, 125, fontSize), percent + "%");
                    else
                        GUI.Label(new Rect(wndwidth * 0.75f, yPos, 125, fontSize), percent + "%");

                GUI.color = new Color(1, 1, 1);
                yPos += fontSize;
            }
            GUI.EndScrollView();
            // The close button sits at the right of the button row at butY; clicking it destroys
            // m_Parent and hands control back to WorldMap's main menu state.
            if (GUI.Button(new Rect(wndwidth * 0.9f - butWidth * 1.1f, butY, butWidth, butHeight), string.Empty, "CloseBut"))
            {
                Destroy(m_Parent);
                WorldMap.Inst.m_state.SetState(WorldMap.MainMenuMain.Inst);
            }
        }
    }
    /// <summary>
    /// Single state for this screen; its methods hold no logic, and the screen uses it only as the
    /// marker that OnGUIFunc tests with IsState.
    /// </summary>
    public class MAIN : State<AchiveData>
    {
        /// <summary>
        /// Shared instance, so IsState can compare against this one object.
        /// </summary>
        public static MAIN Instance = new MAIN();

        public override bool Enter(AchiveData t)
        {
            return false;
        }

        public override bool Execute(AchiveData t)
        {
            return true;
        }

        public override bool Exit(AchiveData t)
        {
            return false;
        }
    }
}
