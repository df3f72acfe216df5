using UnityEngine;

public class Purchase2 : HelpData
{
	public static Purchase2 Inst;	
	public Texture[] m_Waitings;
	public Texture[] m_Icons;		
	public Texture m_SmallWindow;
	protected StateMachine<Purchase2> m_loginstate;	
	public enum StateID
	{
		MAIN,
		Processing,
	}
	public StateID m_stateID;	
	int counter = 0;
	string m_ShopDesc = string.Empty;
	float timercount = 1f;
	bool m_Unlock = false;    
    public GUIStyle m_WarningBox;
    internal bool showInfo;
    internal float showInfoTimer = 4.0f;
    internal string showInfoStr = string.Empty;
    void Start()
    {
        Inst = this;
        name = "GameCenterObject";

        m_loginstate = new StateMachine<Purchase2>(this);
        m_loginstate.SetState(MAIN.Instance);

        if (GameData.Language == 0)//chinese
        {
            string temp="注意!这样你会失去一些有趣的挑战,请谨慎!";
            if (GameData.GetUnlockLevel() >= 24)
            {
                temp = "你已经完成很多关卡,不需要使用这个功能!";
            }
            m_ShopDesc = "*直接通过主线32关!\n*直接获得大部分野人战士和道具!\n*获得贝壳500个!\n*更好的享受挑战恶魔塔带来的乐趣!\n\n(O)$0.99使用\"全境通行\"(X)退出\n" + temp;
        }
        else if (GameData.Language == 1) //english
        {
            string temp = "The game will be less challenging if you do this.";
            if (GameData.GetUnlockLevel() >= 24)
            {
                temp = "You have already completed many levels.";
            }
            m_ShopDesc = "*Immediate access to all 32 levels!\n*Immediate availability of the soldiers.\n*Receive 500 shells.\n*Have more fun challenging the Tower of Devil!\n\n(O)$0.99 to unlock(X)Exit\n"+temp;
        }
    }
    
	void IOSCallback(string msg)
	{
		m_stateID=StateID.MAIN;
		if(msg.CompareTo(IdentifierID.Pass)==0)//pass
		{
			UnLockMap();
			GameData.SaveGameData();
			m_Unlock=true;
            if (GameData.Language == 0)//chinese
            {
                UnityIOSKit.ShowWarningBox("谢谢", "您的交易已完成.");
            }
            else
            {
                UnityIOSKit.ShowWarningBox("Thank You", "You purchase was successful.");
            }			
		}
		else
		{
            if (GameData.Language == 0)//chinese
            {
                UnityIOSKit.ShowWarningBox("交易失败", msg); 
            }
            else
            {
                UnityIOSKit.ShowWarningBox("Error in purchase", msg);
            }
		}
	}    
	// Update is called once per frame
	void Update () 
    {
		if(m_stateID==StateID.Processing)
		{
			timercount-=Time.deltaTime;
			if(timercount<0)
			{
				timercount=0.05f;				
				counter++;
				if(counter>=12)
				{
					counter=0;
				}
			}
		}
        if (showInfo && showInfoTimer > 0)
        {
            showInfoTimer -= Time.deltaTime;
            if (showInfoTimer <= 0)
            {
                showInfo = false;
            }
        }
        m_loginstate.UpdateState();		
	}	
	public override void OnGUIFunc(float wndwidth, float wndheight, float butWidth, float butHeight, float uiscale)
	{
		if (m_loginstate == null) return;
		
        float tempheight = wndheight - wndheight * 0.10f - butHeight * 1.2f;

        if (m_loginstate.IsState(MAIN.Instance))
        {
            if ((int)m_stateID == 0)
            {
                GUI.color = new Color(1.0f, 1.0f, 0);

                    GUI.Label(new Rect(wndwidth * 0.13f,0.4f,wndwidth*0.75f,wndheight*0.8f), m_ShopDesc, "MidAlignLabel");
                    GUI.color = new Color(1.0f, 1.0f, 1.0f);

                    float temp2 = Screen.height / 768.0f;
                    if (temp2 > 1.0f) temp2 = 1.0f;
                    if (temp2 < 0.5f) temp2 = 0.5f;
                    float temp = m_Icons[0].width * 0.3f * temp2;
                    float temp3 = m_Icons[0].height * 0.3f * temp2;

                    float top = 0.18f;
                    float y = 0;
                    GUI.DrawTexture(new Rect(wndwidth * 0.1f, wndheight * top, temp, temp3), m_Icons[0]); y += temp3 + 5;
                    GUI.DrawTexture(new Rect(wndwidth * 0.1f, wndheight * top + y, temp, temp3), m_Icons[1]); y += temp3 + 5;
                    GUI.DrawTexture(new Rect(wndwidth * 0.1f, wndheight * top + y, temp, temp3), m_Icons[2]); y += temp3 + 5;
                    GUI.DrawTexture(new Rect(wndwidth * 0.1f, wndheight * top + y, temp, temp3), m_Icons[3]); y += temp3 + 5;
                    GUI.DrawTexture(new Rect(wndwidth * 0.1f, wndheight * top + y, temp, temp3), m_Icons[4]); y -= temp3 + 5;
                    GUI.DrawTexture(new Rect(wndwidth * 0.1f + 5 + temp, wndheight * top + y, temp, temp3), m_Icons[5]);
                    GUI.DrawTexture(new Rect(wndwidth * 0.1f + 10 + temp * 2, wndheight * top + y, temp, temp3), m_Icons[6]);

                    y = 0;
                    GUI.DrawTexture(new Rect(wndwidth * 0.9f - temp, wndheight * top, temp, temp3), m_Icons[7]); y += temp3 + 5;
                    GUI.DrawTexture(new Rect(wndwidth * 0.9f - temp, wndheight * top + y, temp, temp3), m_Icons[8]); y += temp3 + 5;
                    GUI.DrawTexture(new Rect(wndwidth * 0.9f - temp, wndheight * top + y, temp, temp3), m_Icons[9]); y += temp3 + 5;
                    GUI.DrawTexture(new Rect(wndwidth * 0.9f - temp, wndheight * top + y, temp, temp3), m_Icons[10]); y += temp3 + 5;
                    GUI.DrawTexture(new Rect(wndwidth * 0.9f - temp, wndheight * top + y, temp, temp3), m_Icons[11]); y -= temp3 + 5;
                    GUI.DrawTexture(new Rect(wndwidth * 0.9f - temp - 5 - temp, wndheight * top + y, temp, temp3), m_Icons[12]);
                    GUI.DrawTexture(new Rect(wndwidth * 0.9f - temp - 10 - temp * 2, wndheight * top + y, temp, temp3), m_Icons[13]);
                                                                                
				if (GUI.Button(new Rect(wndwidth *0.5f + butWidth * 0.5f,tempheight, butWidth, butHeight), string.Empty, "CloseBut"))
				{
                    if (m_Unlock)
                    {
                        Application.LoadLevel(Application.loadedLevel);
                    }
                    
                    Destroy(m_Parent);
                    if (Application.loadedLevelName.CompareTo("Shop") == 0)
                    {
                        Shop.Inst.m_PurchaseState = 0;
                    }
                    else
                    {
                        WorldMap.Inst.m_state.SetState(WorldMap.MainMenuMain.Inst);
                    }
                }

				if (GameData.GetUnlockLevel() >= 24)
				{
					GUI.enabled=false;
				}
				if (GUI.Button(new Rect(wndwidth *0.5f - butWidth*1.5f,tempheight, butWidth, butHeight), string.Empty, "but_ok"))
				{
					m_stateID = StateID.Processing;
					timercount=0.05f;
#if UNITY_IPHONE
					UnityIOSKit.InAppPurchase(IdentifierID.Pass,IOSCallback);
#else
		            if (GameData.DEBUG)
		            {
						UnLockMap();
						GameData.SaveGameData();                    
						m_Unlock=true;
                    }
                    else
                    {
                        AndroidManager.Instance.IAP_Game();
                    }
#endif
				}
				GUI.enabled = true;
			}
			else if (m_stateID == StateID.Processing)
			{
                string please_wait = "Please wait...";
                if (GameData.Language == 0)//chinese
                {
                    please_wait = "请等待...";
                }
                GUI.color = new Color(1.0f, 1.0f, 0);
                GUI.Label(new Rect(0, 0, wndwidth, wndheight*0.7f), please_wait, "MidAlignLabel");
                GUI.color = new Color(1.0f, 1.0f, 1.0f);
				GUI.DrawTexture(new Rect(wndwidth*0.5f - (float)m_Waitings[0].width*0.5f,
					wndheight*0.5f - (float)m_Waitings[0].height*0.5f,
					(float)m_Waitings[0].width,
					(float)m_Waitings[0].height), m_Waitings[counter]);
			}
		}


        if (showInfo)
        {
            GUI.Label(new Rect(wndwidth * 0.5f - m_SmallWindow.width*uiscale * 0.5f,
                wndheight * 0.5f - m_SmallWindow.height*uiscale * 0.5f,
                m_SmallWindow.width*uiscale, m_SmallWindow.height*uiscale), new GUIContent(showInfoStr), m_WarningBox);

        }        
	}
    
    public void UnLockMap()
    {
        int oldgold=GameData.Gold;
        int curlevel = GameData.GetUnlockLevel();
        GameData.SetUnlockLevel(32);
        for (int i = curlevel + 1; i < 32; i++)
        {
            GameData.SetStar(i, 0);
        }
        int maxkeys=60;
		for (int i = 0; i < maxkeys; i++)
		{
			if (i == 51)
			{
				continue;
			}
			GameData.UnlockNewKey((GameData.KeyID)i);
		}
        GameData.Gold = oldgold + 500;
        m_Unlock=true;
    }
    public class MAIN : State<Purchase2>
    {
        public static MAIN Instance = new MAIN();
        public override bool Enter(Purchase2 t)
        {
            return false;
        }
        public override bool Execute(Purchase2 t)
        {
            
            return true;
        }
        public override bool Exit(Purchase2 t)
        {
            return false;
        }
    }
}
