/*
 * Shows a dialog offering 3000 shells for purchase and tracks one request until a reply arrives.
 * Start registers the component as Inst, renames its GameObject, and picks localized text, using a
 * not-enough-shells variant when opened from the Shop scene with Shop.Inst.m_noCost set. OnGUIFunc
 * draws either the offer with OK and close buttons or, while m_stateID is Processing, a spinner
 * whose frame Update advances. OK calls AndroidManager.Instance.IAP_Shells; IOSCallback, given a
 * reply string, returns to MAIN and either credits the shells or shows the reply as an error.
 */
using System;
using UnityEngine;

public class Purchase : HelpData
{
	public static Purchase Inst;
	/// <summary>
	/// Spinner frames; indices 0-11 are drawn because counter wraps at 12, and frame 0 sets the
	/// drawn size.
	/// </summary>
	public Texture[] m_Waitings;
	public Texture m_SmallWindow;
	/// <summary>
	/// While true, Update counts showInfoTimer down and clears this flag when the timer reaches
	/// zero; OnGUIFunc then stops drawing showInfoStr.
	/// </summary>
	internal bool showInfo;
	public StateID m_stateID = StateID.MAIN;
	public GUIStyle m_WarningBox;
	

	
	/// <summary>
	/// Index of the spinner frame drawn while Processing.
	/// </summary>
	private int counter = 0;
	
	
	internal float showInfoTimer = 4.0f;
	internal string showInfoStr = string.Empty;
	 

	protected StateMachine<Purchase> m_loginstate;
	private Vector2 m_scroll = new Vector2();
	
	
	private string m_ShopDesc = string.Empty;
	
	public enum StateID
	{
		MAIN = 0,
		Processing = 1,
	}
	
	private void Start()
	{
		name = "GameCenterObject";
		Inst = this;
		
		m_loginstate = new StateMachine<Purchase>(  this );
		
		m_loginstate.SetState( MAIN.Instance );
		
		
		if( GameData.Language == 0)
		{
			m_ShopDesc = "使用贝壳,可以在商店中购买武器或道具,也可以购买地图包或挑战关卡!你可以在战斗中累积贝壳,也可以直接购买!\n\n(O)$0.99购买3000个贝壳 (X)退出";
			
			// In the Shop scene with Shop.Inst.m_noCost set, the offer text is prefixed with a
			// not-enough-shells notice.
			if( Application.loadedLevelName.CompareTo("Shop") == 0)
			{
				if(Shop.Inst.m_noCost)
				{
					m_ShopDesc = "你的贝壳数量不足,不能购买该产品!\n\n使用贝壳,可以在商店中购买武器或道具,也可以购买地图包或挑战关卡!你可以在战斗中积累贝壳,也可以直接购买!\n\n(O)$0.99购买3000个贝壳 (X)退出";
				}	
			}
			
		}
		else if( GameData.Language == 1)
		{
			m_ShopDesc = "You can use shells to purchase weapon upgrades, power-ups, and map packs at the shop. You can earn shells through battles, but you can also purchase shells.\n\n(O) $0.99 for 3,000 shells (X) exit";
		
		
			if( Application.loadedLevelName.CompareTo("Shop") == 0)
			{
				if(Shop.Inst.m_noCost)
				{
					m_ShopDesc = "You don't have enough shells!\nYou can use shells to purchase weapon upgrades, power-ups, and map packs at the shop. You can earn shells through battles, but you can also purchase shells.\n\n(O) $0.99 for 3,000 shells (X) exit";
				}	
			}
		}
	}
	
	private void IOSCallback( string msg )
	{
		// Any reply ends the spinner.
		m_stateID = StateID.MAIN;
		
		// Only a message equal to IdentifierID.Shells counts as success and saves the credited
		// gold; any other message is shown as the error text.
		if( msg.CompareTo( IdentifierID.Shells) == 0)
		{
			GameData.Gold += 3000;
			GameData.SaveGameData();
			
			if( GameData.Language == 0)
			{
				UnityIOSKit.ShowWarningBox("감사합니다.", "정상적으로 구매되었습니다.");
			}
			else
			{
				UnityIOSKit.ShowWarningBox("Thank You", "You purchase was successful.");
			}
		}
		else
		{
			if( GameData.Language == 0)
			{
				UnityIOSKit.ShowWarningBox("구매 중 에러", msg);
			}
			else
			{
				UnityIOSKit.ShowWarningBox("Error in purchase", msg);
			}
		}
		
	}
	
	/// <summary>
	/// Delay until the next spinner frame; OK sets it to 0.05, so frames advance every 0.05 s and a
	/// 12-frame cycle takes 0.6 s.
	/// </summary>
	private float timercount = 1.0f;
	
	private void Update()
	{
		if( m_stateID == StateID.Processing )
		{
			timercount -= Time.deltaTime;
			if( timercount < 0)
			{
				timercount = 0.05f;
				counter++;
				
				if( counter >= 12)
				{
					counter = 0;
				}
			}
		}
		
		if( showInfo )
		{
			if( showInfoTimer > 0)
			{
				showInfoTimer -= Time.deltaTime;
				if( showInfoTimer <= 0 )
				{
					showInfo = false;
				}
			}
		}
		
		m_loginstate.UpdateState();
	}
	
	
	/*
	 * STATE FOR DISPLAYING THE PURCHASE menu to buy shells
	*/
	
	public class MAIN : State<Purchase>
	{
		public static MAIN Instance = new MAIN();
	 
		public override bool Enter(Purchase t) 
		{
		  
			return false;
		}
		public override bool Execute(Purchase t) 
		{
			return true;
		}
		public override bool Exit(Purchase t) 
		{
			return false;
		}
	}


	public override void OnGUIFunc( float wndwidth, float wndheight, float butWidth, float butHeight, float uiscale) 
	{
		if( m_loginstate == null )
			return;
		
		float butY = wndheight-wndheight*0.1f-butHeight*1.2f;
		
		if( m_loginstate.IsState( MAIN.Instance ) )
		{
			
			if( m_stateID == StateID.MAIN)
			{
				
				GUI.color = new Color(1.0f, 1.0f, 0.0f);
				GUI.Label(new Rect(  wndwidth*0.13f, 0.4f,wndwidth*0.75f,wndheight*0.8f ),m_ShopDesc, "MidAlignLabel");
			
				GUI.color = new Color(1.0f, 1.0f, 1.0f);
			
			
				if( GUI.Button( new Rect(wndwidth*0.5f+butWidth*0.5f,butY,butWidth,butHeight), string.Empty, "CloseBut" ) )
				{
					
					// Closing destroys the popup and hands control back: in the Shop scene by
					// clearing the shop's purchase flags, elsewhere by putting WorldMap into its
					// main state.
					UnityEngine.Object.Destroy( m_Parent );
					
					if( Application.loadedLevelName.CompareTo("Shop") == 0)
					{
						Shop.Inst.m_PurchaseState = 0;
						Shop.Inst.m_InAppPurchase = false;
					}
					else
					{
						WorldMap.Inst.m_state.SetState( WorldMap.MainMenuMain.Inst);
					}
				}
			
				// OK switches to Processing and restarts the spinner timer before the purchase is
				// requested.
				if( GUI.Button( new Rect(wndwidth*0.5f-butWidth*1.5f,butY,butWidth,butHeight), string.Empty, "but_ok" ) )
				{
					m_stateID = StateID.Processing;
					timercount = 0.05f;
			
					AndroidManager.Instance.IAP_Shells();
				}
			}
			else if( m_stateID == StateID.Processing )
			{
				
				string tmpstr = "Please wait...";
				if( GameData.Language == 0)
				{
					tmpstr = "请等待...";
				}
				
				GUI.color = new Color(1.0f, 1.0f, 0.0f);
				GUI.Label(new Rect(0,0,wndwidth, wndheight*0.7f), tmpstr, "MidAlignLabel");
				
				GUI.color = new Color(1.0f, 1.0f, 1.0f);
				
				
				// Every frame is drawn at frame 0's size, centered in the window.
				GUI.DrawTexture( new Rect(wndwidth*0.5f-m_Waitings[0].width*0.5f,wndheight*0.5f-m_Waitings[0].height*0.5f,m_Waitings[0].width,m_Waitings[0].height), m_Waitings[counter] );
				
			}
			
		}
		
		
		if( showInfo )
		{
			// The info box is centered and sized from m_SmallWindow times uiscale, and is drawn
			// whatever the state above.
			GUI.Label( new Rect(wndwidth*0.5f-m_SmallWindow.width*uiscale*0.5f, wndheight*0.5f - m_SmallWindow.height*uiscale*0.5f, m_SmallWindow.width*uiscale, m_SmallWindow.height*uiscale),new GUIContent(showInfoStr), m_WarningBox );
		}
		
	}
}
