/*
 * Runs the player side of a tower-defence level: the toolbar of item buttons, placing guards,
 * animals and attack items on the tile map, selecting a guard to sell or upgrade it, the meat,
 * score and life counters, and an item-library editor. In Battle state, Update calls UpdateControl
 * every frame. UpdateControl reads the first touch, hands it to the system, toolbar and flash
 * buttons in turn, and otherwise raycasts into the scene to preview or carry out the chosen
 * action. In Edit state, Update calls UpdateEdit instead, which moves buttons between the library
 * grid and the toolbar slots. Awake builds the GUI objects in a fixed order. The Inst singleton
 * and the static GameData fields are shared with the rest of the game, and ISCONTINUE restores a
 * saved battle.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Awake sets the static Inst to this component, so one instance per scene is expected; a later
/// instance replaces the earlier one as Inst.
/// </summary>
[AddComponentMenu("Game/Singleton/PlayerController")]
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Placement mode taken from the active button's m_Creationtype in SetOnActiv. It picks the
	/// raycast layer and the placement checks in UpdateControl; NULL means nothing is being placed,
	/// and then touches pan the camera or select guards.
	/// </summary>
	public enum CreationTYPEID
	{
		NULL = 0,
		Guard = 1,
		Ride = 2,
		Attack = 3,
		Animal = 4,
		USEUP = 5
	}
	/// <summary>
	/// Battle routes Update to UpdateControl and draws the HUD; Edit routes it to UpdateEdit and
	/// draws library tooltips in OnGUI.
	/// </summary>
	public enum StateID
	{
		Battle = 0,
		Edit = 1	
	}
	/// <summary>
	/// Values are indexes into m_FlashButtons, which holds the buttons in the same order as
	/// m_FlashButtonObjs, so that prefab array must list the sale button first and the upgrade
	/// button second.
	/// </summary>
	public enum FlashButtonID
	{
		SALE = 0,
		UPGRADE = 1
	}
	
	public GUISkin m_skin;
	public Texture m_ItemLibImage;
	public Texture[] m_Icons;
	public Texture[] m_CharacterInfo;
	protected GUITexture[] m_GameIcons = new GUITexture[4];
	protected GUITexture m_X2;
	protected GUITexture m_ItemLibBackground;

	public GameObject[] m_ButtonPrefabs;
	/// <summary>
	/// Toolbar item buttons in slot order; RemoveItemFromSlot treats a button's list index as its
	/// slot index when it closes the gap.
	/// </summary>
	internal System.Collections.ArrayList m_Buttons = new System.Collections.ArrayList();
	/// <summary>
	/// Library buttons shown in Edit mode, one per owned item, laid out on m_ItemLibSlots by item
	/// id.
	/// </summary>
	protected System.Collections.ArrayList m_GuadItemButtonList = new System.Collections.ArrayList();
	public GameObject[] m_FlashButtonObjs; 
	/// <summary>
	/// Sale and upgrade buttons shown above a selected guard; their scale grows from
	/// m_currentflashScale up to m_flashButtonScale so they pop in.
	/// </summary>
	protected System.Collections.ArrayList m_FlashButtons = new System.Collections.ArrayList();
	private float m_flashButtonScale = 1.0f;
	private float m_currentflashScale = 0.0f;
	public GameObject[] m_ScreenButtonObjs;
	/// <summary>
	/// Pause, speed, camera and resume buttons in m_ScreenButtonObjs order; code reaches index 1 to
	/// mark the speed toggle and index 3 to resume.
	/// </summary>
	protected System.Collections.ArrayList m_ScreenButtonList = new System.Collections.ArrayList();
	public Texture[] m_LifeBarTexture;
	protected GUITexture[] m_LifeBar;
	
	//tool bar
	public Texture m_ToolbarImageObj;
	protected GUITexture m_ToolbarImage;
	public Texture m_ItemBoxEmptyPrefab;
	public Texture m_ItemLibBackgroundLock;
	protected GUITexture[] m_ItemBoxEmpties;
	public GameObject[] m_SmallGameButtonPrefabs;
	protected GUIButton[] m_SmallGameButtons;
	public Texture m_SmallGameTexturePrefab;
	/// <summary>
	/// Small-game markers that slide up and down beside the toolbar in force-play mode; only index
	/// 0 is built and checked.
	/// </summary>
	protected SmallGamePlayer[] m_SmallPlayers;
	protected int m_SmallGamePillars = 1;
	/// <summary>
	/// State of one sliding marker: m_PlayerDir 0 moves up and 1 moves down, and m_Bottom is the
	/// lowest viewport y it may reach.
	/// </summary>
	public class SmallGamePlayer
	{
		public Transform m_My;
		public int m_PlayerDir = 0;
		public int m_PlayerState = 0; //0 = idle, 1 = target, 2 = select
		public float m_Bottom = 0;
		public float m_movSpeed = 0.3f;
		/// <summary>
		/// Base speed; m_movSpeed is the current speed, which ResetSpeed re-randomises and
		/// UpdateSmallGame slows to zero.
		/// </summary>
		public float m_costSpeed = 0.3f;
		
		public SmallGamePlayer()
		{}
		
		public void ResetSpeed()
		{
			// Picks a speed in the range costSpeed to twice costSpeed; with costSpeed 0.3 the
			// result lies between 0.3 and 0.6 viewport units per second.
			m_movSpeed = m_costSpeed + m_costSpeed * UnityEngine.Random.value;
		}
	}
	
	public Transform m_ShowLightPrefab;
	protected Transform m_ShowLight;
	protected Renderer[] m_ShowLightRenders;
	public Transform m_ShowAreaPrefab;
	protected Transform m_ShowArea;
	/// <summary>
	/// Current width of the attack-range disc; UpdateSelect grows it toward twice the prefab's
	/// m_AttackDist while m_IsShowAttackArea is set.
	/// </summary>
	protected float m_AttackAreaScale;
	protected bool m_IsShowAttackArea;

	public GameObject m_PlayerArrowObj;
	/// <summary>
	/// One arrow per placeable tile, created in Start and filtered by ShowPlayerArrows for the item
	/// being placed.
	/// </summary>
	public ArrayList m_PlayerArrows = new ArrayList();
	public GameObject m_AttackArrowObj;
	
	public GameObject m_NumberObject;
	protected GNumber m_GMeat;
	protected GNumber m_GScore;
	protected GNumber m_LifeNumber;
	protected GNumber m_WaveNumber;
	protected GNumber m_GGold;
	/// <summary>
	/// Number that floats under the upgrade button and shows the selected guard's next upgrade
	/// price.
	/// </summary>
	protected GNumber m_UpgradeCost;
	public GameObject m_AddMeatObj;

	
	/// <summary>
	/// Currency spent to place items; Awake overwrites it from GameData when a battle is continued.
	/// </summary>
	public int m_Meat = 200;
	internal int m_Score = 0;
	internal int m_SubPoint = 0;
	public float m_Life = 20;
	public float m_LifeMax = 20;
	public int m_Gold = 0;
	/// <summary>
	/// No code here reads this field; a selected guard's sale price comes from GetSale scaled by
	/// the waves left, as shown in OnGUI.
	/// </summary>
	public float m_SaleDiscount = 0.5f;
	protected float m_LifeBarLength;
	public LayerMask m_RayLayer_Ground;
	public LayerMask m_RayLayer_Character;
	public LayerMask m_RayLayer_Enemy;
	/// <summary>
	/// Layer mask for the current frame's raycast, chosen from m_CreationType in UpdateControl.
	/// </summary>
	protected LayerMask m_RayLayer;

	public ActionBase.PlayerGroupID m_MyGroupID = ActionBase.PlayerGroupID.Green;
	
	protected PlayerController.CreationTYPEID m_CreationType = CreationTYPEID.NULL;
	public PlayerController.StateID m_State = StateID.Battle;

	/// <summary>
	/// Guard whose sale and upgrade buttons are open; it is cleared whenever a release lands on
	/// anything other than a guard.
	/// </summary>
	internal ActionBase m_SelectedGuard = null;
	protected Vector3 m_currentPos = new Vector3();
	private float m_uiScale = 1.0f;
	
	/// <summary>
	/// Toolbar button found by m_activIndex in SetOnActiv; its cost, prefab, item id and freeze
	/// flags drive the placement.
	/// </summary>
	internal GUIButtonItem m_ActivButton = null;
	internal GameObject m_ActivGuardPrefab = null;
	internal ActionBase m_Guard = null;
	/// <summary>
	/// Item id of the pressed toolbar button, or -1 when none; ResetGUIButtonItems returns it to
	/// -1.
	/// </summary>
	internal int m_ActivGuardID = -1;
	private int m_ActivFocusID = -1;
	public bool m_FreeCreate = false;
	/// <summary>
	/// Fixed toolbar contents used instead of the saved GameData list in force-play or arcade mode,
	/// or before GameData is initialised.
	/// </summary>
	public GameData.ItemMapID[] m_ActivGuardItem;
	internal int m_ItemCount = 0;
	/// <summary>
	/// Screen positions of toolbar slots, from the top slot downward, filled by CreateToolBar.
	/// </summary>
	internal Vector3[] m_Slot;
	internal float m_slotHeight = 60.0f;
	internal Vector3[] m_ItemLibSlots;
	protected System.Collections.ArrayList m_TravelButtonList = new System.Collections.ArrayList();

	public GameData.KeyID[] m_Bonus;
	
	protected GameCamera m_Camera = null;
	
	/// <summary>
	/// Set by SetTimeStop; Update counts m_TimeStopTimer down only while the game is in the MAIN
	/// state and then clears the flag.
	/// </summary>
	internal bool m_IsTimeStop = false;
	protected float m_TimeStopTimer = 5;

	public bool m_ForcePlayMode = false;
	public bool m_NightPlayMode = false;
	public bool m_SnowPlayMode = false;
	public bool m_ArcadePlayMode = false;
	public bool DEBUG = false;
	public bool DEBUG_LV2 = false;
	public bool DEBUG_LV3 = false;
	public float m_NightPlayMeatChange = 0.5f;

	public float m_SmallGameTime = 0.3f;
	public float m_SmallGamePieriodTime = 3;
	/// <summary>
	/// Countdown until the small-game marker next starts moving; it is re-rolled to between one and
	/// two times m_SmallGamePieriodTime.
	/// </summary>
	protected float m_SmallGamePTimer = 3;
	protected int m_Hiscore;

	/// <summary>
	/// Counter fields grouped in one object, held by m_AData.
	/// </summary>
	public class AchievementTempData
	{
		public int MeleeKill;
		
		public int ArrowKill;
		
		public int BeastKill;
		
		public int WaterKill;
		
		public int GaintKill;
		
		public int TotalKilled;
		
		public int Fly3Killed;
		
		public int Boss1Killed;
		
		public int Boss2Killed;
		
		public int Boss3Killed;
		
		public int DragonWarriorKill;
		
		public int Boss4Killed;
		
		public int DragonKilled;
		
		public int SparkUsed;
		
		public int DarkKill;
		
	}
	internal AchievementTempData m_AData = new AchievementTempData();
	/// <summary>
	/// Static, so it outlives scene loads: when it is true, Awake, Start and CreateToolBar restore
	/// meat, score, life, units and toolbar buttons from GameData. OnDisable clears it.
	/// </summary>
	internal static bool ISCONTINUE = false;
	
	/// <summary>
	/// Time scale saved when the pause button stops time, put back when the resume button is
	/// pressed.
	/// </summary>
	private float m_LastTimeSpeed = 1.0f;
	private string[] m_ItemTooltips;
	private Vector3 m_TooltipsPos = new Vector3();
	private int m_TooltipID = -1;
	/// <summary>
	/// Last visibility passed to BattleModeShow, which does nothing when asked for the same value
	/// again.
	/// </summary>
	private bool m_battleshow = true;
	/// <summary>
	/// Set on touch-down and cleared when the finger drags, so that a drag ending on a guard does
	/// not open its flash buttons.
	/// </summary>
	private bool m_CanShowFlashMenu = true;
	/// <summary>
	/// Cleared when a flash button consumes a touch, so the matching release is swallowed instead
	/// of raycasting through the button.
	/// </summary>
	private bool m_CanRay = true;
	/// <summary>
	/// List position of the toolbar button pressed this frame, written by UpdateButtons and read by
	/// SetOnActiv.
	/// </summary>
	private int m_activIndex = -1;
	
	public static PlayerController Inst = null;
	
	/// <summary>
	/// Runs before Start. It loads the tooltips and the saved data, then builds every GUI object,
	/// so later code may assume the toolbar, numbers and buttons exist.
	/// </summary>
	private void Awake()
	{
		Inst = this;
		
		// Tooltip text is indexed by item id; ids with no line stay null, and languages other than
		// 0 and 1 leave the array null.
		if(GameData.Language == 0)
		{
			m_ItemTooltips = new string[GameData.MAX_ITEMS];
			m_ItemTooltips[0] = "战士\n近战高手,战斗力高!";
			m_ItemTooltips[1] = "弓箭手\n擅长远程攻击,空军的克星!";
			m_ItemTooltips[2] = "训兽师\n可以虚弱敌人,并能带宠物作战!";
			m_ItemTooltips[3] = "渔夫\n投掷长矛作战,对水中敌人有特效!";
			m_ItemTooltips[4] = "舞娘\n激励周围伙伴提高攻击力和速度,在夜晚能防止伙伴们进入睡眠状态!";
			m_ItemTooltips[5] = "大力士\n拥有最强的攻击力和最慢的攻击速度!";
			m_ItemTooltips[9] = "落石\n原始的大石头,被砸到很危险!";
			m_ItemTooltips[10] = "图腾炸弹\n要隔几秒才爆炸,威力巨大,但不能对空!";
			m_ItemTooltips[11] = "箱子\n堵住水路,将水中的敌人赶出来!";
			m_ItemTooltips[13] = "毒药\n中毒者不停的减少体力,对付强大的敌人有特效!";
			m_ItemTooltips[12] = "笼子\n使它用捕杀怪物,可以获取更多的肉!";
			m_ItemTooltips[14] = "冰冻\n可以产生巨大的能量,将时间凝固!";			
			m_ItemTooltips[6] = "宠物狼\n使用锋利的爪子进行攻击,只能建造在训兽师周围!";
			m_ItemTooltips[7] = "宠物蛙\n用唾液进行远距离攻击,对水作战有优势.只能建造在驯兽师周围!";
			m_ItemTooltips[8] = "宠物蝙蝠\n可远程攻击,对天空单位有特效！只能建造在驯兽师周围!";
			m_ItemTooltips[17] = "神龙大侠\n同时攻击多个目标,对付密集出现的敌人有特效!";
			m_ItemTooltips[18] = "鞭炮\n释放出美丽的烟花,会对所有敌人造成伤害!";
			m_ItemTooltips[19] = "黑暗龙虾\n通过攻击吸取能量,最高升至10级!";
		}
		else if(GameData.Language == 1)
		{
			m_ItemTooltips = new string[GameData.MAX_ITEMS];
			m_ItemTooltips[0] = "Swordsman\nMost effective for close combat.";
			m_ItemTooltips[1] = "Archer\nDeadly against flying enemy.";
			m_ItemTooltips[2] = "Tamer\nCan tame animals and weaken the enemy's strength.";
			m_ItemTooltips[3] = "Fisherman\nSpear is his weapon of choice. Most effective against enemy in water.";
			m_ItemTooltips[4] = "Dancer\nKeeps soldiers awake at night and increase their speed and power.";
			m_ItemTooltips[5] = "Giant\nHas the most powerful attack but is the slowest.";
			m_ItemTooltips[9] = "Giant stone\nCan be deadly when hit.";
			m_ItemTooltips[10] = "The Red Bomb\nIt is a time bomb - that will explode in a few seconds.";
			m_ItemTooltips[11] = "Wooden Crate\nIt can block waterway and forces enemy to come out of the water.";
			m_ItemTooltips[13] = "Mysterious Poison\nIt can poison the strongest animals and can reduce their strength.";
			m_ItemTooltips[12] = "Cage\nIt is used to capture animals, you can collect more meat from it.";
			m_ItemTooltips[14] = "Freezing Ice\nCan release enormous energy to freeze time.";			
			m_ItemTooltips[6] = "Wolfdog\nIt attacks with its sharp claw. Can only be placed around Tamer.";
			m_ItemTooltips[7] = "Pet Frog\nMost effective against enemy in water. Have to be around Tamer.";
			m_ItemTooltips[8] = "Pet Bat\nHe is Tamer's pet and is the most effective against aerial attack.";
			m_ItemTooltips[17] = "Dragon Warrior\nSimultaneous attack of multiple targets.";
			m_ItemTooltips[18] = "Firework\nCan light up the evening sky and damage all the enemies on screen.";
			m_ItemTooltips[19] = "Dark Lobster\nCan gain EXP by attacking enemy and upgrade itself to level 10!";
		}
		
		//load hi-score
		if(GameData.IsInitialized == false)
		{
			// GameData must be loaded before the high score, gold and saved toolbar are read
			// below.
			GameData.IniAllData();
		}
		
		if(m_State == StateID.Battle)
		{
			// High scores are stored zero-based, so GameManager.LevelNum must be at least 1 in
			// Battle state.
			m_Hiscore = GameData.HiScores[GameManager.LevelNum-1];
		}
		
		if(ISCONTINUE == true)
		{
			m_Meat = GameData.Meat;
			m_Score = GameData.Score;
			m_Life = GameData.LevelLife;
		}
		
		m_Gold = GameData.Gold;

		Time.timeScale = 1.0f;
		// The first small-game round waits between one and two periods; with a period of 3 that is
		// 3 to 6 seconds.
		m_SmallGamePTimer = m_SmallGamePieriodTime + m_SmallGamePieriodTime * UnityEngine.Random.value;
		
		//init actormgr
		ActorManager actormgr = new ActorManager();
		actormgr.Initialize(m_MyGroupID);
		
		// Screens taller than 768 pixels use scale 1; a 384-pixel-high screen gives 0.5, and the
		// GUI is sized from this value.
		m_uiScale = Screen.height / 768.0f;
		if(m_uiScale > 1.0f) m_uiScale = 1.0f;
		
		// create tool bar
		CreateToolBar();
		CreateItemLib();
		//flash button
		CreateFlashButtons();
		CreateScreenButtons();
	}
	
	// Use this for initialization
	private void Start()
	{
		// Runs after every Awake, so Camera.main and GWUtility's map are ready here.
		m_Camera = Camera.main.GetComponent<GameCamera>();
		if(m_State == StateID.Battle)
		{
			//ALLOW PLAYER TO PUT GUARD ON THE 3 ARROW ROWS
			for(int i=0; i < GWUtility.Instance.MapSizeX; ++i)
			{
				// Scans every map tile: guard tiles get a player arrow, and the two blocked tile
				// types get an attack arrow. All start hidden until a placement mode shows them.
				for(int j=0; j < GWUtility.Instance.MapSizeZ; ++j)
				{
					GWUtility.MapData map = GWUtility.Instance.GetData(i,j);
					if(map.fieldtype == GWUtility.MapData.FieldTypeID.GuardPosition
						|| map.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStand
						|| map.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStandWater)
					{
						// Arrows sit at the tile centre, just above the ground plane.
						Vector3 arrowPos = new Vector3(i+0.5f, 0.02f, j+0.5f);
						GameObject obj = null;
						if(map.fieldtype == GWUtility.MapData.FieldTypeID.GuardPosition)
						{
							obj = (GameObject)Instantiate(m_PlayerArrowObj, arrowPos, Quaternion.identity);
						}
						else if(map.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStand
							|| map.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStandWater)
						{
							obj = (GameObject)Instantiate(m_AttackArrowObj, arrowPos, Quaternion.identity);
						}
						PlayerArrow arrow = obj.GetComponent<PlayerArrow>();
						arrow.Ini();
						arrow.Show(false);
						m_PlayerArrows.Add(arrow);
					}
				}
			}
		}

		//for show where the mouse is pointing
		m_ShowLight = (Transform)Instantiate(m_ShowLightPrefab);
		// The hover marker stays hidden by disabling its renderers; UpdateControl re-enables them
		// over a valid tile.
		m_ShowLightRenders = m_ShowLight.GetComponentsInChildren<Renderer>();
		
		for(int i=0; i < m_ShowLightRenders.Length; i++)
		{
			m_ShowLightRenders[i].enabled = false;
		}
		
		//for showing attack area
		m_ShowArea = (Transform)Instantiate(m_ShowAreaPrefab);
		m_ShowArea.renderer.enabled = false;
		m_IsShowAttackArea = false;
		
		if(ISCONTINUE == true)
		{
			// Rebuilds each saved guard from its button prefab's m_GuardPrefab, so m_ButtonPrefabs
			// must be indexed by item id.
			for(int i=0; i < GameData.ActivBattleGuardCount; i++)
			{
				int itemid = (int)(GameData.ActivBattleGuards[i].itemid);
				float x, y, z;
				x = GameData.ActivBattleGuards[i].tx;
				y = GameData.ActivBattleGuards[i].ty;
				z = GameData.ActivBattleGuards[i].tz;
				
				GameObject obj = (GameObject)Instantiate(m_ButtonPrefabs[itemid].GetComponent<GUIButtonItem>().m_GuardPrefab,
				                                         new Vector3(x, y, z),
				                                         Quaternion.Euler(0, GameData.ActivBattleGuards[i].roty, 0));
				ActionBase action = obj.GetComponent<ActionBase>();
				action.m_Transform = action.transform;
				action.SetGroup(m_MyGroupID);
				action.m_weakCounter = GameData.ActivBattleGuards[i].weakcounter;
				action.m_sleepEffects.m_IsSleep = GameData.ActivBattleGuards[i].isSleep;
				action.m_sleepEffects.m_sleepTimer = GameData.ActivBattleGuards[i].sleepTimer;
				// Units spawn at level 1, so a saved level of 3 applies two upgrades.
				if(GameData.ActivBattleGuards[i].level > 1)
				{
					action.UpgradLevel(GameData.ActivBattleGuards[i].level -1);
				}
				
			}
			
			// Rebuilds pending attack items with the time they had left, written back into
			// m_LifeTime.
			for(int i=0; i < GameData.ActivBattleAttackCount; i++)
			{
				int itemid = (int)(GameData.ActivBattleAttacks[i].itemid);
				float x, y, z;
				x = GameData.ActivBattleAttacks[i].tx;
				y = GameData.ActivBattleAttacks[i].ty;
				z = GameData.ActivBattleAttacks[i].tz;
				
				GameObject obj = (GameObject)Instantiate(m_ButtonPrefabs[itemid].GetComponent<GUIButtonItem>().m_GuardPrefab,
				                                         new Vector3(x, y, z),
				                                         Quaternion.identity);
				AttackObject attack = obj.GetComponent<AttackObject>();
				attack.m_Transform = attack.transform;
				attack.Initialize(new Vector3(x, y, z), null, m_MyGroupID);
				attack.m_LifeTime = GameData.ActivBattleAttacks[i].m_timer;
				
			}
		}
	}

	/// <summary>
	/// Hides every arrow when isshow is false; otherwise it shows only arrows of the given type
	/// whose tile still fits. Type 0 is requested for guards and animals, type 1 for attack items.
	/// </summary>
	protected void ShowPlayerArrows(bool isshow, int typeid)
	{
		foreach(PlayerArrow arrow in m_PlayerArrows)
		{
			if(isshow == false)
			{
				arrow.Show(isshow);
				continue;
			}
			GWUtility.MapData map = GWUtility.Instance.GetData(arrow.X,arrow.Z);
			
			if(map != null)
			{
				if(arrow.TYPEID == typeid)
				{
					if(typeid == 0 && map.actor == null)
					{
						if(m_CreationType == CreationTYPEID.Animal)
						{
							// An animal tile qualifies only if one of the 3x3 tiles around it,
							// itself included, holds a BeastMaster; tiles off the map return null
							// and are skipped.
							int onMapX = arrow.X;
							int onMapZ = arrow.Z;
							bool canshow = false;
							for(int i = onMapX-1; i < onMapX+2; ++i)
							{
								for(int j = onMapZ-1; j < onMapZ+2; ++j)
								{
									GWUtility.MapData onData = GWUtility.Instance.GetData(i, j);
									if(onData == null) continue;
									if(onData.actor == null) continue;
									if(((ActionBase)onData.actor).m_SoldierType != GameData.ItemMapID.BeastMaster) continue;
									canshow = true;
									break;
								}
								if(canshow == true) break;
							}
							if(canshow == true)
							{
								arrow.Show(isshow);
							}
						}
						else
						{
							arrow.Show(isshow);
						}
					}
					else if(typeid == 1 && map.m_hasItem == false)
					{
						// A box may go only on water tiles; any other attack item may go on either
						// blocked tile type but not on water when it is a box.
						if(map.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStandWater
						   && m_ActivGuardID == (int)GameData.ItemMapID.Box)
						   {
						   	arrow.Show(isshow);
						   }
						else if(map.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStand
						   || map.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStandWater)
						{
							if(m_ActivGuardID != (int)GameData.ItemMapID.Box)
							{
								arrow.Show(isshow);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Leaves time running at normal speed for the next scene and ends continue mode.
	/// </summary>
	private void OnDisable()
	{
		Time.timeScale = 1;
		ISCONTINUE = false;
	}
	
	
	// Update is called once per frame
	private void Update()
	{
		if(m_State == StateID.Battle)
		{
			if(GameManager.Inst.m_State.IsState(GameManager.FINISH.Instance))
			{
				// After the level finishes, meat is drained a little each frame and paid out as
				// three times its amount in score. At meat 120, 10 is taken and 30 points are
				// added; at meat 3 the drain stops at 0, so 3 is taken and 9 points are added.
				if(m_Meat > 0)
				{
					int change = 2;
					if(change < 2)
					{
						change = 1;
					}
					else if(m_Meat < 50)
					{
						change = 5;
					}
					else if(m_Meat < 200)
					{
						change = 10;
					}
					else
					{
						change = 30;
					}
					
					int rmVal = m_Meat - change;
					if(rmVal < 0) rmVal = 0;
					change = m_Meat - rmVal;
					SetMeat(rmVal);
					if(m_Meat >= 0)
					{
						UpdateScore(change*3);
					}
				}
			}
			// UpdateControl may start the attack-range preview; UpdateSelect then grows it in the
			// same frame.
			UpdateControl();
			{
				UpdateSelect();
			}

			// The time-stop countdown pauses while the game is outside the MAIN state.
			if(m_IsTimeStop  && GameManager.Inst.m_State.IsState(GameManager.MAIN.Instance))
			{
				if(m_TimeStopTimer > 0)
				{
					m_TimeStopTimer -= Time.deltaTime;
				}
				if(m_TimeStopTimer <= 0)
				{
					m_IsTimeStop = false;
				}
			}
		}
		else if(m_State == StateID.Edit)
		{
			UpdateEdit();
		}
	}
	
	/// <summary>
	/// Draws the immediate-mode HUD on top of the GUITexture objects: labels for the counters, the
	/// stage number and the selected guard's stats.
	/// </summary>
	private void OnGUI()
	{
		GUI.skin = m_skin;
		if(GameManager.Inst != null)
		{
			if(GameManager.Inst.m_State.IsState(GameManager.PAUSE.Instance) && GameManager.Inst.m_DoNotShowWnd == true)
			{
				GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "PAUSE", "TitleText");
			}
		}
				
		if(m_State == StateID.Battle)
		{
			int curWAVE = BattleManager.Inst.m_CurrentWave;
			int totalWAVE = BattleManager.Inst.m_TotalWaveCout;
			// Before the first wave, wave 1 is shown rather than 0.
			if(curWAVE == 0) curWAVE = 1;
			
			float scale = m_uiScale;
			if(scale < 0.5f)
			{
				scale = 0.5f;
			}
			
			// Outside MAIN and PAUSE, the HUD is drawn only when GameManager asks for it.
			if(	GameManager.Inst.m_State.IsState(GameManager.MAIN.Instance) == false &&
				GameManager.Inst.m_State.IsState(GameManager.PAUSE.Instance) == false &&
				GameManager.Inst.m_ShowUI == false)
			{
				return;
			}
			
			//HI-SCORE
			GUI.DrawTexture(new Rect(5, 1, m_Icons[1].width*scale, m_Icons[1].height*scale), m_Icons[1], ScaleMode.ScaleToFit, true);
			// The displayed high score follows the current score as soon as it is passed.
			if(m_Hiscore < m_Score) m_Hiscore = m_Score;
			GUI.Label(new Rect(5+m_Icons[1].width*scale, -1, 200, 50), "HISCORE " + m_Hiscore.ToString(),"SmallText");
			
			//WAVE
			GUI.DrawTexture(new Rect(Screen.width*0.25f, 1, m_Icons[0].width*scale, m_Icons[0].height*scale), m_Icons[0], ScaleMode.ScaleToFit, true);
			GUI.Label(new Rect(Screen.width*0.25f+m_Icons[0].width*scale, -1, 200, 50), "WAVE","SmallText");

			//LIFE
			GUI.DrawTexture(new Rect(Screen.width*0.5f, 1, m_Icons[2].width*scale, m_Icons[2].height*scale), m_Icons[2], ScaleMode.ScaleToFit, true);
			GUI.Label(new Rect(Screen.width*0.5f+m_Icons[2].width*scale, -1, 200, 50), "LIFE","SmallText");
			
			//MEAT
			GUI.DrawTexture(new Rect(Screen.width*0.7f, 1, m_Icons[3].width*scale, m_Icons[3].height*scale), m_Icons[3], ScaleMode.ScaleToFit, true);
			GUI.Label(new Rect(Screen.width*0.7f+m_Icons[3].width*scale, -1, 200, 50), "MEAT","SmallText");
			
			int nowArea = GameManager.LevelNum / 9 + 1;
			int nowLevel = (GameManager.LevelNum - 8*(nowArea-1)) % 9;
			GUI.color = new Color(1.0f, 1.0f, 0.8f);
			// Stage numbers restart in later level ranges: level 35 shows 2, level 43 shows 1, and
			// levels up to 32 show as they are.
			int stageNum = GameManager.LevelNum;
			if(stageNum > 32 && stageNum < 43)
			{
				stageNum -= 33;
			}
			else if(stageNum >= 43)
			{
				stageNum -= 42;
			}
			GUI.Label(new Rect(Screen.width*0.475f, Screen.height-25, 200, 50), stageNum.ToString(),"NumberText");
			GUI.color = new Color(1.0f, 1.0f, 1.0f);
			
			string LifeInfo = string.Empty;
			
			if(m_SelectedGuard != null)
			{
				int info = -1;
				float itemw = m_CharacterInfo[0].width;
				float itemh = m_CharacterInfo[0].height;
				
				string lv = m_SelectedGuard.m_Lv.ToString();
				int sale = m_SelectedGuard.GetSale();
				// Sale value shrinks as waves pass; at wave 3 of 10 the ratio is 0.7, so a base
				// sale of 100 shows as 70. Under 1% it becomes 0.
				float ratio = 1.0f - (float)BattleManager.Inst.m_CurrentWave / (float)BattleManager.Inst.m_TotalWaveCout;
				if(ratio < 0.01) ratio = 0;
				sale = (int)(sale * ratio);
				
				// Attack shown is base power plus weapon power plus the percentage bonus from
				// effects, rounded to one decimal.
				float pow = m_SelectedGuard.m_Power + m_SelectedGuard.m_WPower + m_SelectedGuard.m_Power * m_SelectedGuard.m_Affects.m_power;
				pow = (float)System.Math.Round(pow,1);
				float asp = m_SelectedGuard.m_AttackSpeed + m_SelectedGuard.m_Affects.m_attackSpeed;
				asp = (float)System.Math.Round(asp,1);
				
				// info indexes m_CharacterInfo, whose textures must follow these numbers; wolf and
				// frog pick a second texture once their shop skill is bought.
				if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.Melee)
				{
					info = 0;
				}
				else if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.LongRange)
				{
					info = 1;
				}
				else if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.BeastMaster)
				{
					info = 2;
					string bonus = string.Empty;
					// The BeastMaster's third line shows a bonus by level; levels outside 1 to 3
					// show an empty line.
					if(m_SelectedGuard.m_Lv == 1)
					{
						bonus = "30%";
					}
					else if(m_SelectedGuard.m_Lv == 2)
					{
						bonus = "50%";
					}
					else if(m_SelectedGuard.m_Lv == 3)
					{
						bonus = "100%";
					}
					
					LifeInfo = bonus;
				}
				else if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.Spear)
				{
					info = 3;
				}
				else if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.Wizard)
				{	
					info = 4;
					pow = 0;
					asp = 0;
				}
				else if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.Giant)
				{
					info = 5;
				}
				else if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.Wolf)
				{
					if(GameData.IsPurchaseShopItem(GameData.ShopItemID.WolfSkill))
					{
						info = 7;
					}
					else
					{
						info = 6;
					}
				}
				else if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.Frog)
				{
					if(GameData.IsPurchaseShopItem(GameData.ShopItemID.WaterSkill))
					{
						info = 9;
					}
					else
					{
						info = 8;
					}
				}
				else if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.Fly)
				{
					info = 10;
				}
				else if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.DragonWarrior)
				{
					info = 11;
				}
				else if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.Dark)
				{
					info = 24;
					
					// The Dark unit shows its experience as m_weakCounter over ten times its
					// level, so at level 3 the line reads "count/30".
					int needEXP = m_SelectedGuard.m_Lv*10;
					
					LifeInfo = m_SelectedGuard.m_weakCounter.ToString() + "/" + needEXP.ToString();
					if(m_SelectedGuard.m_Lv >= 10)
					{	
						lv += "()";
					}
				}
				
				if(info >= 0)
				{
					// Narrow screens use a second set of info textures: 12 places on for most
					// units, and index 25 for the Dark unit.
					if(Screen.width < 512)
					{
						if(m_SelectedGuard.m_SoldierType == GameData.ItemMapID.Dark)
						{
							info+=1;
						}
						else
						{
							info+=12;
						}
						itemw = m_CharacterInfo[info].width;
						itemh = m_CharacterInfo[info].height;
					}
					GUI.DrawTexture(new Rect(Screen.width*0.42f, Screen.height-itemh, itemw, itemh), m_CharacterInfo[info], ScaleMode.ScaleToFit, true);
					
					// Text columns are placed as fractions of the texture size so they line up
					// with its printed labels; each language's texture has its own offsets.
					float oftx1 = Screen.width*0.41f + itemw*0.4f;
					float oftx2 = Screen.width*0.41f + itemw*0.78f;	
					if(GameData.Language == 0)
					{
						oftx1 = Screen.width*0.42f + itemw*0.34f;
						oftx2 = Screen.width*0.42f + itemw*0.76f;
					}
					float ofty1 = Screen.height - itemh * 0.89f;
					float ofty2 = Screen.height - itemh * 0.62f;
					float ofty3 = Screen.height - itemh * 0.35f;
					
					if(Screen.height < 384.0f)
					{
						ofty1 = Screen.height - itemh * 0.91f;
						ofty2 = Screen.height - itemh * 0.66f;
						ofty3 = Screen.height - itemh * 0.42f;
					}
					
					if(GameData.Language == 1)
					{
						ofty1 = Screen.height - itemh * 0.85f;
						ofty2 = Screen.height - itemh * 0.6f;
						ofty3 = Screen.height - itemh * 0.35f;
						if(Screen.height < 384.0f)
						{
							ofty1 = Screen.height - itemh * 0.9f;
							ofty2 = Screen.height - itemh * 0.66f;
							ofty3 = Screen.height - itemh * 0.42f;
						}
					}
					
					GUI.color = new Color(0.7f, 0.7f, 0.8f);
					GUI.Label(new Rect(oftx1, ofty1, 100, 30), lv, "SmallNumber");
					GUI.Label(new Rect(oftx2, ofty1, 100, 30), sale.ToString(),"SmallNumber");
					GUI.Label(new Rect(oftx1, ofty2, 100, 30), pow.ToString(),"SmallNumber");
					GUI.Label(new Rect(oftx2, ofty2, 100, 30), asp.ToString(),"SmallNumber");
					GUI.Label(new Rect(oftx1, ofty3, 200, 30), LifeInfo,"SmallNumber");
					
					GUI.color = new Color(1.0f, 1.0f, 1.0f);
				}
			}
			
		}
		else
		{
			// Keeps the tooltip inside the screen, with a margin on the right scaled by the UI
			// scale.
			if(m_TooltipID >= 0)
			{
				float tooltipsWidth = 300.0f;
				float tooltipsHeight = 80.0f;
				if(m_TooltipsPos.x < 0) m_TooltipsPos.x = 0;
				else if(m_TooltipsPos.x + tooltipsWidth > Screen.width-100*m_uiScale) m_TooltipsPos.x = Screen.width - tooltipsWidth - 100*m_uiScale;
				if(m_TooltipsPos.y + tooltipsHeight > Screen.height) m_TooltipsPos.y = Screen.height - tooltipsHeight; 
				GUI.Label(new Rect(m_TooltipsPos.x, m_TooltipsPos.y, tooltipsWidth, tooltipsHeight), m_ItemTooltips[m_TooltipID], "tooltip");
			}
		}
	}
	
	/// <summary>
	/// Called when the freezing-ice item is placed, with that item's lifetime as the duration.
	/// </summary>
	public void SetTimeStop(bool isstop, float stoptime)	
	{
		m_IsTimeStop = isstop;
		m_TimeStopTimer = stoptime;
	}
	
	/// <summary>
	/// The caller must update m_battleshow after calling, or the next call with the same value is
	/// not skipped. The x2 badge shows only while the time scale is 2.
	/// </summary>
	protected void BattleModeShow(bool isshow)
	{
		if(m_battleshow == isshow) return;
		m_ToolbarImage.enabled = isshow;
		m_X2.enabled = isshow;
		if(Time.timeScale < 1.9f) m_X2.enabled = false;
		
		m_GMeat.Show(isshow);
		m_LifeNumber.Show(isshow);
		m_GScore.Show(isshow);
		m_WaveNumber.Show(isshow);
		foreach(GUIButtonItem but in m_Buttons)
		{
			but.Show(isshow);
		}
		foreach(GUIButton item in m_ScreenButtonList)
		{
			item.Show(isshow);
		}
		
		for(int i=0; i < m_ItemBoxEmpties.Length; i++)
		{
			m_ItemBoxEmpties[i].enabled = isshow;
		}
	}
	
	/// <summary>
	/// Shows or hides the whole player GUI, library included; in Edit state the battle counters and
	/// screen buttons stay hidden afterwards.
	/// </summary>
	public void Show(bool isshow)
	{
		m_ToolbarImage.enabled = isshow;
		for(int i=0; i < m_ItemBoxEmpties.Length; i++)
		{
			m_ItemBoxEmpties[i].enabled = isshow;
		}
		m_X2.enabled = isshow;
		if(Time.timeScale < 1.5f) m_X2.enabled = false;
		
		m_GMeat.Show(isshow);
		m_LifeNumber.Show(isshow);
		m_GScore.Show(isshow);
		m_WaveNumber.Show(isshow);
		foreach(GUIButtonItem but in m_Buttons)
		{
			but.Show(isshow);
		}
		m_ItemLibBackground.enabled = isshow;
		ShowSmallGame(isshow);
		foreach(GUIButton but in m_GuadItemButtonList)
		{
			but.Show(isshow);
		}
		
		if(m_State == StateID.Edit)
		{
			m_LifeNumber.Show(false);
			m_GMeat.Show(false);
			m_GScore.Show(false);
			m_LifeNumber.Show(false);
			foreach(GUIButton item in m_ScreenButtonList)
			{
				item.Show(false);
			}
		}
	}
	
	public void ShowToolBar(bool isshow)
	{
		m_ToolbarImage.enabled = isshow;
		foreach(GUIButtonItem but in m_Buttons)
		{
			but.Show(isshow);
		}
		ShowSmallGame(isshow);
	}
	
	/// <summary>
	/// Grows the range disc by 60 units per second up to twice the guard's attack distance; with an
	/// attack distance of 3 it reaches 6 in 0.1 seconds and then stops changing.
	/// </summary>
	public void UpdateSelect()
	{
		if(m_IsShowAttackArea == false) return;
		if(m_ActivGuardPrefab == null) return;
		float attackAreaScaleMax = m_ActivGuardPrefab.GetComponent<ActionBase>().m_AttackDist*2.0f;
		if(m_AttackAreaScale < attackAreaScaleMax)
		{
			m_AttackAreaScale	+= 60 * Time.deltaTime;			
			if(m_AttackAreaScale >= attackAreaScaleMax)
			{
				m_AttackAreaScale = attackAreaScaleMax;
			}
		}
		else
		{
			return;
		}
		m_ShowArea.localScale = new Vector3(m_AttackAreaScale,1,m_AttackAreaScale);	
	}
	
	/// <summary>
	/// Handles one frame of battle input in a fixed order, each stage able to end the frame:
	/// tutorial, HUD visibility, pause panning, the system buttons, the small game, the toolbar,
	/// the flash buttons, then hover previews and finally the release action.
	/// </summary>
	public void UpdateControl()
	{
		if(Tutorial.Inst != null)
		{
			if(Tutorial.m_Showing == true) return;
		}	
		
		// On finish, game over or ready, the battle GUI is hidden only when GameManager is not
		// showing UI; any other state shows it again.
		if(GameManager.IsState(GameManager.FINISH.Instance) || GameManager.IsState(GameManager.GAMEOVER.Instance)
			|| GameManager.IsState(GameManager.READY.Instance))
		{
			if(GameManager.Inst.m_ShowUI == false)
			{
				BattleModeShow(false);
				ShowSmallGame(false);
				m_battleshow = false;
				HideAllFlashButtons();
			}
		}
		else
		{
			BattleModeShow(true);
			ShowSmallGame(true);
			m_battleshow = true;
		}
		
		// During a pause with no window shown, one-finger drags still pan the camera.
		if(GameManager.IsState(GameManager.PAUSE.Instance) && GameManager.Inst.m_DoNotShowWnd == true)
		{
			float px = 0, pz = 0;
			bool isMoved = false;
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					isMoved = true;
					px = Input.GetTouch(0).deltaPosition.x * 0.05f;
					pz = Input.GetTouch(0).deltaPosition.y * 0.05f;
				}
			}
			Debug.Log(px);
			m_Camera.Control(isMoved, px, pz);
		}
		
		// Outside MAIN only resume is checked: the pause button at index 3 reports 4, and pressing
		// it restores the saved time scale and returns to MAIN.
		if(GameManager.IsState(GameManager.MAIN.Instance) == false)
		{
			if(GameManager.IsState(GameManager.GAMEOVER.Instance) == false
				&& GameManager.IsState(GameManager.FINISH.Instance) == false)
			{
				if(((GUIButton)m_ScreenButtonList[3]).UpdateState() == 4)
				{
					Time.timeScale = m_LastTimeSpeed;
					GameManager.Inst.m_DoNotShowWnd = false;
					GameManager.Inst.m_State.SetState(GameManager.MAIN.Instance);
					((GUIButton)m_ScreenButtonList[3]).SetOnActiv(false);
				}
			}
			return;
		}
		// A press on any system button uses up the frame's touch.
		int buttonid = UpdateSystemButtons();
		if(buttonid >= 0)
		{
			return;
		}
		
		if(m_ForcePlayMode == true)
		{
			int ret = UpdateSmallGame();
			if(ret > 0)
			{
				return;
			}
		}
		
		Vector3 mousePos;
		mousePos = new Vector3();
		bool isPointerUp = false;
		bool isTouch = false;
		bool isDown = false;
		bool isMove = false;
		float x = 0, z = 0;
		// Only the first touch is read. With no touch, mousePos stays at the origin and no flags
		// are set.
		if(Input.touchCount > 0)
		{
			isTouch = true;
			mousePos.x = Input.GetTouch(0).position.x;
			mousePos.y = Input.GetTouch(0).position.y;

			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				isDown = true;
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				isPointerUp = true;
			}
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				isMove = true;
				x = Input.GetTouch(0).deltaPosition.x * 0.05f;
				z = Input.GetTouch(0).deltaPosition.y * 0.05f;
			}
		}
		
		if(isDown == true)
		{
			m_CanShowFlashMenu = true;
		}
		
		// Swallows the release that follows a flash-button press and clears the block for the next
		// touch.
		if(isPointerUp == true)
		{
			if(m_CanRay == false)
			{
				m_CanRay = true;
				return;
			}
		}
		
		int itembuttonid = UpdateGUIButtonItems();
		if(itembuttonid >= 0)
		{
			HideAllFlashButtons();
		}
		// The MEAT button is not placed on the map; it adds 20 meat at once and then releases the
		// button.
		if(itembuttonid == (int)GameData.ItemMapID.MEAT)
		{
			UpdateMeat(null, 20);
			
			if(m_ForcePlayMode == true)
			{
				m_ActivButton.SetOnActiv(false);
				m_ActivButton.SetActiv(false);
				ResetSmallGame();
				ShowSmallGame(true);
			}
			ResetGUIButtonItems();
		}
		
		// Touches over the toolbar never reach the map raycast.
		if(m_ToolbarImage.HitTest(mousePos)) return;
		
		// The flash buttons are checked only while nothing is being placed. A press (at least 0)
		// or -3 deselects the guard and blocks the release.
		if(m_CreationType == PlayerController.CreationTYPEID.NULL && m_SelectedGuard)
		{
			int ret = UpdateFlashButton();
			if(ret >= 0 || ret == -3)
			{
				m_CanRay = false;
				if(m_SelectedGuard != null)
				{
					m_SelectedGuard.SetSelect(false);
				}
				return;
			}
		}
		
		// With nothing to place, a drag moves the camera and closes any open flash menu, and the
		// raycast looks for characters to select.
		if(m_CreationType == PlayerController.CreationTYPEID.NULL)
		{
			//Control camera
			m_Camera.Control(isMove, x, z);
			if(isTouch == true)
			{
				if(x != 0 || z != 0)
				{
					HideAllFlashButtons();
					m_CanShowFlashMenu = false;
				}
			}
			
			m_RayLayer = m_RayLayer_Character;
		}
		else
		{
			HideAllFlashButtons();
			if(m_CreationType == PlayerController.CreationTYPEID.Guard || m_CreationType == PlayerController.CreationTYPEID.Animal)
			{
				m_RayLayer = m_RayLayer_Ground;
			}
			else if(m_CreationType == PlayerController.CreationTYPEID.Ride)
			{
				m_RayLayer = m_RayLayer_Character;
			}
			else if(m_CreationType == PlayerController.CreationTYPEID.Attack)
			{
				m_RayLayer = m_RayLayer_Ground;
				// A dropped stone may also target an enemy directly, so the enemy layer is added
				// to the ground.
				if(m_ActivButton.m_ItemID == GameData.ItemMapID.Stone)
				{
					m_RayLayer = m_RayLayer_Enemy | m_RayLayer_Ground;
				}
			}
		}
		
		// While the finger is down, the hit is only previewed; m_info keeps the last hit for the
		// release branch below.
		if(isPointerUp == false && isTouch == true)
		{
			Ray ray = Camera.main.ScreenPointToRay(mousePos);
			bool hasTarget = Physics.Raycast(ray, out m_info, 1000, (int)m_RayLayer);
			float tx = m_info.point.x;
			float tz = m_info.point.z;
			
			if(hasTarget == true)
			{
				if(m_CreationType == PlayerController.CreationTYPEID.Guard || m_CreationType == PlayerController.CreationTYPEID.Animal
					|| m_CreationType == PlayerController.CreationTYPEID.Attack)
				{
					GWUtility.MapData map = GWUtility.Instance.GetData(tx, tz);
					bool isBlocked = GWUtility.Instance.IsBlocked(tx, tz);
					// A guard previews only on an empty guard tile; the marker and range disc snap
					// to the tile centre.
					if(m_CreationType == PlayerController.CreationTYPEID.Guard
						&& map != null 
						&& map.actor == null
						&& map.fieldtype == GWUtility.MapData.FieldTypeID.GuardPosition)
					{
						for(int i=0; i < m_ShowLightRenders.Length; i++)
						{
							m_ShowLightRenders[i].enabled = true;
						}
						m_ShowLight.position = new Vector3((int)tx+0.5f, 0, (int)tz+0.5f);
						
						if(m_CreationType == PlayerController.CreationTYPEID.Guard || m_CreationType == PlayerController.CreationTYPEID.Animal)
						{
							m_ShowArea.renderer.enabled = true;
							if(m_IsShowAttackArea == false) m_AttackAreaScale = 0;
							m_IsShowAttackArea = true;
							m_ShowArea.position = new Vector3((int)tx+0.5f, 0.02f, (int)tz+0.5f);
						}
					}
					else
					{
						if(m_CreationType == PlayerController.CreationTYPEID.Attack
							&& map != null
							&& map.m_hasItem == false
							&& (map.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStand
							|| map.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStandWater))
						{
							// A box over a non-water blocked tile hides the marker so the player
							// sees it cannot go there.
							if(m_ActivGuardID == (int)GameData.ItemMapID.Box && map.fieldtype != GWUtility.MapData.FieldTypeID.CanNotStandWater)
							{
								for(int i=0; i < m_ShowLightRenders.Length; i++)
								{
									m_ShowLightRenders[i].enabled = false;
								}								
							}
							else
							{
								for(int i=0; i < m_ShowLightRenders.Length; i++)
								{
									m_ShowLightRenders[i].enabled = true;
								}
								
								// Over an enemy, the marker follows the enemy's position instead
								// of snapping to a tile.
								if(m_info.collider.tag.CompareTo("Enemy") == 0)
								{
									tx = m_info.collider.transform.position.x;
									tz = m_info.collider.transform.position.z;
									m_ShowLight.position = new Vector3(tx, 0, tz);
								}
								else
								{
									m_ShowLight.position = new Vector3((int)tx+0.5f, 0, (int)tz+0.5f);
								}
							}
						}
						else if(m_CreationType == PlayerController.CreationTYPEID.Animal
							&& map != null 
							&& map.actor == null
							&& map.fieldtype == GWUtility.MapData.FieldTypeID.GuardPosition)
						{
							// An animal previews only next to a BeastMaster, using the same 3x3
							// search as ShowPlayerArrows.
							bool canshow = false;
							for(int i = (int)tx-1; i < (int)tx+2; ++i)
							{
								for(int j = (int)tz-1; j < (int)tz+2; ++j)
								{
									GWUtility.MapData onData = GWUtility.Instance.GetData(i, j);
									if(onData == null) continue;
									if(onData.actor == null) continue;
									if(((ActionBase)onData.actor).m_SoldierType != GameData.ItemMapID.BeastMaster) continue;
									canshow = true;
									break;
								}
								if(canshow == true) break;
							}
							
							if(canshow == true)
							{
								for(int i=0; i < m_ShowLightRenders.Length; i++)
								{
									m_ShowLightRenders[i].enabled = true;
								}
								m_ShowLight.position = new Vector3((int)tx+0.5f, 0, (int)tz+0.5f);

								if(m_CreationType == PlayerController.CreationTYPEID.Guard || m_CreationType == PlayerController.CreationTYPEID.Animal)
								{
									m_ShowArea.renderer.enabled = true;
									if(m_IsShowAttackArea == false) m_AttackAreaScale = 0;
									m_IsShowAttackArea = true;
									m_ShowArea.position = new Vector3((int)tx+0.5f, 0.02f, (int)tz+0.5f);
								}
							}
						}
						else
						{
							// Any tile that fits no rule hides the marker and the range disc.
							for(int i=0; i < m_ShowLightRenders.Length; i++)
							{
								m_ShowLightRenders[i].enabled = false;
							}
							m_ShowArea.renderer.enabled = false;
							m_IsShowAttackArea = false;
						}
						
					}
				}
			}
		}
		else
		{
			for(int i=0; i < m_ShowLightRenders.Length; i++)
			{
				m_ShowLightRenders[i].enabled = false;
			}	
			m_ShowArea.renderer.enabled = false;
			m_IsShowAttackArea = false;
		}
		
		// Everything below acts only on release; a release while nothing is being placed is
		// ignored after a drag or a flash-menu press.
		if(isPointerUp == false) return;		
		if(m_CreationType == PlayerController.CreationTYPEID.NULL)
		{
			if(x != 0 || z != 0 || m_CanShowFlashMenu == false)
			{
				return;
			}
		}
		
		// The release reuses the hit from the last frame the finger was down, since no ray is cast
		// on the release frame.
		float mx = m_info.point.x;
		float mz = m_info.point.z;
		
		
		if(m_info.collider != null)
		{
			if(m_info.collider.tag.CompareTo("Enemy") == 0)
			{
				mx = m_info.collider.transform.position.x;
				mz = m_info.collider.transform.position.z;
			}
			
			// Tapping an item object triggers it whatever the placement mode.
			if(m_info.collider.tag.CompareTo("Item") == 0)
			{
				ItemBase itemobj = m_info.collider.GetComponent<ItemBase>();
				itemobj.Excute();
		
			}
			else if(m_info.collider.tag.CompareTo("Plane") == 0 && 
					(m_CreationType == PlayerController.CreationTYPEID.Guard || m_CreationType == PlayerController.CreationTYPEID.Animal))
			{
				GWUtility.MapData map = GWUtility.Instance.GetData(mx, mz);
				bool isAlreadyPut = GWUtility.Instance.IsBlocked(mx, mz);
				bool canPut = false;
				if(map != null )
				{
					// && binds tighter than ||, so this passes on an empty tile when m_FreeCreate
					// is set, or on any guard tile.
					if(isAlreadyPut == false && m_FreeCreate == true || map.fieldtype == GWUtility.MapData.FieldTypeID.GuardPosition)
					{
						bool canCreate = true;
						if(m_CreationType == PlayerController.CreationTYPEID.Animal)
						{
							canCreate = false;
							for(int i = (int)mx-1; i < (int)mx+2; ++i)
							{
								for(int j = (int)mz-1; j < (int)mz+2; ++j)
								{
									GWUtility.MapData onData = GWUtility.Instance.GetData(i, j);
									if(onData == null) continue;
									if(onData.actor == null) continue;
									if(((ActionBase)onData.actor).m_SoldierType != GameData.ItemMapID.BeastMaster) continue;
									canCreate = true;
									break;
								}
								if(canCreate == true) break;
							}
						}
						// Placement also needs an empty tile, a tile that is not CanNotStand, and
						// enough meat for the button's cost.
						if(canCreate == true
						&& map.fieldtype != GWUtility.MapData.FieldTypeID.CanNotStand
						&& map.actor == null && m_Meat >= m_ActivButton.m_Cost)
						{
							Vector3 position = GWUtility.Instance.GetTilePos(mx, mz);
							Vector3 spawnerPos = new Vector3();
							float angle = 0, nearestDist = 0;
							for(int i=0; i < BattleManager.Inst.m_Spawners.Length; i++)
							{
								if(BattleManager.Inst.m_Spawners[i] == null) continue;
								float tempD = Vector3.Distance(position, BattleManager.Inst.m_Spawners[i].transform.position);
								// nearestDist == 0 means no spawner has been measured yet, so the first
								// non-null spawner always becomes the first pick. The guard is
								// turned to face the nearest spawner.
								if(tempD < nearestDist || nearestDist == 0)
								{
									spawnerPos = BattleManager.Inst.m_Spawners[i].transform.position;
									nearestDist = tempD;
								}
							}
							spawnerPos.y = 0;
							// The spawner's height is zeroed so the yaw comes from the
							// ground-plane direction alone.
							angle = Core.PolarAngle2D(position, spawnerPos);
							GameObject obj = (GameObject)Instantiate(m_ActivGuardPrefab, position, 
                                          Quaternion.Euler(0, angle, 0));
							obj.GetComponent<ActionBase>().SetGroup(m_MyGroupID);
							// Meat and its display are updated together; SetFreeze starts the
							// button's cooldown when it has one.
							m_Meat -= m_ActivButton.m_Cost;
							m_GMeat.SetNumber(m_Meat);
						
							if(m_ActivButton.m_CanFreeze == true)
							{
								m_ActivButton.SetFreeze(true);
							}
							
							// In force-play mode, a placement uses up the button that the small
							// game lit and restarts the marker.
							if(m_ForcePlayMode == true)
							{
								m_ActivButton.SetOnActiv(false);
								m_ActivButton.SetActiv(false);
								
								ResetSmallGame();
								ShowSmallGame(true);
							}
							
							ResetGUIButtonItems();
							canPut = true;
						}

					}
				}
				// A failed placement still drops the selected button, so the player must pick it
				// again.
				if(canPut == false)
				{
					ResetGUIButtonItems();
				}
			}
			else if((m_info.collider.tag.CompareTo("Plane") == 0 || m_info.collider.tag.CompareTo("Enemy") == 0) && m_CreationType == PlayerController.CreationTYPEID.Attack)
			{
				GWUtility.MapData map = GWUtility.Instance.GetData(mx, mz);
				// Attack items need a blocked tile with no item on it and enough meat; otherwise
				// the selection is dropped.
				if(map == null 
					|| map.m_hasItem == true
					|| (map.fieldtype != GWUtility.MapData.FieldTypeID.CanNotStand 
					   && map.fieldtype != GWUtility.MapData.FieldTypeID.CanNotStandWater)
					|| m_Meat < m_ActivButton.m_Cost)
				{
					ResetGUIButtonItems();
				}
				else if(map.fieldtype != GWUtility.MapData.FieldTypeID.CanNotStandWater && m_ActivGuardID == (int)GameData.ItemMapID.Box)
				{
					ResetGUIButtonItems();
				}
				else
				{
					// Snaps to the tile centre unless an enemy was hit, in which case the exact
					// hit point is used.
					Vector3 pos = new Vector3((int)(m_info.point.x)+0.5f, 0, (int)(m_info.point.z)+0.5f);
					if(m_info.collider.tag.CompareTo("Enemy") == 0)
					{
						pos = new Vector3(m_info.point.x, 0, m_info.point.z);
					}
					GameObject obj = (GameObject)Instantiate(m_ActivGuardPrefab, 
                                          pos, Quaternion.identity);
					AttackObject attkobj = obj.GetComponent<AttackObject>();
					attkobj.Initialize(pos, null, m_MyGroupID);
					// The freezing ice stops time for as long as it lasts.
					if(m_ActivButton.m_ItemID == GameData.ItemMapID.TimeStop) SetTimeStop(true, attkobj.m_LifeTime);
					m_Meat -= m_ActivButton.m_Cost;
					m_GMeat.SetNumber(m_Meat);
					if(m_ActivButton.m_CanFreeze == true)
					{
						m_ActivButton.SetFreeze(true);
					}
					
					if(m_ForcePlayMode == true)
					{
						m_ActivButton.SetOnActiv(false);
						m_ActivButton.SetActiv(false);
									
						ResetSmallGame();
						ShowSmallGame(true);
					}
								
					ResetGUIButtonItems();
				}
			}
			else if(m_CreationType == PlayerController.CreationTYPEID.Ride 
				&& m_info.collider.tag.CompareTo("Guards") == 0)
			{
				ActionBase action = m_info.collider.GetComponent<ActionBase>();
				// An animal may be given as a ride only to a BeastMaster that has no ride yet
				// (m_RideID 0); tapping any other guard keeps the button selected.
				if(action.m_SoldierType == GameData.ItemMapID.BeastMaster && action.m_RideID == 0)
				{
					action.SetRideType(m_ActivButton.m_Data);
					m_Meat -= m_ActivButton.m_Cost;
					m_GMeat.SetNumber(m_Meat);
					ResetGUIButtonItems();
				}
			}
			else if(m_info.collider.tag.CompareTo("Guards") == 0 && m_CanShowFlashMenu == true)
			{
				ResetGUIButtonItems();
				// Selecting a guard drops any placement selection and deselects the previous guard
				// before opening the sale and upgrade buttons.
				ActionBase action = m_info.collider.GetComponent<ActionBase>();
				if(m_SelectedGuard != null) m_SelectedGuard.SetSelect(false);
				
				m_SelectedGuard = action.SetSelect(true);
				ShowFlashButton((int)FlashButtonID.UPGRADE, true);
				Vector3 itempos = m_SelectedGuard.m_Transform.position;
				itempos.y += 1.0f;
				Vector3 screenPos = Camera.main.WorldToScreenPoint(itempos);
				Vector3 upgradePos = screenPos;
				// Upgrade sits 12% of the screen width left of the guard's head and sale the same
				// amount right; z -2 sets their draw depth.
				upgradePos.x -= (Screen.width*0.12f);
				upgradePos.z = -2.0f;
				SetFlashButtonPosition((int)FlashButtonID.UPGRADE, upgradePos);
				if(m_SelectedGuard.CanUpgrade() == false)
				{
					SetFlashButtonActiv((int)FlashButtonID.UPGRADE, false);
				}
				float scale = m_uiScale;
				if(scale < 0.5f)
				{
					scale = 0.5f;
				}
				float itemw = ((GUIButton)m_FlashButtons[(int)FlashButtonID.UPGRADE]).m_ButtonSkin[0].width * scale;
				float itemh = ((GUIButton)m_FlashButtons[(int)FlashButtonID.UPGRADE]).m_ButtonSkin[0].height * scale;
				// The cost number sits a quarter of a button width in from the upgrade button's
				// position and one button height lower.
				upgradePos.x += (itemw * 0.25f);
				upgradePos.y -= itemh;
				upgradePos.z = -2.0f;
				m_UpgradeCost.SetScreenPosition(upgradePos);

				// The price is hidden at the maximum level or when the guard has no upgrade
				// prices.
				if(m_SelectedGuard.m_Lv < m_SelectedGuard.m_LvMax && m_SelectedGuard.m_UpgradeCost.Length > 0)
				{
					m_UpgradeCost.Show(true);
					m_UpgradeCost.SetNumber(m_SelectedGuard.GetUpgrade());
				}
				else
				{
					m_UpgradeCost.Show(false);
				}

				Vector3 salePos = screenPos;
				salePos.x += (Screen.width*0.12f);
				salePos.z = -2.0f;
				ShowFlashButton((int)FlashButtonID.SALE, true);
				SetFlashButtonPosition((int)FlashButtonID.SALE, salePos);
				
				
			}
		}
		
		// A release on anything but a guard, or on nothing, closes the selection and shows the
		// toolbar again.
		if(m_info.collider == null || m_info.collider.tag.CompareTo("Guards") != 0)
		{
			if(m_SelectedGuard != null)
			{
				m_SelectedGuard.SetSelect(false);
				m_SelectedGuard = null;
				HideAllFlashButtons();
				ShowToolBar(true);
			}
		}
	}
	
	/// <summary>
	/// Runs the library editor each frame: finishes a button flying back to the library, handles
	/// toolbar buttons (a pick removes them), then library buttons (a pick adds them), and sets the
	/// tooltip.
	/// </summary>
	public void UpdateEdit()
	{
		int retid = -1;
		GameData.ItemMapID itemid = GameData.ItemMapID.Melee;
		// Removes at most one arrived button per frame, then breaks so the list is not changed
		// while it is being iterated. The matching library button becomes pickable again.
		foreach(GUIButtonItem item in m_TravelButtonList)
		{
			bool ret = item.MoveToTargetPos();
			if(ret == true)
			{
				foreach(GUIButtonItem item2 in m_GuadItemButtonList)		
				{
					if(item2.m_ItemID == item.m_ItemID)
					{
						item2.SetActiv(true);
						break;
					}
				}
				item.DestroyMe();
				m_TravelButtonList.Remove(item);
				break;
			}
		}
		int hitid = -1;
		string info = string.Empty;
		foreach(GUIButtonItem but in m_Buttons)
		{
			int ret = but.UpdateState();
			// A result of -2, -3 or at least 0 shows the tooltip; only a result of at least 0
			// counts as a pick.
			if(ret == -2 || ret == -3 || ret >= 0)
			{
				hitid = but.m_ID;
				float tooltipsWidth = 300.0f;
				float tooltipsHeight = 80.0f;
				
				float screenzoom = Screen.width/1024.0f;
				if(screenzoom < 0.8)
				{
					tooltipsWidth *= 0.8f;
					tooltipsHeight *= 0.8f;
				}
				
				m_TooltipsPos = Camera.main.ViewportToScreenPoint(but.m_transform.position);
				// GUI.Label measures y from the top, so the viewport-derived y is flipped before
				// the offsets apply.
				m_TooltipsPos.y = Screen.height - m_TooltipsPos.y;
				m_TooltipsPos.x -= tooltipsWidth;
				m_TooltipsPos.y -= but.m_height;
			}
			but.MoveToTargetPos();
			// An item already on the toolbar keeps its library copy disabled so it cannot be added
			// twice.
			foreach(GUIButtonItem but2 in m_GuadItemButtonList)
			{
				if(but2.m_ItemID == but.m_ItemID)
				{
					but2.SetActiv(false);
				}
			}
			
			if(ret >= 0)
			{
				retid = ret;
				itemid = but.m_ItemID;
			}
		}
		
		// A toolbar pick sends that button back to the library, and the library is not checked
		// this frame.
		if(retid >= 0)
		{
			RemoveItemFromSlot(itemid);
			
			if(hitid >= 0) m_TooltipID = hitid;
			return ;
		}
		
		
		Vector3 oldpos = new Vector3();
		foreach(GUIButtonItem butlib in m_GuadItemButtonList)
		{
			int ret = butlib.UpdateState();
			if(ret == -2 || ret == -3 || ret >= 0)
			{
				hitid = butlib.m_ID;
				float tooltipsWidth = 300.0f;
				float tooltipsHeight = 80.0f;
				
				float screenzoom = Screen.width/1024.0f;
				if(screenzoom < 0.8)
				{
					tooltipsWidth *= 0.8f;
					tooltipsHeight *= 0.8f;
				}
				
				m_TooltipsPos = Camera.main.ViewportToScreenPoint(butlib.m_transform.position);
				m_TooltipsPos.y = Screen.height - m_TooltipsPos.y;
				m_TooltipsPos.x -= (tooltipsWidth*0.25f + butlib.m_width*0.5f);
				m_TooltipsPos.y -= (butlib.m_height + tooltipsHeight);
			}
			if(ret >= 0)
			{
				oldpos = butlib.m_transform.position;
				retid = ret;
			}
		}
		
		GameData.ItemMapID newitemid = GameData.ItemMapID.Melee;
		if(retid >= 0)
		{
			// New items are added only while free slots remain; oldpos lets the new button fly
			// from the library button's position.
			if(GameData.ActivGuardItemCount < GameData.MaxActivItemSlot)
			{
				foreach(GUIButtonItem butlib in m_GuadItemButtonList)
				{
					if(butlib.m_ID == retid)
					{
						butlib.SetActiv(false);
						newitemid	= butlib.m_ItemID;
						break;
					}
				}
				
				Inst.AddNewItemToSlot(newitemid, oldpos);
			}
		}
		
		if(hitid >= 0) m_TooltipID = hitid;
		else m_TooltipID = -1;
		
	}
	
	/// <summary>
	/// Checks every system button; if several report presses, the last one wins. Returns -1 when
	/// none was pressed, and always during game over or finish.
	/// </summary>
	private int UpdateSystemButtons()
	{
		if(GameManager.IsState(GameManager.GAMEOVER.Instance) == true
		   || GameManager.IsState(GameManager.FINISH.Instance))
		   {
		   	return -1;
		   }
		
		int buttonid = -1;
		foreach(GUIButton but in m_ScreenButtonList)
		{
			int ret = but.UpdateState();
			if(ret >= 0)
			{
				buttonid = ret;
			}
		}
		if(buttonid < 0) return buttonid;
		
		if(buttonid == 0)
		{
			GameManager.Inst.m_DoNotShowWnd = false;
			GameManager.Inst.m_State.SetState(GameManager.PAUSE.Instance);
		}
		
		if(buttonid == 1)
		{
			// The speed button toggles between normal and double time and shows the x2 badge to
			// match.
			if(Time.timeScale < 2.0f)
			{
				Time.timeScale = 2.0f;
				m_X2.enabled = true;
				((GUIButton)m_ScreenButtonList[1]).SetOnActiv(true);
			}
			else
			{
				Time.timeScale = 1.0f;
				m_X2.enabled = false;
				((GUIButton)m_ScreenButtonList[1]).SetOnActiv(false);
			}
		}
		
		if(buttonid == 2)
		{
			m_Camera.ChangeCameraMode();
		}
		
		// Id 4 stops time with no pause window, saving the old time scale for the resume branch in
		// UpdateControl.
		if(buttonid == 4)
		{	
			m_LastTimeSpeed = Time.timeScale;
			Time.timeScale = 0.0f;
			GameManager.Inst.m_DoNotShowWnd = true;
			GameManager.Inst.m_State.SetState(GameManager.PAUSE.Instance);
			((GUIButton)m_ScreenButtonList[3]).SetOnActiv(true);
			HideAllFlashButtons();
		}
		return buttonid;
	}
	
	/// <summary>
	/// Updates the sale and upgrade buttons and grows their scale. Returns the pressed id, or -3 as
	/// a result that also closes the menu, and carries out the sale or the upgrade.
	/// </summary>
	private int UpdateFlashButton()
	{
		int buttonid = -1;
		foreach(GUIButton but in m_FlashButtons)
		{
			int ret = but.UpdateState();
			but.SetScale(m_currentflashScale);
			if(ret >= 0 || ret == -3)
			{
				buttonid = ret;
			}
		}

		if(m_currentflashScale < m_flashButtonScale)
		{
			// Scale grows 5 units per second, so a full scale of 1 is reached in 0.2 seconds.
			m_currentflashScale += Time.deltaTime*5.0f;
			if(m_currentflashScale > m_flashButtonScale) m_currentflashScale = m_flashButtonScale;
		}
		
		if(m_SelectedGuard != null)
		{
			// Upgrade is enabled again each frame from CanUpgrade, for example once enough meat
			// has been earned.
			if(m_SelectedGuard.CanUpgrade() == false)
			{
				SetFlashButtonActiv((int)FlashButtonID.UPGRADE, false);
			}
			else
			{
				SetFlashButtonActiv((int)FlashButtonID.UPGRADE, true);
			}
		}
		
		if(buttonid == (int)FlashButtonID.SALE)
		{
			if(m_SelectedGuard != null)
			{
				// Sale is called before DestroyMe.
				int salemeat = m_SelectedGuard.Sale();
				m_SelectedGuard.DestroyMe();
			}
		}
		else if(buttonid == (int)FlashButtonID.UPGRADE)
		{
			if(m_SelectedGuard.CanUpgrade() == true && m_SelectedGuard != null)
			{
				int upgradecost = m_SelectedGuard.GetUpgrade();
				// The upgrade price is charged as a negative meat change before the level is
				// raised.
				UpdateMeat(null, -upgradecost);
				m_SelectedGuard.UpgradLevel(1);
			}
		}
		if(buttonid >= 0 || buttonid == -3)
		{
			HideAllFlashButtons();
		}
		
		return buttonid;
	}
	
	/// <summary>
	/// Builds the right-hand toolbar: its background, one slot per GameData.MAXACTIVIITEMSLOTS, a
	/// button for each active item, the four counters, and, in force-play mode, the small game.
	/// </summary>
	private void CreateToolBar()
	{
		float screenZ = Screen.height/768.0f;
		if(screenZ > 1.0f) screenZ = 1.0f;
		// The toolbar is anchored to the right edge at the bottom of the screen, and its button
		// column is centred on it.
		m_currentPos = new Vector2(Screen.width - m_ToolbarImageObj.width*screenZ*1,
			0);
		GameObject obj = Core.CreateGUITexture(m_ToolbarImageObj,screenZ);
		obj.transform.position = Camera.main.ScreenToViewportPoint(new Vector3(m_currentPos.x, m_currentPos.y, -1));
		m_ToolbarImage = obj.GetComponent<GUITexture>();
		
		float scale = m_uiScale;
		if(scale < 0.5f)
		{
			scale = 0.5f;
		}
		
		float x = 80.0f * scale;
		float iposx = m_currentPos.x + m_ToolbarImageObj.width*screenZ*0.5f - x * 0.48f;
		float iposy = m_currentPos.y + m_ToolbarImageObj.height*screenZ*0.879f;
		if(scale > 0.5f)
		{
			iposy = m_currentPos.y + m_ToolbarImageObj.height*screenZ*0.85f;
		}
		
		m_Slot = new Vector3[GameData.MAXACTIVIITEMSLOTS];
		// A slot is 81 units tall plus an 8-unit gap when eight slots with gaps fit the screen; at
		// scale 1 that is 89 units, because 89 × 8 = 712 is not more than a 768-pixel screen.
		m_slotHeight = 81.0f*scale;
		
		float screenratio = Screen.width/Screen.height;
		if((m_slotHeight+8.0f*scale)*8.0f > Screen.height)
		{
			m_slotHeight += (0.0f * scale);
		}
		else
		{
			m_slotHeight += (8.0f*scale);
		}
		
		
		m_ItemCount = GameData.ActivGuardItemCount;
		int maxslot = GameData.MaxActivItemSlot;
		if(m_ForcePlayMode  || m_ArcadePlayMode || (GameData.IsInitialized == false))
		{
			m_ItemCount = m_ActivGuardItem.Length;
			maxslot = m_ActivGuardItem.Length;
		}
		
		// When continuing, the saved toolbar replaces the active item list in GameData, except in
		// force-play and arcade modes.
		if(ISCONTINUE == true)
		{
			m_ItemCount = GameData.ActivButtonCount;
			if(m_ForcePlayMode == false && m_ArcadePlayMode == false)
			{
				for(int i=0; i < m_ItemCount; i++)
				{
					GameData.ActivGuardItemCount = m_ItemCount;
					GameData.ActivGuardItems[i] = GameData.ActivBattleButtons[i].itemid;
				}
			}
		}
		
		m_ItemBoxEmpties = new GUITexture[GameData.MAXACTIVIITEMSLOTS];
		for(int i = 0; i < GameData.MAXACTIVIITEMSLOTS; i++)
		{
			m_Slot[i] = new Vector3(iposx, iposy, 5);
			
			// Slots past the player's unlocked count show a lock texture instead of an empty box.
			if(i < GameData.MaxActivItemSlot)
			{
				m_ItemBoxEmpties[i] = Core.CreateGUITexture(m_ItemBoxEmptyPrefab,scale).GetComponent<GUITexture>();
			}
			else
			{
				m_ItemBoxEmpties[i] = Core.CreateGUITexture(m_ItemLibBackgroundLock,scale).GetComponent<GUITexture>();
			}
			
			Vector3 slotpos = m_Slot[i];
			slotpos.z -= 0.2f;
			m_ItemBoxEmpties[i].transform.position
							= Camera.main.ScreenToViewportPoint(slotpos);
			// Slots run downward from the top of the toolbar.
			iposy  -= m_slotHeight;
		}
		
		for(int i = 0; i < m_ItemCount; i++)
		{	
			GameObject itemobj;
			if(ISCONTINUE == true)
			{
				itemobj = (GameObject)Instantiate(m_ButtonPrefabs[(int)(GameData.ActivBattleButtons[i].itemid)]);
			}
			else if((GameData.IsInitialized == false)
				  || m_ForcePlayMode == true || m_ArcadePlayMode == true)
				  {
				itemobj = (GameObject)Instantiate(m_ButtonPrefabs[(int)(m_ActivGuardItem[i])]);
			}
			else 
			{

				itemobj = (GameObject)Instantiate(m_ButtonPrefabs[(int)(GameData.ActivGuardItems[i])]);
			}

			GUIButtonItem item = itemobj.GetComponent<GUIButtonItem>();
			item.Ini();
			item.m_index = i;
			// Buttons shown in Edit state or on the WorldMap scene never cool down.
			if(m_State == StateID.Edit || Application.loadedLevelName.CompareTo("WorldMap") == 0)
			{
				item.m_CanFreeze = false;
				item.m_IsFreeze = false;
			}
			else if(m_ForcePlayMode == true)
			{
				item.m_CanFreeze = false;
				item.m_IsFreeze = false;
				item.m_Cost = 0;
				item.SetActiv(false);
			}
			item.SetScale(scale);
			item.SetScreenTargetPos(m_Slot[i]);
			item.SetScreenPosition(m_Slot[i]);
			item.CreateTimerSkin();
			
			if(ISCONTINUE == true)
			{
				if(GameData.ActivBattleButtons[i].isFreeze)
				{
					item.SetFreeze(true);
				}
				else
				{
					item.SetFreeze(false);
				}
				item.SetFreezeTimer(GameData.ActivBattleButtons[i].m_timer);
			}
			
			m_Buttons.Add(item);
		}
		
		// Counters use only two sizes: 0.8 when the UI scale is below 0.8, and 1 otherwise.
		float numberScale = m_uiScale;
		if(numberScale < 0.8f) numberScale = 0.8f;
		else numberScale = 1.0f;
		Vector3 offset = Camera.main.ScreenToViewportPoint(new Vector3(Screen.width*0.7f+(m_Icons[2].width + 5)*scale, Screen.height-35.0f*scale, 0));
		m_GMeat = ((GameObject)Instantiate(m_NumberObject,offset, Quaternion.identity)).GetComponent<GNumber>();
		m_GMeat.Ini(offset, m_Meat, false);
		m_GMeat.SetScale(numberScale);
		
		offset = Camera.main.ScreenToViewportPoint(new Vector3(Screen.width*0.5f+(m_Icons[2].width + 15)*scale, Screen.height-35.0f*scale, 0));
		m_LifeNumber = ((GameObject)Instantiate(m_NumberObject,offset, Quaternion.identity)).GetComponent<GNumber>();
		m_LifeNumber.Ini(offset, (int)m_Life, false);
		m_LifeNumber.SetScale(numberScale);
		
		offset = Camera.main.ScreenToViewportPoint(new Vector3(Screen.width*0.25f+(m_Icons[0].width + 15)*scale, Screen.height-35.0f*scale, 0));
		m_WaveNumber = ((GameObject)Instantiate(m_NumberObject,offset, Quaternion.identity)).GetComponent<GNumber>();
		m_WaveNumber.Ini(offset, 0, false);
		m_WaveNumber.SetScale(numberScale);
		
		offset = Camera.main.ScreenToViewportPoint(new Vector3(5+(m_Icons[1].width + 15)*scale, Screen.height-35.0f*scale, 0));
		m_GScore = ((GameObject)Instantiate(m_NumberObject,offset, Quaternion.identity)).GetComponent<GNumber>();
		m_GScore.Ini(offset, m_Score, false);
		m_GScore.SetScale(numberScale);
		
		// The small game exists only in force-play mode; ShowSmallGame and ResetSmallGame check
		// the same flag.
		if(m_ForcePlayMode == false)
		{
			return;
		}
		
		//small game
		m_SmallGameButtons = new GUIButton[m_SmallGamePillars];
		m_SmallGameButtons[0] = GUIButton.CreateButton(m_SmallGameButtonPrefabs[0], new Vector3(0.85f, 0, 0));
		for(int i=0; i < m_SmallGamePillars; i++)
		{
			m_SmallGameButtons[i].SetScale(screenZ);
		}
		
		m_SmallPlayers = new SmallGamePlayer[m_SmallGamePillars];
		for(int i=0; i < m_SmallGamePillars; i++)
		{
			m_SmallPlayers[i] = new SmallGamePlayer();
			m_SmallPlayers[i].m_My = Core.CreateGUITexture(m_SmallGameTexturePrefab,m_uiScale,true).transform;
		}
		
		// The marker starts at a random height above m_ItemCount/8 and bounces between the last
		// slot's height and 0.98.
		m_SmallPlayers[0].m_My.position = new Vector3(0.88f, UnityEngine.Random.Range(m_ItemCount / 8.0f, 1.0f), 1.0f);
		m_SmallPlayers[0].m_movSpeed = m_SmallGameTime;
		m_SmallPlayers[0].m_costSpeed = m_SmallGameTime;
		m_SmallPlayers[0].m_Bottom = Camera.main.ScreenToViewportPoint(m_Slot[m_ItemCount-1]).y;
	}
	
	/// <summary>
	/// Called when the wave changes; like OnGUI, it shows wave 0 as 1.
	/// </summary>
	public void UpdateWave()
	{
		int curWAVE = BattleManager.Inst.m_CurrentWave;
		int totalWAVE = BattleManager.Inst.m_TotalWaveCout;
		if(curWAVE == 0) curWAVE = 1;
		m_WaveNumber.SetStringNumber(curWAVE.ToString() + "/" + totalWAVE.ToString());
		
	}
	
	
	
	/// <summary>
	/// Builds the library only in Edit state or on the WorldMap scene: a 6-by-3 grid of slot
	/// positions on the library background, then one button per owned item.
	/// </summary>
	public void CreateItemLib()
	{
		if(m_State != StateID.Edit && Application.loadedLevelName.CompareTo("WorldMap") != 0)
		{
			return;
		}

		float scale = m_uiScale;
		if(scale < 0.5f)
		{
			scale = 0.5f;
		}
		
		float xspace = 80.0f * scale + 30.0f*scale;
		float yspace = 81.0f * scale + 15.0f*scale;
		float x = 80.0f * scale;
		float yy = 19.0f*scale;
		
		int rows = 3;
		int cols = 6;
		m_ItemLibSlots = new Vector3[rows*cols];
		
		
		
		GameObject obj = Core.CreateGUITexture(m_ItemLibImage, scale);
		m_ItemLibBackground = obj.GetComponent<GUITexture>();
		obj.transform.position = Camera.main.ScreenToViewportPoint(new Vector3(x, yy, 0));
		
		float offx = 47.0f * scale;
		float offy = 128.0f * scale;
		float iposx = x + offx;
		float iposy = yy + m_ItemLibImage.height*scale - offy;
		
		int row = 0;
		int col = 0;
		// Slots are filled across a row of six, then the next row starts lower.
		for(int i = 0; i < rows*cols; i++)
		{
			Vector3 tpos = new Vector3(iposx, iposy, 5);
			m_ItemLibSlots[i] = tpos;
			col++;
			if(col < cols)
			{
				iposx += 110.0f*scale;
			}
			else
			{
				iposx = x + offx;
				iposy -= yspace;
				col = 0;
				row++;
			}
		}
		
		// Items the player does not own, NULL and MEAT get no library button.
		for(int i = 0; i < GameData.MAX_ITEMS; i++)
		{
			if(GameData.AllGuardItems[i] == 0) continue;
			if(i == (int)GameData.ItemMapID.NULL) continue;
			if(i == (int)GameData.ItemMapID.MEAT) continue;
			GameObject libitemobj = (GameObject)Instantiate(m_ButtonPrefabs[i]);
			GUIButtonItem item = libitemobj.GetComponent<GUIButtonItem>();
			item.m_IsFreeze = false;
			item.m_CanFreeze = false;
			item.Ini();
			item.SetScale(scale);
			int myindex = (int)(item.m_ItemID);
			// Ids above 16 move down two slots, so ids 17 to 19 use slots 15 to 17 of the 18.
			if(i > 16) myindex = (int)(item.m_ItemID)-2;
			item.SetScreenPosition(m_ItemLibSlots[myindex]);
			m_GuadItemButtonList.Add(item);
		}
		
		// In battle, the library exists but stays hidden.
		if(m_State == StateID.Battle)
		{
			m_ItemLibBackground.enabled = false;
			foreach(GUIButton but in m_GuadItemButtonList)
			{
				but.Show(false);
			}
		}
	}
	
	/// <summary>
	/// Adds library buttons for item ids 17 and 18 in slots 15 and 16; it needs m_ItemLibSlots, so
	/// CreateItemLib must already have built the grid.
	/// </summary>
	public void AddDragonPackage()
	{
		float scale = m_uiScale;
		if(scale < 0.5f)
		{
			scale = 0.5f;
		}
		for(int i = 17; i < 19; i++)
		{
			GameObject libitemobj = (GameObject)Instantiate(m_ButtonPrefabs[i]);
			GUIButtonItem item = libitemobj.GetComponent<GUIButtonItem>();
			item.m_IsFreeze = false;
			item.m_CanFreeze = false;
			item.Ini();
			item.SetScale(scale);
			int myindex = (int)(item.m_ItemID);
			if(i > 16) myindex = (int)(item.m_ItemID)-2;
			item.SetScreenPosition(m_ItemLibSlots[myindex]);
			m_GuadItemButtonList.Add(item);
		}
	}
	
	/// <summary>
	/// Filled by the hover raycast in UpdateControl and read again on release.
	/// </summary>
	private RaycastHit m_info;
	/// <summary>
	/// Keeps the last pressed item as active until it is reset, and re-applies it every frame
	/// through SetOnActiv. Returns only this frame's press.
	/// </summary>
	private int UpdateGUIButtonItems()
	{
		m_ActivFocusID = UpdateButtons();
		if(m_ActivFocusID >= 0)
		{
			m_ActivGuardID = m_ActivFocusID;
		}
		
		if(m_ActivGuardID >= 0)
		{
			SetOnActiv(m_ActivGuardID, true);
		}
		
		return m_ActivFocusID;
	}
	
	/// <summary>
	/// Runs the force-play marker: after a random wait it slides and slows down, and when it stops,
	/// the toolbar button level with it is lit. Returns 1 on the frame a round starts and -1
	/// otherwise.
	/// </summary>
	protected int UpdateSmallGame()
	{
		int addguy = -1;
		if(m_SmallPlayers[0].m_PlayerState == 1)
		{
			if(m_SmallPlayers[0].m_movSpeed == 0.0f)
			{
				int touchedIndex = -1;
				float scale = m_uiScale;
				if(scale < 0.5f)
				{
					scale = 0.5f;
				}
					
				// Each slot covers the band from its own y up one slot height, and the top slot
				// takes everything up to the screen top.
				float yspace = 81.0f * scale;
				if(scale <= 0.6f)
				{
					yspace += 0.0f * scale;
				}
				else
				{
					yspace += 8.0f * scale;
				}
				for(int i=0; i < m_ItemCount; i++)
				{
					float minvalue = m_Slot[i].y;
					float maxvalue = m_Slot[i].y + yspace;
					if(i == 0)
						maxvalue = Screen.height;
					if(Camera.main.ViewportToScreenPoint(m_SmallPlayers[0].m_My.position).y >= minvalue)
					{
						if(Camera.main.ViewportToScreenPoint(m_SmallPlayers[0].m_My.position).y <= maxvalue)
						{
							// A NULL button in the band lights nothing, so the round is reset as a
							// miss.
							if(((GUIButton)m_Buttons[i]).m_ID == (int)GameData.ItemMapID.NULL)
							{
								break;
							}
							touchedIndex = i;
							((GUIButton)m_Buttons[i]).SetActiv(true);
							GameManager.Inst.PlayActivShot();
							m_SmallPlayers[0].m_PlayerState = 2;
							break;
						}
					}
				}
				if(touchedIndex < 0)
				{
					ResetSmallGame();
				}
			}
		}
		
		
		for(int i=0; i < m_SmallGamePillars; i++)
		{
			if(m_SmallPlayers[i].m_PlayerState == 1)
			{
				if(m_SmallPlayers[i].m_movSpeed > 0.0f)
				{
					float m = m_SmallPlayers[i].m_movSpeed;
					if(m < 0.5f) m = 0.5f;
					// The marker slows by its own speed per second, but by at least 0.5, so it
					// always comes to rest.
					m_SmallPlayers[i].m_movSpeed -= Time.deltaTime*m;
					if(m_SmallPlayers[i].m_movSpeed <= 0.0f)
					{
						m_SmallPlayers[i].m_movSpeed = 0.0f;
					}
				}
			}
			
			if(m_SmallPlayers[i].m_movSpeed <= 0.0f) continue;
					
			if(m_SmallPlayers[i].m_PlayerDir == 0)
			{
				Vector3 pos = m_SmallPlayers[i].m_My.position;
				pos.y += m_SmallPlayers[i].m_movSpeed*Time.deltaTime;
				if(pos.y > 0.98f)
				{
					m_SmallPlayers[i].m_PlayerDir = 1;
					pos.y = 0.98f;
				}
				m_SmallPlayers[i].m_My.position = pos;
			}
			else if(m_SmallPlayers[i].m_PlayerDir == 1)
			{
				Vector3 pos = m_SmallPlayers[i].m_My.position;
				pos.y -= m_SmallPlayers[i].m_movSpeed*Time.deltaTime;
				if(pos.y <= m_SmallPlayers[i].m_Bottom)
				{
					m_SmallPlayers[i].m_PlayerDir = 0;
					pos.y = m_SmallPlayers[i].m_Bottom;
				}
				m_SmallPlayers[i].m_My.position = pos;
			}
		}
		
		// No new round is counted while the marker is moving or has lit a button.
		if(m_SmallPlayers[0].m_PlayerState >= 1) return addguy;
		
		if(m_SmallGamePTimer > 0.0f)
		{
			m_SmallGamePTimer -= Time.deltaTime;
			if(m_SmallGamePTimer <= 0.0f)
			{
				m_SmallGamePTimer = m_SmallGamePieriodTime + m_SmallGamePieriodTime * UnityEngine.Random.value;
				addguy = 1;
			}
		}
		
		if(addguy >= 0)
		{
			m_SmallPlayers[0].m_PlayerState = 1;
		}
		
		return addguy;
	}
	
	/// <summary>
	/// Changes visibility only when it differs from the marker's current state.
	/// </summary>
	protected void ShowSmallGame(bool isshow)
	{
		if(m_ForcePlayMode == false) return;
		if(m_SmallPlayers[0].m_My.guiTexture.enabled == isshow) return;
		for(int i=0; i < m_SmallGamePillars; i++)
		{
			m_SmallPlayers[i].m_My.guiTexture.enabled = isshow;
			m_SmallGameButtons[i].Show(isshow);
		}	
	}
	
	protected void ResetSmallGame()
	{
		if(m_ForcePlayMode == false) return;
		for(int i=0; i < m_SmallGamePillars; i++)
		{
			m_SmallPlayers[i].m_PlayerState = 0;
			m_SmallPlayers[i].ResetSpeed();
		}
	}
	
	/// <summary>
	/// Polls every toolbar button. Buttons the player cannot afford are disabled and skipped;
	/// outside force-play mode the rest are enabled. Returns the last pressed id and its list
	/// position.
	/// </summary>
	public virtual int UpdateButtons()
	{
		int butid = -1;
		m_activIndex = -1;
		foreach(GUIButtonItem button in m_Buttons)
		{
			int ret = button.UpdateState();
			
			if(Inst.m_Meat < button.m_Cost)
			{
				button.SetActiv(false);
				continue;
			}
			
			if(m_ForcePlayMode == false) 
			{
				button.SetActiv(true);
			}
			if(ret >= 0)
			{
				butid = ret;
				m_activIndex = button.m_index;
			}
		}
		return butid;
	}
	
	/// <summary>
	/// Drops the selected toolbar item and leaves placement mode; it does nothing when no item is
	/// selected.
	/// </summary>
	public void ResetGUIButtonItems()
	{
		if(m_ActivGuardID < 0) return;
		SetOnActiv(m_ActivGuardID, false);	
		m_ActivGuardID = -1;
	}
	
	/// <summary>
	/// Selecting NULL only resets the small game. Otherwise the button at m_activIndex becomes
	/// m_ActivButton, and its creation type sets the mode, the prefab to place and the arrows to
	/// show.
	/// </summary>
	public virtual void SetOnActiv(int butid, bool isactiv)
	{
		if(m_ActivButton != null) m_ActivButton.SetOnActiv(false);
		if(butid == (int)GameData.ItemMapID.NULL)
		{
			ResetSmallGame();
			return;
		}

		foreach(GUIButtonItem but in m_Buttons)
		{
			if(m_activIndex == but.m_index)
			{
				m_ActivButton = but;
				break;
			}
		}
		// Arrows are hidden first, so switching from one item to another never leaves the old
		// item's arrows on.
		ShowPlayerArrows(false, 0);
		
		
		if(isactiv == true)
		{
			
			m_CreationType = m_ActivButton.m_Creationtype;	
			if(m_CreationType == CreationTYPEID.Guard)
			{
				ShowPlayerArrows(true, 0);
				m_ActivGuardPrefab = m_ActivButton.m_GuardPrefab;
				m_Guard = m_ActivGuardPrefab.GetComponent<ActionBase>();
			}
			else if(m_CreationType == CreationTYPEID.Animal)
			{
				ShowPlayerArrows(true, 0);
				m_ActivGuardPrefab = m_ActivButton.m_GuardPrefab;
				m_Guard = m_ActivGuardPrefab.GetComponent<ActionBase>();
			}
			else if(m_CreationType == CreationTYPEID.Attack)
			{
				ShowPlayerArrows(true, 1);
				m_ActivGuardPrefab = m_ActivButton.m_GuardPrefab;
			}
		}
		else
		{
			// Deselecting clears the prefab and returns to camera control.
			m_ActivGuardPrefab = null;
			m_Guard = null;
			
			if(m_CreationType == CreationTYPEID.Guard || m_CreationType == CreationTYPEID.Animal)
			{
				ShowPlayerArrows(false, 0);
			}
			
			m_CreationType = CreationTYPEID.NULL;
		}
		// Runs with m_ActivButton even when no button matched m_activIndex this frame, so it then
		// acts on the button found earlier.
		m_ActivButton.SetOnActiv(isactiv);
	}

	private void CreateFlashButtons()
	{
		for(int i=0; i < m_FlashButtonObjs.Length; i++)
		{
			GameObject obj = (GameObject)Instantiate(m_FlashButtonObjs[i]);
			GUIButton but = obj.GetComponent<GUIButton>();
			but.Show(false);
			but.m_CenterAlign = true;
			
			// On screens under half scale, every flash button and the cost number use 0.7.
			if(m_uiScale < 0.5f)
			{
				m_flashButtonScale = 0.7f;
				but.SetScale(m_flashButtonScale);
			}
			m_FlashButtons.Add(but);
		}
		GameObject guiobj = (GameObject)Instantiate(m_NumberObject);
		m_UpgradeCost = guiobj.GetComponent<GNumber>();
		m_UpgradeCost.Ini(new Vector3(), 0, true);
		m_UpgradeCost.Show(false);
		m_UpgradeCost.SetScale(m_flashButtonScale);
	}
	
	private void ShowFlashButton(int i, bool isshow)
	{
		((GUIButton)m_FlashButtons[i]).Show(isshow);
	}

	/// <summary>
	/// Closes the flash menu and resets its pop-in scale. Re-enabling the buttons means a disabled
	/// upgrade button does not stay greyed for the next guard.
	/// </summary>
	private void HideAllFlashButtons()
	{
		m_currentflashScale = 0;
		foreach(GUIButton but in m_FlashButtons)
		{
			but.Show(false);
			but.SetScale(m_currentflashScale);
			but.SetActiv(true);
		}
		m_UpgradeCost.Show(false);
		if(m_SelectedGuard != null) m_SelectedGuard.SetSelect(false);
	}
	
	private void SetFlashButtonPosition(int i, Vector3 screenpos)
	{
		((GUIButton)m_FlashButtons[i]).SetScreenPosition(screenpos);
	}
	
	private void SetFlashButtonActiv(int i, bool activ)
	{
		((GUIButton)m_FlashButtons[i]).SetActiv(activ);
	}

	/// <summary>
	/// Places the four screen buttons along the bottom-left edge at 20, 320, 120 and 220 units
	/// times the UI scale, then adds the hidden x2 badge beside the speed button.
	/// </summary>
	private void CreateScreenButtons()
	{
		for(int i=0; i < m_ScreenButtonObjs.Length; i++)
		{
			GameObject obj = (GameObject)Instantiate(m_ScreenButtonObjs[i]);
			GUIButton but = obj.GetComponent<GUIButton>();
			but.Ini();
			if(i == 0)
			{
				but.SetScreenPosition(new Vector3(20*m_uiScale, m_currentPos.y+12.5f*m_uiScale, 2));
				but.SetScale(m_uiScale);	
			}
			else if(i == 1)
			{
				float x = Screen.width*0.5f;
				float y = but.m_ButtonSkin[0].height*m_uiScale*1.3f;
				but.SetScreenPosition(new Vector3(320*m_uiScale, m_currentPos.y+12.5f*m_uiScale, 0));
				but.SetScale(m_uiScale);
			}
			else if(i == 2)
			{
				float x = Screen.width*0.5f;
				float y = but.m_ButtonSkin[0].height*m_uiScale*1.3f;
				but.SetScreenPosition(new Vector3(120*m_uiScale, m_currentPos.y+12.5f*m_uiScale, 0));
				but.SetScale(m_uiScale);
			}
			else if(i == 3)
			{
				float x = Screen.width*0.5f;
				float y = but.m_ButtonSkin[0].height*m_uiScale*1.3f;
				but.SetScreenPosition(new Vector3(220*m_uiScale, m_currentPos.y+12.5f*m_uiScale, 0));
				but.SetScale(m_uiScale);
			}
			
			m_ScreenButtonList.Add(but);
		}
		
		GameObject co = Core.CreateGUITexture(m_Icons[4],1);
		m_X2 = co.GetComponent<GUITexture>();
		m_X2.transform.position = new Vector3(Camera.main.ScreenToViewportPoint(new Vector3(320*m_uiScale + 10, 0, 0)).x, 0.001f, 2);
		m_X2.enabled = false;
	}
		
	/// <summary>
	/// Each point of damage costs 5 score, so 2 damage takes 10 points off; life stops at 0, ends
	/// the game, and further damage is ignored.
	/// </summary>
	public void SetDamage(float damage)
	{
		if(m_Life <= 0) return;
		UpdateScore(-(int)(damage * 5));
		m_Life -= damage;
		if(m_Life <= 0)
		{
			m_Life = 0;
			GameManager.SetState(GameManager.GAMEOVER.Instance);
		}
		UpdateLifeBar();
	}
	
	/// <summary>
	/// Negative amounts spend meat. With an actor, a floating "+amount" hint also appears one unit
	/// above it.
	/// </summary>
	public void UpdateMeat(ActorBase actor, int meat)
	{
		m_Meat += meat;
		
		m_GMeat.SetNumber(m_Meat);
		if(actor == null) return;
		
		GameObject hintobj = (GameObject)Instantiate(m_AddMeatObj, actor.m_Transform.position, Quaternion.identity);
		GHint hint = hintobj.GetComponent<GHint>();
		Vector3 pos = actor.m_Transform.position;
		pos.y += 1;
		hint.Initialize("+"+meat, pos, 
			new Vector3(255,255,0), 25);
	}
	
	public void SetMeat(int meat)
	{
		m_Meat = meat;
		m_GMeat.SetNumber(m_Meat);
	}

	public void UpdateScore(int point)
	{
		m_Score += point;
		m_GScore.SetStringNumber(m_Score.ToString());
	}
	
	/// <summary>
	/// Returns the slot after the fixed preset items, so it needs a preset shorter than m_Slot.
	/// </summary>
	public Vector3 GetNextSlotPosition()
	{
		int index = m_ActivGuardItem.Length;
		return m_Slot[index];
	}
	
	/// <summary>
	/// Adds an item button that flies from startpos, a viewport point, into the next free slot, and
	/// appends it to GameData's active list; it does nothing when the list is full.
	/// </summary>
	public void AddNewItemToSlot(GameData.ItemMapID itemid, Vector3 startpos)
	{
		if(GameData.ActivGuardItemCount >= GameData.MaxActivItemSlot)
		{
			return;
		}
		
		float scale = m_uiScale;
		if(scale < 0.5f)
		{
			scale = 0.5f;
		}
		GameObject itemobj = (GameObject)Instantiate(m_ButtonPrefabs[(int)itemid]);
		
		GUIButtonItem item = itemobj.GetComponent<GUIButtonItem>();
		item.Ini();
		item.SetScale(scale);
		item.SetScreenPosition(Camera.main.ViewportToScreenPoint(startpos));
		item.SetScreenTargetPos(m_Slot[m_ItemCount]);
		
		if(m_State == StateID.Edit || Application.loadedLevelName.CompareTo("WorldMap") == 0)
		{
			item.m_CanFreeze = false;
			item.m_IsFreeze = false;
		}
		m_Buttons.Add(item);
		m_ItemCount++;
		// GameData is written at its own count, so it must stay equal to m_ItemCount.
		GameData.ActivGuardItems[GameData.ActivGuardItemCount] = itemid;
		GameData.ActivGuardItemCount++;
	}
	
	/// <summary>
	/// Sends the first button with this item id back to its library slot and closes the gap in the
	/// toolbar and in GameData's list.
	/// </summary>
	public void RemoveItemFromSlot(GameData.ItemMapID itemid)
	{
		if(m_ItemCount <= 0
			|| (int)itemid < 0)
		{
			return;
		}
		int indx = 0;
		foreach(GUIButtonItem but in m_Buttons)
		{
			if(but.m_ItemID == itemid)
			{
				GUIButtonItem item = but;
				item.SetPosition(item.m_transform.position);			
				int gid = (int)item.m_ItemID;
				// Uses the same library index remap as CreateItemLib: ids above 16 move down two
				// slots.
				if(gid > 16) gid-=2;
				item.SetScreenTargetPos(m_ItemLibSlots[gid]);
				m_Buttons.Remove(but);
				m_TravelButtonList.Add(item);
				break;
			}
			indx++;
		}
		
		// After the removal, each later button's list index is one lower than its slot; it snaps
		// to its old slot and then slides up one. With four items and slot 1 removed, the buttons
		// from slots 2 and 3 move to slots 1 and 2.
		for(int i = indx+1; i < m_ItemCount; i++)
		{
			((GUIButtonItem)m_Buttons[(i-1)]).SetScreenPosition(m_Slot[i]);
			((GUIButtonItem)m_Buttons[(i-1)]).SetScreenTargetPos(m_Slot[(i-1)]);
			GameData.ActivGuardItems[i-1] = GameData.ActivGuardItems[i];
		}
		m_ItemCount--;
		GameData.ActivGuardItemCount--;
	}
	
	public void UpdateLifeBar()
	{
		m_LifeNumber.SetNumber((int)m_Life);
	}
	
	public void LifeBarShow(bool isshow)
	{
	}
	
	/// <summary>
	/// Marks the controller's position in the scene view with an icon.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "System.tif");
	}
}
