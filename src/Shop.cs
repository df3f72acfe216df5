/*
 * Runs a shop screen: it builds a 3×7 grid of item buttons scaled to the screen, lets the player
 * select an item, and spends gold to buy it. Start builds the texts and widgets, Update handles
 * selection and the purchase and exit buttons, and OnGUI draws the description, an in-app purchase
 * button and the gold count. m_ActivItemID, m_PurchaseState and m_str are shared between Update
 * and OnGUI. The selected slot index also serves as the item's ID when buying. Leaving the shop
 * goes through a short ShopLoading state that fades out and then loads the next level.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
	/// <summary>
	/// Slot count of the grid; it equals ROW * COL (3 * 7 = 21), and both m_Items and m_ItemDesp
	/// are sized by it.
	/// </summary>
	protected const int ITEMCOUNT = 21;

	protected const int ROW = 3;
	protected const int COL = 7;
	
	internal static Shop Inst = null;
	public Texture m_ShopImage;
	public GUIStyle m_InAppButtonStyle;
	public GameObject m_InAppWindowObj;
	protected Purchase m_PurchaseWnd;
	/// <summary>
	/// Update and OnGUI only test this for being greater than 0, so any nonzero value blocks item
	/// selection, the shop buttons and the in-app button.
	/// </summary>
	internal int m_PurchaseState;//0: none, 1:popup 2:running
	public GameObject[] m_ItemPrefabs;
	public GameObject[] m_ShopButtons;
	protected GUIButton[] m_ShopButs;
	protected GUIShopItem[] m_Items;
	public Texture m_GoldTexture;
	public GameObject m_FadeImage;
	
	public GameObject TextPrefab;
	public GUISkin m_Skin;
	protected GUIText m_Writer;
	
	protected string[] m_ItemDesp = new string[ITEMCOUNT];
	private float m_uiscale = 1.0f;
	
	private string m_str = "购买不同的商品需要花费相应的贝壳,你可以在战斗中累积它们,或者通过内消费购买!";
	
	private float m_bakX;
	private float m_bakY;
	/// <summary>
	/// Index into m_Items of the selected item, or -1 when nothing is selected.
	/// </summary>
	private int m_ActivItemID = -1;
	
	public AudioClip m_Purchase;
	
	private string m_NextLevelName="WorldMap";
	
	//State
	public StateMachine<Shop> m_state;
	private float m_Timer;
	//-----------------------
	private bool m_Debug = false;
	
	/// <summary>
	/// Set once gold runs short; while true, selecting an unsold item no longer re-enables the
	/// purchase button.
	/// </summary>
	internal bool m_InAppPurchase = false;
    /// <summary>
    /// True when the purchase window was opened because gold was short, false when the player
    /// opened it with the in-app button.
    /// </summary>
    internal bool m_noCost=false;
    
	
	public class ShopMain : State<Shop>
	{
		static public ShopMain Inst = new ShopMain();
	}
	public class ShopLoading : State<Shop>
	{
		static public ShopLoading Inst = new ShopLoading();
		/// <summary>
		/// Spawns the fade overlay and starts a 0.4-second countdown before the level switch.
		/// </summary>
		public override bool Enter(Shop t)
		{
			Instantiate(t.m_FadeImage);
			t.m_Timer = 0.4f;
			return false;
		}
		
		/// <summary>
		/// Counts the timer down each frame and calls Core.LoadLevel once it has gone below zero,
		/// so the fade has time to play.
		/// </summary>
		public override bool Execute(Shop t)
		{
			if(t.m_Timer > 0.0f)
			{
				t.m_Timer -= Time.deltaTime;
			}
			
			if(t.m_Timer < 0.0f)
			{
				Core.LoadLevel(t.m_NextLevelName);
			}
			
			return true;
		}
		
		public override bool Exit (Shop t)
		{
			return true;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		Inst = this;
		
		// Without initialized game data, all data is set up here and debug mode shows every item,
		// whether unlocked or not.
		if(GameData.IsInitialized == false)
		{
			m_Debug = true;
			GameData.IniAllData();
		}
		
		// Language 0 fills Chinese texts and 1 fills English ones; any other value leaves
		// m_ItemDesp entries null and keeps the default m_str.
		if(GameData.Language == 0)
		{
			m_str = "购买不同的商品需要花费相应的贝壳,你可以在战斗中累积它们,或者通过内消费购买!";
			m_ItemDesp[0] = "[粗铁剑]战士的2级武器,剑身较长,做工精良!";
			m_ItemDesp[1] = "[寒铁剑]战士的3级武器,千年寒铁打造,锋利无比!";
			m_ItemDesp[2] = "[红之弓]弓箭手的2级武器,装饰精美,威力大!";
			m_ItemDesp[3] = "[虹之弓]弓箭手的3级武器,采用上等材质制作,威力强劲!";
			m_ItemDesp[4] = "[蟒蛇鞭]驯兽师的2级武器,用千年蟒蛇皮制作,明显提高驯兽师的能力!";
			m_ItemDesp[5] = "[荆棘鞭]驯兽师的3级武器,带有荆棘的秘制鞭子,大副提高驯兽师的能力!";
			m_ItemDesp[6] = "[火神鱼叉]渔夫的2级武器,火神喜爱的兵器,使用高温灼烧水生动物!";
			m_ItemDesp[7] = "[河神鱼叉]渔夫的3级武器,水神喜爱的兵器,能征服一切水生动物!";
			m_ItemDesp[8] = "[巨石块]大力士的2级武器,巨大的石块,威力巨大!";
			m_ItemDesp[9] = "[刺铁球]大力士的3级武器,带刺的铁球,威力无穷!";
			m_ItemDesp[10] = "[魔力手鼓]舞娘的手鼓,上面镶嵌着宝石,拥有神秘的力量,是拉拉队长的必备之物!";
			m_ItemDesp[11] = "[狼骑暴击]宠物狼技能,一定概率攻击力加倍!";
			m_ItemDesp[12] = "[巨毒水泡]宠物蛙技能,一定概率攻击有毒!";
			m_ItemDesp[13] = "[超级声波]宠物蝙蝠技能,增加宠物蝙蝠的攻击力!";
			m_ItemDesp[14] = "[A兵符]解锁1个兵符槽!";
			m_ItemDesp[15] = "[B兵符]解锁1个兵符槽!";
			m_ItemDesp[16] = "[C兵符]解锁1个兵符槽!";
			m_ItemDesp[17] = "[镀金宝剑]神龙大侠的2级武器,剑光耀眼,威力强!";
			m_ItemDesp[18] = "[七星宝剑]神龙大侠的3级武器,剑柄镶嵌着宝石,是侠客身份的象征!";
			m_ItemDesp[19] = "[空气螯]黑暗龙虾的技能,利用空气振动攻击水中和空中单位!";
			m_ItemDesp[20] = "[吸星大法]黑暗龙虾的技能,攻击敌人时吸取更多的经验值!";
		}
		else if(GameData.Language == 1)
		{			
			m_str = "Different weapon costs different number of shell. You can earn shell from doing battles or by purchasing.";
			
			m_ItemDesp[0] = "[Steel Sword] 2nd level for Swordsman. It's bigger and more powerful.";
			m_ItemDesp[1] = "[Cold Steel Sword] 3rd level for Swordsman. It's made from cold iron with forging.";
			m_ItemDesp[2] = "[Red Bow] 2nd level for Archer. It's beautifully decorated and has strong aerial power.";
			m_ItemDesp[3] = "[Rainbow Bow] 3rd level for Archer. Made with the best of material and is the most powerful.";
			m_ItemDesp[4] = "[Serpent Whip] 2nd level for Tamer. It's made of thousand year old serpent skin.";
			m_ItemDesp[5] = "[Spiky Vine Whip] 3rd level for Tamer. It is made with the spikiest vine, Greatly improve her power.";
			m_ItemDesp[6] = "[Fire Spear] 2nd level for Fisherman. It's Fire Goddess' favorite weapon.";
			m_ItemDesp[7] = "[River God Spear] 3rd level for Fisherman. It's water Goddess' favorite weapon.";
			m_ItemDesp[8] = "[Giant Stone] 2nd level for Giant. This huge stone has damage power.";
			m_ItemDesp[9] = "[Spiky Iron Ball] 3rd level for Giant. This is the deadliest.";
			m_ItemDesp[10] = "[Magic Tamborine] For Dancer. The gems on the Tamborine give it magic power.";
			m_ItemDesp[11] = "[Iron Paw] Special skill for Pet Wolfdog. Its attack power double with certain chances."; 
			m_ItemDesp[12] = "[Poisonous Saliva] Pet Frog will spit out poisonous saliva at random.";
			m_ItemDesp[13] = "[Ultrasound] It strengthens Pet Bat's attack power.";
			m_ItemDesp[14] = "Unlock one slot";
			m_ItemDesp[15] = "Unlock one slot";
			m_ItemDesp[16] = "Unlock one slot";
			m_ItemDesp[17] = "[Gold-plated sword] 2nd level weapon for Dragon Warrior. It's shiny and more powerful.";
			m_ItemDesp[18] = "[Jewel-studded sword] 3rd level weapon for Dragon Warrior. It's a symbol of his status.";
			m_ItemDesp[19] = "[Attack Wave] Power of the Dark Lobster, can generate \"wave\" to attack water and air units.";
			m_ItemDesp[20] = "[Book of Magic] Dark Lobster's special power of gaining more Experience Points by attacking!";
		}
		
		// UI scale is the screen width relative to 1024 pixels, capped at 1, so screens only
		// shrink the layout. For example, 768 wide gives 0.75 and 2048 wide gives 1.
		m_uiscale = Screen.width/1024.0f;
		if(m_uiscale > 1.0f)
		{
			m_uiscale = 1.0f;
		}

		GameObject obj = Core.CreateGUITexture(m_ShopImage, m_uiscale, false); 
		GUITexture tex = obj.GetComponent<GUITexture>() ; 
		
		
		m_bakX = 20*m_uiscale;
		// Offsets are computed in screen pixels and then converted to viewport coordinates,
		// because GUITexture positions are given in the 0–1 viewport range.
		m_bakY = Screen.height*0.51f - tex.texture.height*0.495f*m_uiscale;
		tex.transform.position = Camera.main.ScreenToViewportPoint(new Vector3(m_bakX, m_bakY, 0.0f));
		
		// Every slot is sized from the first prefab's first skin, so all item prefabs are assumed
		// to share that size.
		float itemW = m_ItemPrefabs[0].GetComponent<GUIShopItem>().m_ButtonSkin[0].width*m_uiscale;
		float itemH = m_ItemPrefabs[0].GetComponent<GUIShopItem>().m_ButtonSkin[0].height*m_uiscale;
		
		float startX = m_bakX + 83*m_uiscale;
		float startY = m_bakY + 439*m_uiscale;
		
		m_Items = new GUIShopItem[ITEMCOUNT];
		int count = 0;
		
		for(int row=0; row<ROW; row++)
		{
			for(int col=0; col<COL; col++)
			{
				if(count >= m_ItemPrefabs.Length)
				{
					break;
				}
				
				// Columns move right by item width plus 15 scaled pixels and rows move down by
				// item height plus 36. Screen y grows upward, so row 1 sits below row 0. With a
				// 100-pixel item at scale 0.75, columns are 75 + 11.25 = 86.25 pixels apart.
				Vector3 pos = Camera.main.ScreenToViewportPoint(new Vector3(startX+col*(itemW+15*m_uiscale), startY-row*(itemH+36*m_uiscale), 1)); 
				
				// Slots 0–16 are gated by KeyID values 15–31, slots 17–18 by the bonus level
				// unlock, and slots 19–20 by the tower level unlock. A locked slot stays null in
				// m_Items and is skipped everywhere else.
				if(count < 17)
				{
					if(GameData.IsUnlockKey((GameData.KeyID)(count+15)) || m_Debug == true)
					{
						GameObject item = (GameObject) GameObject.Instantiate(m_ItemPrefabs[count], pos, Quaternion.identity);
						m_Items[count] = item.GetComponent<GUIShopItem>();
						m_Items[count].Ini();
						m_Items[count].SetScale(m_uiscale);
						
						// Items bought earlier are looked up by their own m_ItemID and shown as
						// sold out.
						if(GameData.IsPurchaseShopItem(m_Items[count].m_ItemID) == true)
						{
							m_Items[count].SetSoldOut();
						}
					}
				}
				else if(count == 17 || count == 18)
				{
					if(GameData.m_UnlockBonusLevel >= 0 || m_Debug == true)
					{
						GameObject item = (GameObject) GameObject.Instantiate(m_ItemPrefabs[count], pos, Quaternion.identity);
						m_Items[count] = item.GetComponent<GUIShopItem>();
						m_Items[count].Ini();
						m_Items[count].SetScale(m_uiscale);
						
						if(GameData.IsPurchaseShopItem(m_Items[count].m_ItemID) == true)
						{
							m_Items[count].SetSoldOut();
						}
					}
				}
				else if(count == 19 || count == 20)
				{
					if(GameData.m_UnlockTowerLevel >= 0 || m_Debug == true)
					{
						GameObject item = (GameObject) GameObject.Instantiate(m_ItemPrefabs[count], pos, Quaternion.identity);
						m_Items[count] = item.GetComponent<GUIShopItem>();
						m_Items[count].Ini();
						m_Items[count].SetScale(m_uiscale);
						
						if(GameData.IsPurchaseShopItem(m_Items[count].m_ItemID) == true)
						{
							m_Items[count].SetSoldOut();
						}
					}
				}
				
				count++;
			}
			
			// Leaves the outer loop too, so a short prefab array simply leaves the remaining slots
			// empty.
			if(count >= m_ItemPrefabs.Length)
			{
				break;
			}
		}
		
		
		//Inilize shop buttons
		m_ShopButs = new GUIButton[2];
		for(int i=0; i<m_ShopButtons.Length; i++)
		{
			Vector3 pos = new Vector3();
			float scale = m_uiscale;
			// Button 0 is the purchase button at a fixed 0.9 scale. The other button is the exit,
			// placed in the bottom-right corner with its scale kept at 0.5 or more.
			if(i == 0)
			{
				pos = new Vector3(0.82f,0.20f, 1.0f);
				scale = 0.9f;
			}
			else
			{
				pos = new Vector3(0.92f,0.01f, 1.0f);
				if(scale < 0.5f)
				{
					scale = 0.5f;
				}
			}
			
			m_ShopButs[i] = GUIButton.CreateButton(m_ShopButtons[i], pos);
			m_ShopButs[i].SetScale(scale);
		}
		
		// The state machine starts here, so Update must not run before Start.
		m_state = new StateMachine<Shop>(this);
		m_state.SetState(ShopMain.Inst);
	}
	
	void OnApplicationQuit()
	{
		UnityIOSKit.ReleaseGameCenterManager();
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_state.UpdateState();
		
		// All input is ignored while the fade-out state is running.
		if(m_state.IsState(ShopMain.Inst) == false)
		{
			return;
		}
		
		if(m_PurchaseState > 0)
		{
			//Skip if purchase wnd is activ
			return;
		}
		
		int actID = -1;
		bool isSold = false;
		for(int i=0; i<m_Items.Length; i++)
		{
			if(m_Items[i] == null)
			{
				continue;
			}
			
			// A return value of 0 or more is the clicked item's index. If several items report in
			// one frame, the last one wins.
			int res = m_Items[i].UpdateState();
			if(res >= 0)
			{
				actID = res;
				if(m_Items[i].IsSold() == true)
				{
					isSold = true;
				}
			}
		}
		
		if(actID >= 0)
		{
			// Only one item is highlighted at a time, so the previous selection is cleared first.
			if(m_ActivItemID >= 0)
			{
				m_Items[m_ActivItemID].SetOnActiv(false);
			}
			m_Items[actID].SetOnActiv(true);
			m_ActivItemID = actID;
			
			if(isSold == true)
			{
				m_ShopButs[0].SetActiv(false);
			}
			else
			{
				if(m_InAppPurchase==false)
				{m_ShopButs[0].SetActiv(true);
				}
			}
			
			// Returning here keeps an item click and a shop-button click from being handled in the
			// same frame.
			return;
		}
		
		actID = -1;
		for(int i=0; i<m_ShopButtons.Length; i++)
		{
			int res = m_ShopButs[i].UpdateState();
			
			// Button results: 1 means purchase and 4 means exit. Purchase with too little gold
			// drops the selection and opens the in-app window. Purchase with nothing selected only
			// shows a hint.
			if(res == 1)
			{
				if(m_ActivItemID >= 0)
				{
					if(m_Items[m_ActivItemID].m_cost > GameData.Gold)
					{
						
						m_str = "你的贝壳数量不够!你可以在战斗中累积它们,或者通过内消费购买!";
						if(GameData.Language == 1)
						{
							m_str = "You don't have enough shells. You can earn more shells by playing or purchasing.";
						}
						m_Items[m_ActivItemID].SetOnActiv(false);
						m_ActivItemID = -1;
						m_InAppPurchase=true;
						Debug.Log("show in app purchase");
						m_PurchaseState = 1;
						m_noCost=true;
						Instantiate(m_InAppWindowObj);

					}
					else
					{
						actID = res;
					}
				}
				else
				{
					m_str = "购买不同的商品需要花费相应的贝壳,你可以在战斗中累积它们!或者通过内消费购买!";
					if(GameData.Language == 1)
					{
						m_str = "Different weapon costs different number of shell. You can earn shell from doing battles or by purchasing..";
					}
				}
			}
			else if(res == 4)
			{
				actID = res;
			}
		}
		
		if(actID < 0)
		{
			return;
		}
		
		// actID here is a button result, not an item index.
		if(actID == 1)
		{
			//Purchase
			if(m_ActivItemID >= 0)
			{
				if(m_Purchase != null && GameData.EnableSound == true)
				{
					audio.PlayOneShot(m_Purchase);
				}
				
				m_Items[m_ActivItemID].SetSoldOut();
				m_ShopButs[0].SetActiv(false);
				
				// The slot index is cast straight to ShopItemID, so the prefab order must match
				// that enum's order.
				GameData.PurchaseShopItem((GameData.ShopItemID)m_ActivItemID);
				GameData.Gold -= m_Items[m_ActivItemID].m_cost;
				m_ActivItemID = -1;
				
				m_str = "谢谢惠顾!";
				if(GameData.Language == 1)
				{
					m_str = "Thank you for shopping!";
				}
				
				//Achievement
				GameData.CupState[3] = 0;
				GameData.CupState[4] = 0;
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.MeleeWeaponV2) == true)
				{
					GameData.CupState[3] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.ArrowWeaponV2) == true)
				{
					GameData.CupState[3] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.BeastMasterWeaponV2) == true)
				{
					GameData.CupState[3] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.SpearWeaponV2) == true)
				{
					GameData.CupState[3] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.WizardWeaponV2) == true)
				{
					GameData.CupState[3] +=1;
				}  
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.GaintWeaponV2) == true)
				{
					GameData.CupState[3] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.WolfSkill) == true)
				{
					GameData.CupState[3] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.WaterSkill) == true)
				{
					GameData.CupState[3] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.FlySkill) == true)
				{
					GameData.CupState[3] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.DragonWeaponV2) == true)
				{
					GameData.CupState[3] +=1;
				}
				
				//lv3
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.MeleeWeaponV3) == true)
				{
					GameData.CupState[4] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.ArrowWeaponV3) == true)
				{
					GameData.CupState[4] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.BeastMasterWeaponV3) == true)
				{
					GameData.CupState[4] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.SpearWeaponV3) == true)
				{
					GameData.CupState[4] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.GaintWeaponV3) == true)
				{
					GameData.CupState[4] +=1;
				}
				
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.DragonWeaponV3) == true)
				{
					GameData.CupState[4] +=1;
				}
				
	
				//dark skill
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.DarkSkillWeaponV1) == true)
				{
					GameData.CupState[4] +=1;
				}
				if(GameData.IsPurchaseShopItem(GameData.ShopItemID.DarkSkillWeaponV2) == true)
				{
					GameData.CupState[4] +=1;
				}
	
				// Data is saved before achievements are reported, so the purchase and the gold
				// deduction are stored even if reporting does nothing.
				GameData.SaveGameData();
				
				int[] cState = new int[20];
				for(int i=0; i<20; i++)
				{
					// Progress is reported as a percentage capped at 100; for example, 4 owned out
					// of a maximum of 10 gives 40.
					cState[i] = (int)(100*((float)GameData.CupState[i]/(float)GameData.CupMaxCount[i]));
					
					if(cState[i] > 100)
					{
						cState[i] = 100;
					}
				}

				UnityIOSKit.ReportAchievement(IdentifierID.Weapon2, cState[3]);
				UnityIOSKit.ReportAchievement(IdentifierID.Weapon3, cState[4]);
				
			}
		}
		else if(actID == 4)
		{
			// Exit only switches state; ShopLoading performs the fade and the level load.
			m_state.SetState(ShopLoading.Inst);
		}
		
	}
	
	void OnGUI()
	{
		GUI.skin = m_Skin;
		
		if(m_ActivItemID >= 0)
		{
			// The selected item's description overrides any hint or thank-you message, so those
			// messages show only when nothing is selected.
			m_str = m_ItemDesp[m_ActivItemID];
		}
		
		GUI.color = new Color(1.0f, 1.0f, 1.0f);
		GUI.Label(new Rect(m_bakX+80*m_uiscale, m_bakY+478*m_uiscale, 650*m_uiscale, 400), m_str, "SimpleText");
		
		
		float width = m_InAppButtonStyle.normal.background.width;
		float height = m_InAppButtonStyle.normal.background.height;
		
		// The in-app button is greyed out while a purchase window is open or the scene is fading
		// out.
		if(m_PurchaseState > 0 || m_state.IsState(ShopLoading.Inst))
		{
			GUI.enabled = false;
		}
		
		if(GUI.Button(new Rect(Screen.width*0.8f, Screen.height*0.8f, width*m_uiscale, height*m_uiscale), string.Empty, m_InAppButtonStyle))
		{
			m_noCost=false;
			m_PurchaseState = 1;
			Instantiate(m_InAppWindowObj);

		}
		
		// GUI.enabled is reset so that later controls are not disabled.
		GUI.enabled = true;
		
		GUI.color = new Color(1.0f, 1.0f, 0.7f);
	    float goldytext=Screen.height*0.8f +  m_GoldTexture.height*m_uiscale*0.3f;
	    // On screens shorter than 384 pixels, the gold number's vertical offset drops from 0.3 to
	    // 0.01 of the scaled coin height.
	    if(Screen.height<384){goldytext=Screen.height*0.8f +  m_GoldTexture.height*m_uiscale*0.01f;
		                     }
		GUI.Label(new Rect(Screen.width*0.8f+m_GoldTexture.width*m_uiscale, goldytext , 200, 50), GameData.Gold.ToString(), "NumberText");
		GUI.color = new Color(1.0f, 1.0f, 1.0f);
	}
}
