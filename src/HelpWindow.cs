/*
 * Displays a help panel inside a SimpleWindow. On Start it spawns a HelpData object from a prefab,
 * initializes it with this window's GameObject, and starts a state machine whose MAIN state calls
 * OnUpdate every frame. OnGUI applies the skin and goes through OnMyGUI to OnMyWindow, which draws
 * the header texture, passes the body drawing to HelpData, then draws the optional close button.
 * Closing the window destroys it and the spawned HelpData, and returns the main menu to its main
 * state.
 */
using UnityEngine;

public class HelpWindow : SimpleWindow {
    public Texture m_HelpUI;
    public GameObject m_HelpDataPrefab;
    protected HelpData m_HelpData;

    public GameObject m_FadeInObj;
    public bool m_ShowCloseButton = true;
    public StateMachine<HelpWindow> m_state;

    private float m_butWidth;
    private float m_butHeight;

    private void Start()
    {
        // The HelpData instance is a separate scene object, so this window must destroy it
        // whenever it goes away.
        m_HelpData = ((GameObject)Instantiate(m_HelpDataPrefab)).GetComponent<HelpData>();

        m_HelpData.Ini(gameObject);

        m_state = new StateMachine<HelpWindow>(this);
        m_state.SetState(MAIN.Instance);
    }

    void OnDisable()
    {
        if (m_HelpData != null)
        {
            Destroy(m_HelpData.gameObject);
        }
    }

    protected override void SetupGUI()
    {
        base.SetupGUI();

        // The close button's size comes from the pixel size of the CloseBut style's background
        // texture.
        m_butWidth = GUI.skin.GetStyle("CloseBut").normal.background.width;
        m_butHeight = GUI.skin.GetStyle("CloseBut").normal.background.height;

        // Below a 0.6 UI scale the button is shrunk to 60 percent. At scale 0.5, a 100 pixel
        // texture gives a 60 pixel button.
        if (m_UIScale < 0.6f)
        {
            m_butWidth *= 0.6f;
            m_butHeight *= 0.6f;
        }
    }

    public void ResetWindowPos()
    {
        m_starty = m_POSY;
    }

    void Update()
    {
        m_state.UpdateState();
    }

    void OnGUI()
    {
        GUI.skin = m_Skin;
        OnMyGUI();
    }


    protected override void OnMyWindow(int id)
    {
        base.OnMyWindow(id);

        float ScrollY = m_wndHeight * 0.03f;
        GUI.DrawTexture(new Rect(m_wndWidth * 0.5f - m_HelpUI.width * m_UIScale * 0.5f, ScrollY, m_HelpUI.width * m_UIScale, m_HelpUI.height * m_UIScale), m_HelpUI, ScaleMode.ScaleToFit);


        float UI_Scale = m_UIScale;
        // The scale passed to HelpData is never below 0.5, so the help content stays legible on
        // small screens.
        if (UI_Scale < 0.5f) UI_Scale = 0.5f;

        float tW = m_butWidth;
        float tH = m_butHeight;
        // The button's bottom edge sits 20 percent of its height above the lowest tenth of the
        // window.
        float tPosY = m_wndHeight - m_wndHeight * 0.1f - tH * 1.2f;

        m_HelpData.OnGUIFunc(m_wndWidth, m_wndHeight, m_butWidth, m_butHeight, UI_Scale);

        if (!m_ShowCloseButton) return;

        if (GUI.Button(new Rect(m_wndWidth * 0.9f - tW * 1.1f, tPosY, tW, tH), string.Empty, "CloseBut"))
        {
            Destroy(gameObject);
            MainMenu.Inst.m_state.SetState(MainMenu.MainMenuMain.Inst);

            if (m_HelpData != null)
            {
                GameObject.Destroy(m_HelpData.gameObject);
            }
        }

    }

    public class MAIN : State<HelpWindow>
    {
        static public MAIN Instance = new MAIN();

        public override bool Enter(HelpWindow t)
        {
            return false;
        }

        public override bool Execute(HelpWindow t)
        {
            t.OnUpdate();

            return true;
        }

        public override bool Exit(HelpWindow t)
        {
            return false;
        }
    }

}
