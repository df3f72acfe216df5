/*
 * Runs one grid-based battle unit: Initialize spawns its helper visuals, path finder and state
 * machine, then Update calls UpdateAction every frame. UpdateAction runs the weak and poison
 * timers and the night sleep cycle, then ticks the nested Idle, Move, Attack, Freeze and Death
 * states. Around that tick it clears and rewrites the unit's cell in the shared GWUtility ground
 * or fly map, and other units find targets by reading those cells. Damage flows from DoAttack
 * through GetAttackValue into the victim's SetDamage, and EnemyDeath.Exit pays rewards and calls
 * DestroyMe. Upgrade, sale and wizard-buff methods change the same stat fields the states read.
 */
using UnityEngine;
using GridWorld;

/// <summary>
/// RequireComponent makes sure an AudioSource exists for Initialize to store in m_audio, which
/// plays the attack, death and upgrade clips.
/// </summary>
[RequireComponent (typeof(AudioSource))]
[AddComponentMenu("Game/Actor/ActionBase")]
public class ActionBase : EntityBase {

	#region Member Variables

	/// <summary>
	/// Node limit passed to BuildPathEx each time FindWay builds a path.
	/// </summary>
	protected const int		m_MaxNode = 200;
	public bool m_ShowShadow = true;
	/// <summary>
	/// Current width of the range disc while it grows after selection. SetSelect zeroes it and
	/// UpdateSelect raises it toward 2 * m_AttackDist.
	/// </summary>
	protected float		m_AttackAreaScale = 1.0f;
	/// <summary>
	/// Equals the number of PlayerGroupID values, Green through None (0x00 to 0x0c).
	/// </summary>
	public const int		MAX_PLAYER_GROUP = 13;
	/// <summary>
	/// None is also a group: CheckTarget and CanAttackTarget skip any actor whose group equals this
	/// one, so two actors both left at None never target each other.
	/// </summary>
	public PlayerGroupID	m_PlayerGroupID = PlayerGroupID.None;
	public CharacterTypeID	m_CharacterType	= CharacterTypeID.Soldier;
	public BattleTypeID		m_BattleType	= BattleTypeID.Melee;

	public GameData.ItemMapID m_SoldierType		= GameData.ItemMapID.NULL;
	public int		m_Lv		= 1;
	public int		m_LvMax		= 3;
	/// <summary>
	/// SetDamage ignores hits once this is at or below 0.1 and snaps it to 0 at or below 0.15.
	/// </summary>
	public float	m_Life		= 5;
	public float	m_MaxLife	= 5;
	public float	m_MoveSpeed	= 1;
	public float	m_TurnSpeed	= 100f;
	public float	m_Power		= 1;
	/// <summary>
	/// Scales the attack cooldown: EnemyAttack waits 1 / (m_AttackSpeed + m_Affects.m_attackSpeed)
	/// seconds between hits, so 0.3 with a zero bonus gives about 3.3 s.
	/// </summary>
	public float	m_AttackSpeed = 0.3f;
	/// <summary>
	/// Base values saved in Initialize, and in UpgradLevel if it runs first. UpgradLevel divides
	/// m_MoveSpeed by m_OriginalRunSpeed to set the run clip speed.
	/// </summary>
	protected float	m_OriginalAttSpeed = 0.3f;
	protected float m_OriginalRunSpeed = 1f;
	public float	m_AttackDist = 5;
	public float	m_SearchDist = 5;
	public int		m_Point		= 10;
	public int		m_Cost		= 10;
	/// <summary>
	/// Reward factor this actor hands to whatever it hits. The victim keeps it in m_MyPriceChange,
	/// and EnemyDeath.Exit multiplies m_Cost by it.
	/// </summary>
	public float	m_PriceChange = 1f;
	/// <summary>
	/// Factor from the most recent attacker. SetDamage copies into it only while it is above zero,
	/// but DoAttack writes it on every hit regardless.
	/// </summary>
	internal float	m_MyPriceChange = 1f;
	public float	m_WaterPriceChange = 1f;
	public float	m_Height	= 1.25f;
	/// <summary>
	/// Lowest y the unit sinks to on CanNotStandWater cells, except on cells marked m_UpToLand.
	/// </summary>
	public float	m_InWaterHeight	= -0.7f;
	public float	m_attackWait	= 0.6f;
	public int		m_FinderSize	= 1;
	public int		m_FinderGroup	= 2;
	public bool		m_IsBlock	= true;
	public bool		m_HasAnimation	= true;
	/// <summary>
	/// Set by each FindWay. While it is false, IsSearchPossible accepts every defense type.
	/// </summary>
	protected bool	m_HasWay	= true;


	public DefenseTypeID m_DefenseType;
	/// <summary>
	/// Saved in Initialize so UpdateMapData can restore it whenever the unit leaves water, where
	/// m_DefenseType becomes Waterforce.
	/// </summary>
	protected DefenseTypeID m_OldDefenseType;

	public SoldierLevelID	m_SoldierLevel;
	public EnemyID			m_enemyID;

	public RIDEID	m_RideID;

	public AITypeID			m_Ai;
	public AttackPossible	m_AttackPossible;
	public AttackPossible	m_SearchPossible;
	public WizardEffects	m_Affects;
	public PoisionData		m_Poision;

	public float	m_moveTolerance = 0.5f;
	/// <summary>
	/// Flat bonus that GetAttackValue adds to m_Power before the type weights are applied.
	/// </summary>
	internal float	m_WPower;
	public float	m_BodySize;
	/// <summary>
	/// Multiplied by deltaTime to form the turn step that LookAtTarget passes to RotateToTarget.
	/// </summary>
	protected float	m_RotSpeed	= 500f;
	/// <summary>
	/// Countdowns shared by the nested states. Each state reloads them in Enter or Execute and
	/// counts them down in Execute or Exit.
	/// </summary>
	protected float	m_AttackTimer = 0.3f;
	protected float	m_SearchTimer = 0.3f;

	/// <summary>
	/// Replaced in Initialize by the mesh material colour. Hit, time-stop and life-bar code restore
	/// the tint to it.
	/// </summary>
	protected Color m_OriginColor = new Color (0.5f, 0.5f, 0.5f);


	protected ActionBase	m_AttackTarget;
	protected Vector3		m_TargetPosition;
	/// <summary>
	/// Index into m_Spawner.m_TargetPosition of the waypoint being walked to. UpdateAction advances
	/// it on arrival.
	/// </summary>
	protected int			m_TargetIndex	= 0;
	/// <summary>
	/// Last actor passed to SetDamage. EnemyDeath.Exit reads it for kill statistics and building
	/// points. Poison ticks set it to the unit itself.
	/// </summary>
	protected ActionBase	m_DirectEnemy;
	protected string		m_aniName		= "idle1";

	public float			m_weakProbability = 0.3f;
	public float			m_weakTimeLength = 4f;
	public float			m_WeakPower = 1.3f;
	/// <summary>
	/// Damage multiplier while weak, and 1 otherwise. SetWeak sets it and UpdateWeak puts 1 back
	/// when the timer ends.
	/// </summary>
	protected float			m_WeakDamage = 1f;

	private float			m_attackedTimer = -1;

	/// <summary>
	/// Built in Initialize on the ground map or the fly map, depending on m_fly. Movement,
	/// rotation, path search and cleanup all go through it.
	/// </summary>
	protected GridWorld.PathFinder	m_finder;

	public bool	m_fly;
	public bool	m_Penetration;
	public bool	m_debug;
	/// <summary>
	/// Set by UpdateMapData each frame for ground units. EnemyDeath.Exit reads it for the
	/// water-kill count.
	/// </summary>
	protected bool	m_InWater;

	internal bool	m_IsSelected;

	internal BattleManager		m_BattleManager;
	internal EnemySpawner		m_Spawner;

	public UnityEngine.GameObject	m_BonusItem;
	public bool		m_AttackFlyPriority;


	public AudioClip						m_AttckSound;
	public AudioClip						m_DeathSound;
	public AudioClip						m_UpgradeSound;

	public Transform						m_AttackedEffect;
	public Transform						m_DeathEffect;
	public Transform						m_UpgradeEffect;

	public Transform						m_PoisionEffectPrefab;
	protected Transform 					m_PoisionEffect;

	public SleepEffects 					m_sleepEffects;
	public Transform						m_SleepEffectPrefab;
	protected Transform						m_SleepEffect;

	public Transform						m_WeakObject;
	protected Icon							m_Icon;

	public UpgradeScale						m_UpgradeScale;
	public int[] 							m_UpgradeCost;

	public Transform[]						m_UpgradModelPrefabs;

	public GameObject						m_LifeBarObj;	// 体力バープレハブの指定
	protected LifeBar						m_LifeBar;		// 体力バースクリプト
	protected bool							m_isShowLifebar;
	protected float							m_showLifeBarTimer;

	public Transform						m_ShadowObj;	// 影のオブジェクト
	protected Transform						m_Shadow;		// 影のトランスフォーム

	public Transform						m_AttackAreaPrefab;	// 攻撃範囲のオブジェクト
	protected Transform						m_AttackArea;		// 攻撃範囲のトランスフォーム

	public Transform						m_AttackAreaLightPrefab;	// 攻撃範囲のオブジェクト
	protected Transform						m_AttackAreaLight;		// 攻撃範囲のトランスフォーム
	/// <summary>
	/// Every renderer under the light disc. Initialize hides them all and SetSelect toggles them
	/// together.
	/// </summary>
	protected Renderer[]					m_AttackAreaRenderers;

	/// <summary>
	/// Set at the end of Initialize. Repeat Initialize calls return early, and UpgradLevel skips
	/// sound, effects and range rescaling while this is false.
	/// </summary>
	protected bool isIni = false;
	#endregion

	/// <summary>
	/// Created in Initialize. The nested states reach back into this object through it to switch
	/// state.
	/// </summary>
	protected StateMachine<ActionBase> m_state;

	#region MonoBehaviour

	protected bool	m_CanWeak	= false;
	protected bool	m_IsWeak	= false;
	protected float	m_WeakTimer	= 0f;
    internal int m_weakCounter;

	protected UnityEngine.AudioSource	m_audio = null;
	
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Hit effect instance. SetDamage spawns a new effect and tints the mesh only while this
	/// compares null, so a hit that lands while an effect still exists adds neither.
	/// </summary>
	protected Transform	m_damEffect;

	/// <summary>
	/// Uses the same truncated cell and the same ground-or-fly choice as UpdateMapData, so it looks
	/// at the cell this unit last registered.
	/// </summary>
	void OnDisable()
	{
		// オブジェクトが破壊される時にアクターマネージャーから削除する
		ActorManager.Inst.RemoveActor (this);

		// マップ情報よりリストから削除する
		int ix = (int)m_Transform.position.x;
		int iz = (int)m_Transform.position.z;

		GWUtility.MapData data = null;
		if( !m_fly )
		{
			data = GWUtility.Instance.GetData( ix, iz );
		}
		else
		{
			data = GWUtility.Instance.GetFlyData( ix, iz );
		}

		if( data == null )
		{
			return;
		}
		
		// Clears the cell only if this unit still holds it, because another unit may already have
		// written itself there.
		if (data.actor == this)
		{
			data.actor = null;
		}

	}

	// 初期化
	public virtual void Initialize () {

		// m_audio is refreshed on every call, even when the isIni guard below returns early.
		if (audio != null)
			m_audio = audio;

		if( isIni )
		{
			return;
		}
		
		// Serialized and CreateMesh run first because the colour capture, the animation start and
		// UpdateMesh below all depend on the mesh they set up.
		Serialized();
		CreateMesh ();
		m_OldDefenseType = m_DefenseType;

		if( m_ShadowObj != null )
		{
			// 影の表示
			Vector3 pos = m_Transform.position;
			pos.y = 0.01f;
			// The shadow starts turned 35 degrees and shifted by m_OffsetZ. From then on
			// UpdateShadow copies the unit's own rotation each frame.
			m_Shadow = (Transform)Instantiate( m_ShadowObj, pos, Quaternion.identity );
			m_Shadow.eulerAngles = new Vector3( 0, 35f, 0 );
			m_Shadow.Translate( 0, 0, m_OffsetZ );
			if( !m_ShowShadow )
			{
				m_Shadow.renderer.enabled = false;
			}
		}


		if( m_AttackAreaPrefab != null )
		{
			// 攻撃範囲の表示
			Vector3 pos = m_Transform.position;
			// The three ground overlays sit at y 0.01, 0.03 and 0.05, which keeps shadow, range
			// disc and light disc in a fixed stacking order.
			pos.y = 0.03f;
			m_AttackArea = (Transform)Instantiate( m_AttackAreaPrefab, pos, Quaternion.identity );
			m_AttackArea.renderer.enabled = false;

			// The disc scale is a diameter: m_AttackDist 5 gives 10 by 10.
			m_AttackArea.localScale = new Vector3( m_AttackDist * 2, 1.0f, m_AttackDist * 2 );
		}

		if( m_AttackAreaLightPrefab != null )
		{
			// 攻撃範囲の表示
			Vector3 pos = m_Transform.position;
			pos.y = 0.05f;
			m_AttackAreaLight = (Transform)Instantiate( m_AttackAreaLightPrefab, pos, Quaternion.identity );
			m_AttackAreaRenderers = m_AttackAreaLight.GetComponentsInChildren<Renderer>();
			for( int i = 0; i < m_AttackAreaRenderers.Length; i++ )
			{
				m_AttackAreaRenderers[i].enabled = false;
			}
		}

		if (m_MeshRenderer)
			m_OriginColor = m_MeshRenderer.material.color;
		
		if( m_WeakObject != null )
		{
			m_Icon = ((Transform)Instantiate( m_WeakObject, m_Transform.position, Quaternion.identity )).GetComponent< Icon >();
			m_Icon.Ini( m_Transform, 0.5f, m_Height + 0.1f );
			m_Icon.Show( false );
		}

		if( m_HasAnimation )
		{
			// アニメーションの開始
			StartAnimation();
		}
		
		// 攻撃速度が負だったら計算が狂うので強制的に0にする
		if (m_AttackSpeed <= 0)
		{
			// Using 0.01 rather than 0 keeps the EnemyAttack cooldown 1 / (m_AttackSpeed + bonus)
			// finite when the bonus is zero.
			m_AttackSpeed = 0.01f;
		}

		// デフォルトのステータスを保存しておく
		m_OriginalAttSpeed = m_AttackSpeed;
		m_OriginalRunSpeed = m_MoveSpeed;

		// パスファインダーを作成
		GridWorld.Map map;
		if( !m_fly )
		{
			map = GWUtility.Instance.m_map;
		}
		else
		{
			map = GWUtility.Instance.m_flymap;
		}
		
		// The finder receives the starting position, blocking flag, footprint size, group and
		// speed. Flying units path on the separate fly map.
		m_finder = new PathFinder( map, m_Transform.position.x, m_Transform.position.z, m_IsBlock, m_FinderSize, m_FinderGroup, m_MoveSpeed );


		// マップ情報に現在の自分を記録する
		UpdateMapData (this);
	

		// ライフバー作成
		if( m_LifeBarObj != null )
		{
			GameObject obj = (GameObject)Instantiate( m_LifeBarObj );
			m_LifeBar = obj.GetComponent< LifeBar >();
			m_LifeBar.Ini( m_Life, m_MaxLife, 1f / m_MaxLife, 0.075f );
			m_LifeBar.UpdateLife( m_Life, m_MaxLife );
			m_LifeBar.SetPosition( m_Transform.position, m_Height );
			m_LifeBar.Show( false );
		}

		// ステートをセットする
		m_state = new StateMachine<ActionBase> (this);
		// EnemyIdle.Enter uses m_finder, so the finder must exist before the machine gets its
		// first state.
		m_state.SetState(EnemyIdle.Inst);

		// プレイヤーならレベル制限を行う
		IniUpgradeLevel();
		
		// Starts the awake phase of the night sleep cycle: the unit first stays awake for
		// m_sleepPhaseTime, 20 s by default.
		m_sleepEffects.m_sleepTimer = m_sleepEffects.m_sleepPhaseTime;

		Vector3	effPos = m_Transform.position;
		effPos.y += m_Height;

		if( m_sleepEffects.m_canSleep)
		{
			// m_SleepEffect exists only when m_canSleep was true here, and SetSleepEffects
			// dereferences it.
			m_SleepEffect = (Transform)Instantiate( m_SleepEffectPrefab, effPos, Quaternion.identity );
			m_SleepEffect.renderer.enabled = false;
		}
		
		if( m_PoisionEffectPrefab != null)
		{
			Vector3 psEffPos = m_Transform.position;
			psEffPos.y += m_Height;
			m_PoisionEffect = (Transform)Instantiate( m_PoisionEffectPrefab, psEffPos, Quaternion.identity );
			m_PoisionEffect.renderer.enabled = false;
		}

		// ninu.cのレベルによって外見を変化させる
		UpdateMesh ();

		ActorManager.Inst.AddActor(this);
		isIni = true;
	}

	/// <summary>
	/// Caps the level only for units in the local player's group. Both checks run in order, so a
	/// missing BattleLv2 key gives 1 even if BattleLv3 is unlocked, and BattleLv3 alone missing
	/// gives 2.
	/// </summary>
	protected virtual void IniUpgradeLevel()
	{
		if( GameData.IsInitialized && m_PlayerGroupID == PlayerController.Inst.m_MyGroupID )
		{
			if( !GameData.IsUnlockKey( GameData.KeyID.BattleLv3 ) )
			{
				m_LvMax = 2;
			}

			if( !GameData.IsUnlockKey( GameData.KeyID.BattleLv2 ) )
			{
                    m_LvMax = 1;
			}
		}
	}

	/// <summary>
	/// A weaker effect cannot replace an active one: if weakness 1.3 is active, a new 1.1 is
	/// ignored, while 1.25 passes the 0.1 tolerance and replaces both power and timer.
	/// </summary>
	public virtual void SetWeak( float weaklength, float weakpower )
	{
		if( weakpower < m_WeakDamage - 0.1f && m_IsWeak )
		{
			return;
		}

		m_IsWeak = true;
		m_WeakTimer = weaklength;
		m_WeakDamage = weakpower;

		if( m_Icon != null )
		{
			m_Icon.Show( true );
		}
	}

	protected virtual void UpdateWeak()
	{
		// Counts the weak timer down by deltaTime. At zero it clears the state, resets the
		// multiplier to 1 and hides the icon.
		if( !m_IsWeak )
		{
			return;
		}

		if( m_WeakTimer > 0f )
		{
			m_WeakTimer -= Time.deltaTime;
		}

		if( m_WeakTimer <= 0f )
		{
			m_IsWeak = false;
			m_WeakDamage = 1f;
			
			if( m_Icon != null)
			{
				m_Icon.Show( false );
			}
		}
	}


	public virtual void SetPoision( float poisionlength, float poisionPhasetime, float damage )
	{
		// Follows the same 0.1 tolerance as SetWeak. An accepted call restarts both the total
		// timer and the tick timer, and damage above 150 is clamped.
		if( damage < m_Poision.damage - 0.1f && m_Poision.m_isPoision)
		{
			return;
		}

		m_Poision.m_isPoision = true;

		m_Poision.m_PoisionLength = poisionlength;
		m_Poision.Timer = poisionlength;
		m_Poision.m_PoisionPhaseTime = poisionPhasetime;
		m_Poision.m_PoisionTimer = poisionPhasetime;
		m_Poision.damage = damage;
		if( m_Poision.damage > 150 )
		{
			
			m_Poision.damage = 150;
		}
		if( m_PoisionEffect != null )
		{
			m_PoisionEffect.renderer.enabled = true;
		}
			
	}
	protected virtual void UpdatePoision()
	{
		// Poison can be marked active by SetPoision even when m_canBePoisioned is false, but it
		// then never ticks or expires here.
		if( !m_Poision.m_isPoision || !m_Poision.m_canBePoisioned)
		{
			return;
		}

		if( m_Poision.m_PoisionTimer > 0f)
		{
			m_Poision.m_PoisionTimer -= Time.deltaTime;
		}

		if( m_Poision.m_PoisionTimer <= 0f)
		{
			m_Poision.m_PoisionTimer = m_Poision.m_PoisionPhaseTime;
			// Damage scales with max life: m_MaxLife 50 and damage 0.02 deal 1 every
			// m_PoisionPhaseTime seconds. It goes through SetDamage, so the weak multiplier also
			// applies.
			float tmpdamage = (m_MaxLife) * (m_Poision.damage);
			
			SetDamage( this, tmpdamage );
		}

		if( m_Poision.Timer > 0f)
		{
			m_Poision.Timer -= Time.deltaTime;
		}
		
		if( m_Poision.Timer <= 0f)
		{
			m_Poision.Timer = 0;
			m_Poision.m_isPoision = false;
			if( m_PoisionEffect != null )
			{
				m_PoisionEffect.renderer.enabled = false;
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
		UpdateAction();
	}


	protected virtual void StartAnimation()
	{
		// Play starts idle1 at once, with no crossfade, for the first frame after initialization.
		if( m_HasAnimation )
		{
			m_Animator.Play( "idle1" );
			m_aniName = "idle1";
		}
	}

	protected virtual void PlayIdle()
	{
		if( m_HasAnimation )
		{
			// The name sleep is recorded even when no sleep clip exists, so UpgradLevel later
			// looks up and replays that name.
			if( m_sleepEffects.m_IsSleep )
			{
				if( m_Animator["sleep"] != null)
				{
					m_Animator.CrossFade( "sleep" );
				}
				m_aniName = "sleep";
			}
			else
			{
				m_Animator.CrossFade( "idle1" );
				m_aniName = "idle1";
			}
		}
	}

	protected virtual void PlayAttack()
	{
		if( m_HasAnimation )
		{
			// Stopping first makes the crossfade restart the attack clip instead of continuing it.
			if( m_Animator.IsPlaying( "attack") )
			{
				m_Animator.Stop();
			}
			m_Animator.CrossFade( "attack" );
			m_aniName = "attack";
		}
	}

	// 行動メイン関数
	protected virtual void UpdateAction()
	{
		// Only living units are held by the game-state and time-stop checks. A dead unit keeps
		// running, so EnemyDeath can finish and destroy it in any state.
		if( m_Life > 0 )
		{
			if( !GameManager.IsState( GameManager.MAIN.Instance ) )
			{
				return;
			}
			else
			{
				// Time stop freezes every group except the local player's and tints them light
				// blue. Freeze.Enter also stops the animator.
				if( PlayerController.Inst.m_IsTimeStop && m_PlayerGroupID != PlayerController.Inst.m_MyGroupID )
				{
					// タイムストップ中
					if( !m_state.IsState(Freeze.Inst) )
					{
						m_state.SetState(Freeze.Inst);
						m_MeshRenderer.material.color = new Color( 0.5f, 0.8f, 1.0f );
						m_Animator.Stop();
					}
					return;
				}
				else
				{
					if( m_state.IsState(Freeze.Inst) )
					{
						// Leaving the freeze skips the rest of that frame. The previous state
						// resumes on the next update.
						m_state.RevertToPreviousState();
						m_MeshRenderer.material.color = m_OriginColor;
						return;
					}
				}
			}
		}

		// The night sleep cycle runs only for guards that can sleep and carry no wizard buff.
		// AddWizardAffect wakes a sleeper, and while m_Affected is set the cycle stays paused.
		if( PlayerController.Inst.m_NightPlayMode && m_sleepEffects.m_canSleep && m_Ai == AITypeID.BasicGuard && !m_Affects.m_Affected && GameManager.IsState( GameManager.MAIN.Instance ) )
		{
			// Awake phase: the timer counts down from m_sleepPhaseTime, then reloads with
			// m_sleepLength, 5 s by default, for the sleep phase.
			if(m_sleepEffects.m_sleepTimer > 0f && !m_sleepEffects.m_IsSleep)
			{
				m_sleepEffects.m_sleepTimer -= Time.deltaTime;
				if(m_sleepEffects.m_sleepTimer <=0f)
				{
					m_sleepEffects.m_sleepTimer = m_sleepEffects.m_sleepLength;
					m_sleepEffects.m_IsSleep = true;
					SetSleepEffects( true );
				}
			}
			else if( m_sleepEffects.m_IsSleep )
			{
				m_sleepEffects.m_sleepTimer -= Time.deltaTime;
				if(m_sleepEffects.m_sleepTimer <=0f)
				{
					// The timer is set to -1 here, but SetSleepEffects(false) then resets it to
					// m_sleepPhaseTime, which starts the next awake phase.
					m_sleepEffects.m_sleepTimer = -1;
					m_sleepEffects.m_IsSleep = false;
					SetSleepEffects( false );
				}
			}
		}

		// 動作処理
		UpdateWeak();
		// Poison runs before the state tick, so a lethal tick switches to EnemyDeath in the same
		// frame.
		UpdatePoision();

		// マップ情報に自分が居た痕跡を完全に消すため、一度マップ情報から削除する
		UpdateMapData( null );

		// 行動各処理
		m_state.UpdateState();
		// Both the state tick and the finder can move m_Transform. That is why the cell entry was
		// cleared before them and is written again after them.
		m_finder.Update();

		// マップ情報に現在の自分を記録する
		UpdateMapData (this);

		// ninu.cのレベルによって外見を変化させる
		UpdateMesh ();

		// 選択していたら攻撃範囲を更新する
		UpdateSelect();


		// 毒の位置更新
		if( m_PoisionEffect != null)
		{
			Vector3 top = m_Transform.position;
			top.y += m_Height;
			m_PoisionEffect.position = top;
		}


		// 影の位置更新
		UpdateShadow();

		// ライフバー更新
		if( m_LifeBar != null )
		{
			m_LifeBar.SetPosition( m_Transform.position, m_Height );
			
			// The bar stays visible for 2 s after the last hit. When the timer ends, the hit tint
			// is undone, or the freeze tint is kept during time stop.
			if( m_isShowLifebar )
			{
				m_showLifeBarTimer -= Time.deltaTime;
				if( m_showLifeBarTimer <= 0 )
				{
					m_showLifeBarTimer = 0f;
					m_isShowLifebar = false;
					if( PlayerController.Inst.m_IsTimeStop )
					{
						m_MeshRenderer.material.color = new Color( 0.5f, 0.8f, 1.0f );
					}
					else
					{
						m_MeshRenderer.material.color = m_OriginColor;
					}
				}
			}
			
			m_LifeBar.Show( m_isShowLifebar );
		}

		// Waypoint following applies only to spawned units. After the last waypoint,
		// m_TargetPosition keeps its final value.
		if( m_Spawner == null )
			return;

		if( m_TargetIndex >= m_Spawner.m_TargetPosition.Length ) 
			return;
		
		Vector3 tmpPos	= m_Transform.position;
		tmpPos.y = 0f;
		
		Vector3 targetPos	= m_Spawner.m_TargetPosition[m_TargetIndex];
		targetPos.y = 0f;
		
		// Arrival is checked on the ground plane. With m_moveTolerance 0.5, a unit 0.4 away
		// switches to the next waypoint.
		if( Vector3.Distance( tmpPos, targetPos) < m_moveTolerance )
		{
			m_TargetIndex ++;
			if( m_TargetIndex < m_Spawner.m_TargetPosition.Length )
			{
				m_TargetPosition = m_Spawner.m_TargetPosition[m_TargetIndex];
			}
		}
	}

	/// <summary>
	/// Counts m_attackedTimer down and restores the tint when it reaches zero. The timer stays at
	/// -1 when idle.
	/// </summary>
	void UpdateAttacked()
	{
		if (m_attackedTimer > 0) {
			m_attackedTimer -= Time.deltaTime;
			if( m_attackedTimer <= 0)
			{
				m_attackedTimer = -1;
				if( PlayerController.Inst.m_IsTimeStop )
				{
					m_MeshRenderer.material.color = new Color( 0.5f, 0.8f, 1.0f );
				}
				else
				{
					m_MeshRenderer.material.color = m_OriginColor;
				}
			}
		}
	}

	protected virtual void UpdateShadow()
	{
		// Follows the unit each frame at y 0.01, copying its full rotation before the m_OffsetZ
		// shift.
		if( m_ShadowObj != null )
		{
			// 影の表示
			Vector3 pos = m_Transform.position;
			pos.y = 0.01f;
			m_Shadow.position = pos;
			m_Shadow.eulerAngles = m_Transform.eulerAngles;
			m_Shadow.Translate( 0, 0, m_OffsetZ );
		}
	}

	// マップ情報を更新する
	protected virtual void UpdateMapData ( ActionBase actor )
	{
		// マップ情報に自分が居た痕跡を登録する
		int ix = (int)m_Transform.position.x;
		int iz = (int)m_Transform.position.z;

		// A null actor removes this unit from its cell, and only if it owns the cell. A non-null
		// actor overwrites the cell and, for ground units, also runs the water logic below. Cells
		// use truncated x and z.
		GWUtility.MapData data = m_fly ? GWUtility.Instance.GetFlyData( ix, iz ) : GWUtility.Instance.GetData( ix, iz );
		
		if( data == null )
		{
			return;
		}
		
		if( actor == null )
		{
			if (data.actor == this)
			{
				data.actor = null;
			}
		}
		else
		{
			data.actor = actor;
		}

		// Flying units and removal calls skip the height and defense changes.
		if( m_fly || actor == null )
		{
			return;
		}

		// 水上判定
		Vector3 pos = m_Transform.position;
		if( data.fieldtype != GWUtility.MapData.FieldTypeID.CanNotStandWater)
		{
			// On land the unit rises 3 units per second back to y 0. At 0.02 s per frame it climbs
			// 0.06 per frame from the water depth.
			pos.y += 3f * Time.deltaTime;
			if( pos.y > 0 )
			{
				pos.y = 0;
			}

			m_Transform.position = pos;
			m_InWater = false;

			m_DefenseType = m_OldDefenseType;
			if( m_Shadow != null && m_ShowShadow)
			{
				m_Shadow.renderer.enabled = true;
			}
		}
		else
		{
			// 水上
			m_InWater = true;
			// Any water cell makes the unit Waterforce, so attackers use their Water weight and
			// need m_AttackPossible.Water to hit it.
			m_DefenseType = DefenseTypeID.Waterforce;

			if( m_Shadow != null)
			{
				m_Shadow.renderer.enabled = false;
			}

			if (!data.m_UpToLand)
			{
				if( data.m_DownToWater)
				{
					// Sinking runs at 0.3 per second on m_DownToWater cells and 0.6 elsewhere,
					// clamped at m_InWaterHeight, so reaching -0.7 at 0.6 per second takes a
					// little over a second.
					pos.y -= 0.3f * Time.deltaTime;
				}
				else
				{
					pos.y -= 0.6f * Time.deltaTime;
				}

				if( pos.y < m_InWaterHeight )
				{
					pos.y = m_InWaterHeight;
				}
			}
			else
			{
				// On m_UpToLand water cells the unit rises at 0.5 per second, capped at -0.1, so
				// it meets the 3 per second land rise near the surface.
				pos.y += 0.5f * Time.deltaTime;
				if( pos.y > -0.1f )
				{
					pos.y = -0.1f;
				}
			}


			m_Transform.position = pos;
		}
	}

	public void SetGroup( PlayerGroupID group )
	{
		// Only changes the group used in targeting and reward checks. It does not touch the finder
		// group given at initialization.
		m_PlayerGroupID = group;
	}
	
	public virtual void SetRideType(int val){}

	// ターゲットの方を向く
	protected virtual void LookAtTarget()
	{
		if( m_AttackTarget == null )
		{
			return;
		}

		// The turn is limited per frame to m_RotSpeed * deltaTime, 10 at 500 and 0.02 s.
		float rotY = m_finder.RotateToTarget( GWUtility.VectorToFloat( m_Transform.position ), GWUtility.VectorToFloat( m_AttackTarget.m_Transform.position ), m_Transform.eulerAngles.y, m_RotSpeed * Time.deltaTime );
		m_Transform.eulerAngles = new Vector3( 0, rotY, 0 );
	}

	// ダメージ処理
	public virtual void SetDamage( ActionBase actor, float damage )
	{
		// Dead or nearly dead units ignore further hits, so a killing blow fires the death effects
		// only once.
		if( m_Life <= 0.1f )
		{
			return;
		}

		if( actor != null )
		{
			// Once m_MyPriceChange is zero or below, hits here no longer update it.
			if( m_MyPriceChange > 0 )
				m_MyPriceChange = actor.m_PriceChange;
		}

		if( m_AttackedEffect != null && m_damEffect == null)
		{
			Vector3 pos = m_Transform.position;
			pos.y += 0.5f;
			m_damEffect = (Transform)Instantiate( m_AttackedEffect, pos, Quaternion.identity );
			if( !PlayerController.Inst.m_IsTimeStop )
			{
				// The hit tint raises red to 1 and keeps green and blue at least 0.5. The default
				// grey (0.5, 0.5, 0.5) becomes (1, 0.5, 0.5).
				float green = m_OriginColor.g - 0.5f;
				if( green < 0.5f ) green = 0.5f;
				
				float blue = m_OriginColor.b - 0.5f;
				if( blue < 0.5f ) blue = 0.5f;
				
				
				m_MeshRenderer.material.color = new Color( 1.0f, green, blue ); 
			}
		}
		
		m_DirectEnemy = actor;
		// While weak, damage 2 with multiplier 1.3 removes 2.6, so life 5 drops to 2.4.
		float val = 1f;
		if( m_IsWeak )
		{
			val = m_WeakDamage;
		}

		m_Life -= damage * val;
		if( m_Life <= 0.15f )
		{
			m_Life = 0;
		}


		if( m_LifeBar != null )
		{
			// Every hit shows the bar again and restarts its 2 s timer in UpdateAction.
			m_LifeBar.UpdateLife( m_Life, m_MaxLife );
			m_isShowLifebar = true;
			m_showLifeBarTimer = 2f;
		}

		if( m_Life <= 0 )
		{
			// やられた処理にステートを移す
			if( (m_DeathSound != null) && GameData.EnableSound )
				m_audio.PlayOneShot(m_DeathSound);

			if( m_DeathEffect != null)
			{
				Vector3 pos = m_Transform.position;
				pos.y += 0.1f;
				Instantiate( m_DeathEffect, pos, Quaternion.identity );
			}

			// The rest of the death sequence, including rewards and destruction, runs in the
			// EnemyDeath state.
			m_state.SetState(EnemyDeath.Inst);
		}
		else
		{
			// ヒットモーション
			if( m_HasAnimation && !PlayerController.Inst.m_IsTimeStop)
			{
				// Only flying units blend a hurt clip. Ground units keep their current animation
				// when hit.
				if( m_fly)
				{
					m_Animator.Blend("hurt");
				}
			}
		}
	}

	protected void SetSleepEffects( bool issleep )
	{
		// Falling asleep relies on m_IsSleep already being true so that PlayIdle picks the sleep
		// clip. Waking also restarts the awake phase.
		if( issleep )
		{
			m_SleepEffect.renderer.enabled = true;
			PlayIdle();
		}
		else
		{
			PlayIdle();
			m_SleepEffect.renderer.enabled = false;
			m_sleepEffects.m_sleepTimer = m_sleepEffects.m_sleepPhaseTime;
			m_sleepEffects.m_IsSleep = false;

		}
	}

	// 選択した時の処理
	public ActionBase SetSelect( bool select )
	{
		// Selecting again while already selected keeps the current disc width. A new selection
		// restarts the grow animation from zero.
		if( m_IsSelected != select && select )
		{
			m_AttackAreaScale = 0f;
		}

		m_IsSelected = select;

		if( select )
		{
			// Uses m_AttackArea, which Initialize creates only when m_AttackAreaPrefab is set.
			m_AttackArea.renderer.enabled = true;
			if( m_AttackAreaLightPrefab != null)
			{
				for( int i = 0; i < m_AttackAreaRenderers.Length; i++ )
				{
					m_AttackAreaRenderers[i].enabled = true;
				}
			}
		}
		else
		{
			m_AttackArea.renderer.enabled = false;
			if( m_AttackAreaLightPrefab != null)
			{
				for( int i = 0; i < m_AttackAreaRenderers.Length; i++ )
				{
					m_AttackAreaRenderers[i].enabled = false;
				}
			}
		}

		// Returns the unit itself, so callers can select and keep the reference in one step.
		return this;
	}

	public void UpdateSelect()
	{
		if( !m_IsSelected )
		{
			return;
		}

		// The disc grows 40 units per second up to 2 * m_AttackDist. For distance 5 it reaches 10
		// in 0.25 s, then this method returns without setting the scale.
		if( m_AttackAreaScale < m_AttackDist * 2 )
		{
			m_AttackAreaScale += 40f * Time.deltaTime;
			if( m_AttackAreaScale >= m_AttackDist * 2 )
			{
				m_AttackAreaScale = m_AttackDist * 2;
			}
		}
		else
		{
			return;
		}

		m_AttackArea.localScale = new Vector3( m_AttackAreaScale, 1.0f, m_AttackAreaScale );

	}
	#endregion

	public override void DestroyMe()
	{
		// Each helper is destroyed only when its prefab or flag was set. These are the same
		// conditions under which Initialize created it.
		if( m_ShadowObj != null)
		{
			Destroy( m_Shadow.gameObject );
		}
		
		if( m_SleepEffect != null)
		{
			Destroy( m_SleepEffect.gameObject );
		}

		if( m_PoisionEffect != null)
		{
			Destroy( m_PoisionEffect.gameObject );
		}

		if( m_AttackAreaPrefab != null)
		{
			Destroy( m_AttackArea.gameObject );
		}

		if( m_AttackAreaLightPrefab != null)
		{
			Destroy( m_AttackAreaLight.gameObject );
		}

		if( m_WeakObject != null)
		{
			Destroy( m_Icon.gameObject );
		}

		if( m_finder != null)
		{
			// The finder's reserved space is kept when the unit dies or is sold on a GuardPosition
			// cell, and released everywhere else.
			bool vanish = true;
			int ix = (int)m_Transform.position.x;
			int iz = (int)m_Transform.position.z;
			
			GWUtility.MapData data = GWUtility.Instance.GetData( ix, iz );
			if( data != null)
			{
				if( data.fieldtype == GWUtility.MapData.FieldTypeID.GuardPosition)
				{
					vanish = false;
				}
			}
			m_finder.Clear( vanish );
		}

		// Removes this unit from its ground or fly cell before the base class tears the object
		// down.
		UpdateMapData( null );

		if( m_LifeBar != null)
		{
			Destroy( m_LifeBar.gameObject );
		}
		
		base.DestroyMe ();
	}

	public void SetTargetPos( Vector3 pos )
	{
		// Only sets the destination. FindWay reads it the next time a path is searched.
		m_TargetPosition = pos;
	}

	public void SetState( State<ActionBase> state )
	{
		m_state.SetState( state );
	}

	#region State
	// 待機状態
	public class EnemyIdle : State<ActionBase>
	{
		/// <summary>
		/// Each state is a single shared instance used by every unit, so states keep no fields and
		/// read and write everything through t.
		/// </summary>
		public static EnemyIdle Inst = new EnemyIdle();
		
		public override bool Enter( ActionBase t )
		{
			// Enter either switches straight to attack or halts the finder. Its return value goes
			// to the unshown StateMachine.
			t.PlayIdle();
			
			// ターゲットを見つける
			if( t.FindTarget() )
			{
				// ターゲットが見つかったので攻撃モードへ
				t.m_state.SetState(EnemyAttack.Inst);
				return true;
			}
			else
			{
				// ターゲットが見つからなかったら待機している
				t.m_finder.SetMoving( false );
				return false;
			}
		}
		
		public override bool Execute( ActionBase t )
		{
			// BasicGuard units never search for a path. They only retarget through Enter and
			// FindTarget.
			if( t.m_Ai == AITypeID.BasicGuard )
			{
				t.m_SearchTimer = 0.5f;
				return false;
			}

			// 目的地まで遠回りする道を探し出し、即座に移動に移る
			bool findWay = t.FindWay();
			if( findWay )
			{
				// 道が見つかったら移動処理に移る
				t.m_state.SetState(EnemyMove.Inst);
				return true;
			}
			else
			{
				// 道を見つけられなかったら1秒待ってから再チャレンジ
				t.m_SearchTimer = 1f;
				return false;
			}
		}
		
		public override bool Exit( ActionBase t )
		{
			// Counts m_SearchTimer down once per call. Execute sets it to 0.5 s or 1 s.
			if( t.m_SearchTimer > 0f )
			{
				t.m_SearchTimer -= Time.deltaTime;
			}
			if( t.m_SearchTimer <= 0 )
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}
	
	// 移動状態
	public class EnemyMove : State<ActionBase>
	{
		public static EnemyMove Inst = new EnemyMove();
		
		public override bool Enter( ActionBase t )
		{
			// 移動アニメーション開始
			if( t.m_finder.NodesCount > 0 && t.m_HasAnimation )
			{
				t.m_Animator.CrossFade( "run" );
				t.m_aniName = "run";
			}
			t.m_finder.SetMoving( true );
			// The re-check interval shrinks with speed: m_MoveSpeed 2 re-plans every 0.5 s, and
			// 0.5 every 2 s.
			t.m_SearchTimer = 1f / t.m_MoveSpeed;
			t.m_AttackTimer	= t.m_AttackSpeed;

			return false;
		}
		
		// 歩いている
		public override bool Execute( ActionBase t )
		{
			// 目的地へ移動する
			bool isFinish = t.MoveToTarget();
			// The unit re-plans when it arrives, when the timer runs out, or when its path is
			// empty and no spawner waypoint is left. It tries a target first, then a path, then
			// falls back to Idle.
			if( t.m_SearchTimer > 0f )
			{
				t.m_SearchTimer -= Time.deltaTime;
			}
			// もし、目的地についたか、移動時間が0になったらなら索敵処理へ
			if( isFinish || t.m_SearchTimer <= 0 || (t.m_finder.NodesCount == 0 && 
			    (t.m_Spawner == null || t.m_TargetIndex >= t.m_Spawner.m_TargetPosition.Length)) )
			{
				// まずは敵を探す
				bool findTarget = t.FindTarget();
				
				// 敵が見つかったら移動終了して攻撃状態に移行する
				if( findTarget )
				{
					t.m_state.SetState( EnemyAttack.Inst );
					return true;
				}
				else
				{
					// 敵が見つかっていないなら進む道が無いか調べる
					bool findWay = t.FindWay();
					// 道が無かった
					if( !findWay )
					{
						// 待機状態へ移行する
						t.m_state.SetState(EnemyIdle.Inst);
						return true;
					}
					else
					{
						// 道が見つかったので少し後に再度チェック
						t.m_SearchTimer =  1f / t.m_MoveSpeed;
					}
				}
			}
			return true;
		}
		
		public override bool Exit( ActionBase t )
		{
			return true;
		}
	}

	public class Freeze : State<ActionBase>
	{
		public static Freeze Inst = new Freeze();
		
		/// <summary>
		/// Stops the animator and does nothing else. UpdateAction handles leaving this state and
		/// restoring colour.
		/// </summary>
		public override bool Enter( ActionBase t )
		{
			t.m_Animator.Stop();
			return false;
		}
		
		public override bool Execute( ActionBase t )
		{
			return true;
		}
		
		public override bool Exit( ActionBase t )
		{
			return true;
		}
	}

	// 攻撃状態
	public class EnemyAttack : State<ActionBase>
	{
		public static EnemyAttack Inst = new EnemyAttack();
		
		public override bool Enter( ActionBase t )
		{
			// 攻撃アニメーション開始
			if( t.m_AttackTarget != null && t.m_HasAnimation)
			{
				t.PlayAttack();
			}
			
			// The first strike waits m_attackWait, 0.6 s by default, after which the cooldown is
			// derived from attack speed.
			t.m_AttackTimer	= t.m_attackWait;
			
			return false;
		}
		
		// エネミーを攻撃する
		public override bool Execute( ActionBase t )
		{
			// The unit turns toward the target every frame, even during the cooldown.
			t.LookAtTarget();

			if( t.m_AttackTimer > 0f)
			{
				t.m_AttackTimer -= Time.deltaTime;
			}

			if( t.m_AttackTimer > 0f )
			{
				return true;
			}
			else
			{
				t.m_finder.SetMoving( false );
				t.DoAttack();
				// With m_AttackSpeed 0.3 and a wizard bonus of 0.1, the next attack comes 2.5 s
				// later.
				t.m_AttackTimer	= 1f / (t.m_AttackSpeed + t.m_Affects.m_attackSpeed);
				
			}
			
			return false;
		}
		
		// 移動状態へ移行、もしくは続ける
		public override bool Exit( ActionBase t )
		{
			// Idle plays once the attack clip has ended, so the unit does not freeze on the clip's
			// last frame.
			if(t.m_HasAnimation && !t.m_Animator.IsPlaying( "attack" ) )
			{
				t.PlayIdle();
			}

			// The cooldown is also decremented here, and retargeting happens only when it reaches
			// zero. A unit that finds no target drops back to Idle.
			if( t.m_AttackTimer > 0f )
			{
				t.m_AttackTimer -= Time.deltaTime;
			}

			// 攻撃のクールダウンが解除されたらエネミーを探し直す
			if( t.m_AttackTimer <= 0f )
			{
				// 別なエネミーがいたら攻撃対象を変更する
				bool findTarget = t.FindTarget();
				if( !findTarget )
				{
					// エネミーが見つからなかったら待機状態へ移行
					t.m_state.SetState(EnemyIdle.Inst);
					return true;
				}
				else
				{
					return false;
				}
			}
			// 攻撃のクールダウン中なら次回も実行する
			else
			{
				return true;
			}
		}	
	}

	public class EnemyDeath : State<ActionBase>
	{
		public static EnemyDeath Inst = new EnemyDeath();
		
		/// <summary>
		/// Movement is set on and then the finder is cleared with release true, so the corpse frees
		/// its space for the 0.5 s before Exit destroys it.
		/// </summary>
		public override bool Enter( ActionBase t )
		{
			if( t.m_HasAnimation )
			{
				t.m_Animator.CrossFade( "fail" );
			}
			t.m_SearchTimer = 0.5f;
			t.m_finder.SetMoving( true );
			t.m_finder.Clear( true );
			return false;
		}
		
		public override bool Execute( ActionBase t )
		{
			if( t.m_SearchTimer > 0f)
			{
				t.m_SearchTimer -= Time.deltaTime;
			}
			if( t.m_SearchTimer <= 0 )
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		
		public override bool Exit( ActionBase t )
		{
			// Rewards apply only to units outside the local player's group. Player units still run
			// the removal steps below.
			if( t.m_PlayerGroupID != PlayerController.Inst.m_MyGroupID )
			{
				// A killed enemy drops its bonus item (the meat pickup) where it fell.
				if( t.m_BonusItem != null ) Instantiate( t.m_BonusItem, t.m_Transform.position, Quaternion.identity );

				// With cost 10 and a last-attacker factor of 1.5 the reward is 15. At night with
				// m_NightPlayMeatChange 0.2, (int)(15 * 0.2) = 3 is subtracted, leaving 12.
				int val = (int)(t.m_Cost * t.m_MyPriceChange);
				// ナイトバトルの時はポイントを減らす
				if( PlayerController.Inst.m_NightPlayMode )
				{
					val -= (int)( val * PlayerController.Inst.m_NightPlayMeatChange );
				}

				// Kill statistics count only when some reward remains. The building bonus below
				// does not depend on it.
				if( val > 0 )
				{
					// お金をもらう
					PlayerController.Inst.UpdateMeat( t, val );
					PlayerController.Inst.UpdateScore( val );

					if( t.m_DirectEnemy != null && t.m_DirectEnemy.m_SoldierType == GameData.ItemMapID.Melee)
					{
						PlayerController.Inst.m_AData.MeleeKill ++;
					}

					if( t.m_DirectEnemy != null && t.m_DirectEnemy.m_SoldierType == GameData.ItemMapID.LongRange )
					{
						PlayerController.Inst.m_AData.ArrowKill ++;
					}

					if( t.m_DirectEnemy != null && 
					   	( t.m_DirectEnemy.m_SoldierType == GameData.ItemMapID.Frog ||
						  t.m_DirectEnemy.m_SoldierType == GameData.ItemMapID.Wolf ||
						  t.m_DirectEnemy.m_SoldierType == GameData.ItemMapID.Fly ||
						  t.m_DirectEnemy.m_SoldierType == GameData.ItemMapID.BeastMaster) )
					{
						PlayerController.Inst.m_AData.BeastKill ++;
					}

					if( t.m_DirectEnemy != null && t.m_DirectEnemy.m_SoldierType == GameData.ItemMapID.Spear && t.m_InWater == true)
					{
						PlayerController.Inst.m_AData.WaterKill ++;
					}

					if( t.m_DirectEnemy != null && t.m_DirectEnemy.m_SoldierType == GameData.ItemMapID.Giant )
					{
						PlayerController.Inst.m_AData.GaintKill ++;
					}

					if( t.m_DirectEnemy != null && t.m_DirectEnemy.m_SoldierType == GameData.ItemMapID.DragonWarrior )
					{
						PlayerController.Inst.m_AData.DragonWarriorKill ++;
					}

					if( t.m_DirectEnemy != null && t.m_DirectEnemy.m_SoldierType == GameData.ItemMapID.Dark )
					{
						PlayerController.Inst.m_AData.DarkKill ++;
					}

					PlayerController.Inst.m_AData.TotalKilled ++;

					if( t.m_enemyID == EnemyID.Fly3 ) PlayerController.Inst.m_AData.Fly3Killed ++;
					if( t.m_enemyID == EnemyID.Boss1 ) PlayerController.Inst.m_AData.Boss1Killed ++;
					if( t.m_enemyID == EnemyID.Boss2 ) PlayerController.Inst.m_AData.Boss2Killed ++;
					if( t.m_enemyID == EnemyID.Boss3 ) PlayerController.Inst.m_AData.Boss3Killed ++;
					if( t.m_enemyID == EnemyID.Boss4 ) PlayerController.Inst.m_AData.Boss4Killed ++;
				}


				// A kill made by a building adds points by enemy rank: Basic 1, Middle 5, Fly 5,
				// Boss 50.
				if( t.m_DirectEnemy != null && t.m_DirectEnemy.m_CharacterType == CharacterTypeID.Building)
				{
					int addPoint = 0;
					if( t.m_SoldierLevel == SoldierLevelID.Basic )
					{
						addPoint = 1;
					}
					else if ( t.m_SoldierLevel == SoldierLevelID.Middle)
					{
						addPoint = 5;
					}
					else if ( t.m_SoldierLevel == SoldierLevelID.Boss)
					{
						addPoint = 50;
					}
					else if ( t.m_SoldierLevel == SoldierLevelID.Fly)
					{
						addPoint = 5;
					}

					PlayerController.Inst.m_SubPoint += addPoint;
					Debug.Log("destroy by building");
				}
			}


			// 削除処理
			t.DestroyMe();
			
			// カウントを減らす
			if( t.m_BattleManager != null )
			{
				// Runs after DestroyMe and only for units linked to a BattleManager.
				t.m_BattleManager.RemoveEnemy();
			}
			
			return true;
		}
	}

	#endregion

	/// <summary>
	/// Scans square rings of growing radius up to ceil(m_SearchDist), on the fly map first and the
	/// ground map second. It stops at the first valid cell in a ring, so it picks by ring order and
	/// not by the lowest cost within the ring.
	/// </summary>
	protected virtual bool SearchTarget()
	{
		// 攻撃対象の情報をクリアする
		ActionBase bestTarget = null;
		m_AttackTarget = null;
		
		// 自身の位置をInteger型で取得
		int ix	= (int)m_Transform.position.x;
		int iz	= (int)m_Transform.position.z;
		int dist =Mathf.CeilToInt( m_SearchDist );
		float bestDist = -1f;
		
		// 空中・地上の順番に敵を探す
		for( int k = 1; k >= 0; k -- )
		{
			// Fly and ground layers each start fresh. Only one value, the last CheckTarget cost,
			// is compared against bestDist.
			float val = -1f;
			bool found = false;
			// １メモリずつ、検索対象の最大値まで探す
			for( int i = 1; i < dist + 1 && !found; i ++ )
			{
				// 縦軸・横軸に指定距離分のメモリを検索する
				for( int j = -1; j < 2; j += 1 )
				{
					if( j == 0 )
					{
						continue;
					}
					// The four axis cells at radius i are checked first: for i 2, that is (+2,0),
					// (0,+2), (-2,0) and (0,-2) from the unit's cell.
					val = CheckTarget( ix + i * j, iz, k );
					if( val > 0 )
					{
						found = true;
						break;
					}
					val = CheckTarget( ix, iz + i * j, k );
					if( val > 0 )
					{
						found = true;
						break;
					}
				}
				// 検索対象の横幅で、かつ対角線状の上から順にマスを検索する
				for( int ii = 1; ii < i + 1 && !found; ii ++ )
				{
					for( int j = -1; j < 2; j ++ )
					{
						if( j == 0 )
						{
							continue;
						}
						// For each offset ii below i, eight edge cells are checked. At ii equal to
						// i, the four corners are checked. Together with the axis cells this
						// covers all 8 * i cells of ring i, 16 for radius 2.
						if( ii != i )
						{
							val = CheckTarget( ix + i * j, iz + ii * j, k );
							if( val > 0 )
							{
								found = true;
								break;
							}
							val = CheckTarget( ix + ii * j, iz + i * j, k );
							if( val > 0 )
							{
								found = true;
								break;
							}
							val = CheckTarget( ix - i * j, iz + ii * j, k );
							if( val > 0 )
							{
								found = true;
								break;
							}
							val = CheckTarget( ix - ii * j, iz + i * j, k );
							if( val > 0 )
							{
								found = true;
								break;
							}
						}
						else
						{
							val = CheckTarget( ix + ii * j, iz + ii * j, k );
							if( val > 0 )
							{
								found = true;
								break;
							}
							val = CheckTarget( ix - ii * j, iz + ii * j, k );
							if( val > 0 )
							{
								found = true;
								break;
							}
						}
					}
				}
			}
			
			if( val > 0 )
			{
				if( val < bestDist || bestDist < 0 )
				{
					bestDist = val;
					bestTarget = m_AttackTarget;
				}
			}
			
			// The break comes after the first layer that yields a target, so a flying target
			// always wins over ground targets here.
			if( bestTarget != null )
			{
				break;
			}
		}
		
		m_AttackTarget = bestTarget;
		
		if( m_AttackTarget != null )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Draws the same ring cells that SearchTarget checks, offset by 0.5 to sit on cell centres,
	/// when m_debug is on.
	/// </summary>
	private void OnDrawGizmos()
	{
		if( !m_debug )
		{
			return;
		}
		
		int ix	= (int)m_Transform.position.x;
		int iz	= (int)m_Transform.position.z;
		int dist =Mathf.CeilToInt( m_SearchDist );
		
		Vector3 target;
		float th = 0.1f;
		
		int i = 0;
		for( int k = 1; k < dist + 1; k ++ )
		{
			// Rings 1, 2 and 3 are blue, green and grey. Larger rings keep the last colour set,
			// grey.
			if( k == 1 )
			{
				Gizmos.color = Color.blue;
			}
			else if ( k == 2 )
			{
				Gizmos.color = Color.green;
			}
			else if ( k == 3 )
			{
				Gizmos.color = Color.grey;
			}
			for( int j = -1; j < 2; j += 1 )
			{
				if( j == 0 )
				{
					continue;
				}
				target = new Vector3( ix + k * j + 0.5f, th, iz + 0.5f );
				Gizmos.DrawCube( target, new Vector3( 1,th + 0.1f,1 ) );
				target = new Vector3( ix + 0.5f, th, iz + k * j + 0.5f );
				Gizmos.DrawCube( target, new Vector3( 1,th + 0.1f,1 ) );
				i += 2;
			}
			for( int ii = 1; ii < k + 1; ii ++ )
			{
				for( int j = -1; j < 2; j += 1 )
				{
					if( j == 0 )
					{
						continue;
					}
					if( ii != k )
					{
						target = new Vector3( ix + k * j + 0.5f, th, iz + ii * j + 0.5f );
						Gizmos.DrawCube( target, new Vector3( 1,th + 0.1f,1 ) );
						
						target = new Vector3( ix + ii * j + 0.5f, th, iz + k * j + 0.5f );
						Gizmos.DrawCube( target, new Vector3( 1,th + 0.1f,1 ) );
						
						target = new Vector3( ix - k * j + 0.5f, th, iz + ii * j + 0.5f );
						Gizmos.DrawCube( target, new Vector3( 1,th + 0.1f,1 ) );
						
						target = new Vector3( ix - ii * j + 0.5f, th, iz + k * j + 0.5f );
						Gizmos.DrawCube( target, new Vector3( 1,th + 0.1f,1 ) );
						i += 4;
					}
					else
					{
						target = new Vector3( ix + ii * j + 0.5f, th, iz + ii * j + 0.5f );
						Gizmos.DrawCube( target, new Vector3( 1,th + 0.1f,1 ) );
						
						target = new Vector3( ix - ii * j + 0.5f, th, iz + ii * j + 0.5f );
						Gizmos.DrawCube( target, new Vector3( 1,th + 0.1f,1 ) );
						i += 2;
					}
					
				}
			}
		}
	}

	// 索敵にかかるコストを算出する
	protected float CheckTarget( int ix, int iz, int mapnumber )
	{
		// mapnumber 0 reads the ground map and any other value reads the fly map. The method
		// returns the path cost to a living enemy in this cell, or -1.
		GWUtility.MapData data;
		if( mapnumber == 0)
		{
			data = GWUtility.Instance.GetData( ix, iz );
		}
		else
		{
			data = GWUtility.Instance.m_flymap.GetData( ix, iz ) as GWUtility.MapData;
		}

		// 対象が見つからない場合は-1で戻る
		if( data == null || data.actor == null )
		{
			return -1;
		}
		
		// 対象が別グループ
		ActionBase target = (ActionBase)data.actor;
		if( target.m_PlayerGroupID == m_PlayerGroupID )
		{
			return -1;
		}

		if( !IsAttackPossible( target.m_DefenseType ) )
		{
			return -1;
		}

		if( !IsSearchPossible( target.m_DefenseType ) )
		{
			return -1;
		}

		// 生きているか
		if( target.m_Life <= 0 )
		{
			return -1;
		}

		// ターゲットへの距離を調べる
		float val = m_finder.SearchPath( GWUtility.VectorToFloat( m_Transform.position), GWUtility.VectorToFloat( target.m_Transform.position ), (int)m_SearchDist * 8 );

		// SearchPath was given the bound (int)m_SearchDist * 8, which is 40 for the default 5. A
		// negative result is treated as no target.
		if( val < 0)
		{
			return -1;
		}

		// The caller picks up the chosen target through this field as a side effect. SearchTarget
		// saves it before the next cell overwrites it.
		m_AttackTarget	= (ActionBase)data.actor;
		return val;
	}

	// 攻撃対象を探す処理
	protected virtual bool FindTarget()
	{
		// A sleeping unit finds nothing, so Idle never leaves for attack and an ongoing attack
		// drops to Idle.
		if(  m_sleepEffects.m_IsSleep && m_sleepEffects.m_canSleep) 
		{
			return false;
		}

		// 攻撃対象の情報をクリアする
		ActionBase bestTarget	= null;
		m_AttackTarget = null;
		
		// 自身の位置をInteger型で取得
		int ix	= (int)m_Transform.position.x;
		int iz	= (int)m_Transform.position.z;
		int dist	= Mathf.CeilToInt( m_AttackDist );
		float bestDist = -1f;

		// 空中・地上の順番に敵を探す
		for( int k = 1; k >= 0; k -- )
		{
			float cellDist = -1f;
			float val = -1f;
			float actorlife = 0f;
			bool found = false;

			// A flying unit also checks its own cell on the fly map. Here a distance of exactly 0
			// does not count, unlike the >= 0 checks in the rings.
			if( k == 1 && m_fly )
			{
				cellDist = CanAttackTarget( ix + 0, iz + 0, k, ref actorlife );
				if( cellDist > 0 )
				{
					found = true;
					val = cellDist;
				}
			}

			// １メモリずつ、攻撃対象の最大値まで探す
			for( int i = 1; i < dist + 1 && !found; i ++ )
			{
				for( int j = -1; j < 2; j += 1 )
				{
					if( j == 0 )
					{
						continue;
					}
					// Unlike SearchTarget, every cell in the ring is checked. CanAttackTarget
					// keeps the lowest-life enemy through actorlife, and val ends as that enemy's
					// distance.
					cellDist = CanAttackTarget( ix + i * j, iz, k, ref actorlife );
					if( cellDist >= 0 )
					{
						val = cellDist;
					}

					cellDist = CanAttackTarget( ix, iz + i * j, k, ref actorlife );
					if( cellDist >= 0 )
					{
						val = cellDist;
					}
				}
				if( val >= 0 )
				{
					break;
				}

				// Reached only when the axis cells gave no result, and it restarts the lowest-life
				// comparison for this ring's edge and corner cells.
				actorlife = 0;
				// 横幅より少し広めの縦に検索する
				for( int ii = 1; ii < i + 1; ii ++ )
				{
					// 最初の行でもあり、もっとも遠い行でもある場合は
					// 斜めに検索すると隅の一マス分が検索できないで除外されてしまうので、
					// 横で検索をする

					//距離 = i

					// 距離検索
					// 外周の四隅のマス検索 : ii    1   2   3  
					//  1 距離 x 1 1 1  左右 
					//  2 距離 x 1 2 2  左右 
					//  3 距離 x 1 2 3 
					//
					// 検索マスひとまわり内側四隅マス検索
					//  1 距離 x 0 0 0  
					//  2 距離 x 1 0 0  
					//  3 距離 x 1 2 0  

					for( int j = -1; j < 2; j ++ )
					{
						if( j == 0 )
						{
							continue;
						}

						if( ii != i )
						{

							// 外周 横
							cellDist = CanAttackTarget( ix + i * j, iz + ii * j, k, ref actorlife );
							if( cellDist >= 0 )
							{
								val = cellDist;
							}
							// 外周 縦
							cellDist = CanAttackTarget( ix + ii * j, iz + i * j, k, ref actorlife );
							if( cellDist >= 0 )
							{
								val = cellDist;
							}
							// 外周 横 マイナス
							cellDist = CanAttackTarget( ix - i * j, iz + ii * j, k, ref actorlife );
							if( cellDist >= 0 )
							{
								val = cellDist;
							}
							// 外周 縦 マイナス
							cellDist = CanAttackTarget( ix - ii * j, iz + i * j, k, ref actorlife );
							if( cellDist >= 0 )
							{
								val = cellDist;
							}
						}
						else
						{
							// 外周 1回目の四隅検索
							cellDist = CanAttackTarget( ix + ii * j, iz + ii * j, k, ref actorlife );
							if( cellDist >= 0 )
							{
								val = cellDist;
							}
							
							// 外周 2回目の四隅検索
							cellDist = CanAttackTarget( ix - ii * j, iz + ii * j, k, ref actorlife );
							if( cellDist >= 0 )
							{
								val = cellDist;
							}
						}
						
					}
				}

				if( val >= 0 )
				{
					break;
				}
			}
			
			if( val >= 0 )
			{
				if( val < bestDist || bestDist < 0 )
				{
					bestDist = val;
					bestTarget = m_AttackTarget;
				}
			}

			// With m_AttackFlyPriority a flying target ends the search. Without it the ground
			// layer also runs, and a ground target replaces the flyer only if strictly closer.
			if( bestTarget != null && m_AttackFlyPriority )
			{
				break;
			}
		}
		
		
		if( bestTarget != null )
		{
			m_AttackTarget = bestTarget;
			return true;
		}
		else
		{
			return false;
		}
	}

	// 対象の行き先を探す
	protected virtual bool FindWay()
	{
		// Returns false when already within 0.1 of m_TargetPosition on the ground plane.
		// SearchTarget can redirect the path toward an enemy within search range.
		Vector3	tmpPos	= m_TargetPosition;
		tmpPos.y = 0;
		Vector3	myPos	= m_Transform.position;
		myPos.y = 0;

		// 目的地との距離が0.1fより少なければ道は無い(現在地)
		if( Vector3.Distance( tmpPos, myPos) < 0.1f )
		{
			return false;
		}

		// 指定距離以内に敵がいるか
		if( SearchTarget() )
		{
			tmpPos = m_AttackTarget.m_Transform.position;			
		}

		// 目標の地形情報を取得
		float[]	finPos	= m_finder.LocateTarget( GWUtility.VectorToFloat( m_Transform.position ), GWUtility.VectorToFloat( tmpPos ), 1 );
		// A null result from LocateTarget means no reachable goal, and m_HasWay is cleared as it
		// is when BuildPathEx fails.
		if( finPos == null )
		{
			m_HasWay = false;
			return false;
		}

		// 道を作成
		bool bFind	= m_finder.BuildPathEx( GWUtility.VectorToFloat( m_Transform.position ), finPos, m_MaxNode, m_Penetration );
		if( bFind )
		{
			m_HasWay = true;
			return true;
		}
		
		m_HasWay = false;
		return false;
	}
	// マップを移動する
	protected virtual bool MoveToTarget()
	{
		// Passes this frame's move and turn distances plus m_moveTolerance. The returned flag ends
		// EnemyMove's wait early.
		return GWUtility.MoveToTarget( m_finder, ref m_Transform, m_MoveSpeed * Time.deltaTime, m_TurnSpeed * Time.deltaTime, m_moveTolerance );
	}

	// 攻撃できるかどうかを調べる
	protected float CanAttackTarget( int tx, int tz, int mapnumber, ref float actorlife )
	{
		// Returns the distance to a living, attackable enemy in the cell, but only when that enemy
		// has less life than any enemy already chosen through actorlife. Otherwise it returns -1.
		float result = -1f;
		
		// 自分がNULLなら調査終了
		GWUtility.MapData data = null;
		if( mapnumber == 0)
		{
			data = GWUtility.Instance.GetData( tx, tz );
		}
		else
		{
			data = GWUtility.Instance.m_flymap.GetData( tx, tz ) as GWUtility.MapData;
		}
		
		if( data == null || data.actor == null )
		{
			return result;
		}
		
		// 対象が別グループ
		ActionBase target = (ActionBase)data.actor;
		if( target.m_PlayerGroupID == m_PlayerGroupID )
		{
			return result;
		}
		
		// 攻撃可能か
		if( !IsAttackPossible( target.m_DefenseType ) )
		{
			return result;
		}
		
		
		// 生きているか
		if( target.m_Life <= 0 )
		{
			return result;
		}

		// ターゲットへの距離を調べる
		Vector3 myPos = m_Transform.position;
		myPos.y = 0f;
		Vector3 targetPos = target.m_Transform.position;
		targetPos.y = 0f;

		bool nextCell = false;
		// Neighbouring cells always count as in range: with m_AttackDist 0.5, a target 1.2 away in
		// an adjacent cell can still be hit.
		if( System.Math.Abs( (int)myPos.x - (int)targetPos.x ) <= 1 && System.Math.Abs( (int)myPos.z - (int)targetPos.z ) <= 1 )
		{
			// 隣接するマスだった場合
			nextCell = true;
		}

		myPos.y = 0;
		targetPos.y = 0;
		result = Vector3.Distance( myPos, targetPos );
		
		if( result < m_AttackDist || nextCell)
		{
			// ライフが低い方を攻撃対象に設定する
			if( target.m_Life < actorlife || actorlife == 0f )
			{
				actorlife = target.m_Life;
				m_AttackTarget	= (ActionBase)data.actor;
				return result;
			}
		}
		
		return -1;
	}

	// ダメージ処理
	protected virtual void DoAttack()
	{
		// A null target makes the attack do nothing, not even play a sound.
		if( m_AttackTarget == null )
		{
			return;
		}

		if( (m_AttckSound != null) && GameData.EnableSound )
			m_audio.PlayOneShot(m_AttckSound);

		float val = GetAttackValue( m_AttackTarget.m_DefenseType );
		// Passing the price factor before the damage means the factor is already set when the hit
		// kills and EnemyDeath.Exit computes the reward.
		m_AttackTarget.m_MyPriceChange = m_PriceChange;

		m_AttackTarget.SetDamage( this, val );
	}

	#region GamePlay Option
	public int Sale()
	{
		int meat = GetSale();

		// The refund shrinks as waves pass: 30 meat at wave 2 of 10 gives rate 0.8 and refunds 24.
		// A rate below 0.01 refunds nothing.
		float rate = 1f - ( (float)BattleManager.Inst.m_CurrentWave / (float)BattleManager.Inst.m_TotalWaveCout );
		if( rate < 0.01 ) rate = 0;
		int refund = (int)(meat * rate);

		PlayerController.Inst.UpdateMeat( this, refund );
		DestroyMe();

		return refund;
	}

	public bool CanUpgrade()
	{
		// m_UpgradeCost[m_Lv] is the price of going from the current level to the next. A level
		// past the end of the array cannot be upgraded.
		if( m_Lv >= m_LvMax )
		{
			return false;
		}

		if( m_UpgradeCost.Length <= m_Lv )
		{
			return false;
		}

		int meat = PlayerController.Inst.m_Meat;
		if( meat < m_UpgradeCost[m_Lv] )
		{
			return false;
		}

		return true;
	}

	public int GetUpgrade( )
	{
		// Returns 0 when the cost array has no entry for the current level.
		if( m_UpgradeCost.Length <= m_Lv )
		{
			return 0;
		}
		return m_UpgradeCost[m_Lv];
	}

	public int GetSale()
	{
		// Sums the base cost and each upgrade paid so far. At level 3 with cost 10 and upgrade
		// costs [x, 15, 20] it returns 10 + 15 + 20 = 45. Entry 0 is not read.
		int val = m_Cost;

		for( int i = 1; i < m_Lv; i ++ )
		{
			if( m_UpgradeCost.Length <= i )
			{
				continue;
			}
			val += m_UpgradeCost[i];
		}

		return val;
	}

	public virtual void UpgradLevel( int i )
	{
		// Units already at m_LvMax are left unchanged, with no sound or effect.
		if( m_Lv >= m_LvMax )
		{
			return;

		}


		// 最初には流さないようにする
		if( !isIni )
		{
			m_OriginalAttSpeed	= m_AttackSpeed;
			m_OriginalRunSpeed	= m_MoveSpeed;
		}

		if( (m_UpgradeSound != null) && isIni)
		{
			if( GameData.EnableSound )
				m_audio.PlayOneShot(m_UpgradeSound);

			if( m_UpgradeEffect != null)
			{
				Vector3 pos = m_Transform.position;
				pos.y += m_Height * 0.5f;
				Instantiate( m_UpgradeEffect, pos, Quaternion.identity );
			}
		}

		int startLevel = m_Lv;
		// Raises up to i levels and stops at m_LvMax. Each level multiplies the scaled stats by 1
		// plus their factor: max life 5 with factor 0.1 becomes 5.5, then 6.05.
		for( int upgradeLevel = startLevel; upgradeLevel < startLevel + i; upgradeLevel ++ )
		{
			m_Lv ++;
			
			m_MaxLife	+= (m_MaxLife	* m_UpgradeScale.m_life);
			m_Life		+= (m_Life		* m_UpgradeScale.m_life);
			if( m_Life > m_MaxLife) m_Life = m_MaxLife;
			m_Power		+= (m_Power		* m_UpgradeScale.m_power);
			m_MoveSpeed		+= (m_MoveSpeed		* m_UpgradeScale.m_moveSpeed);
			m_AttackDist	+= (m_AttackDist		* m_UpgradeScale.m_attackDist);
			m_AttackSpeed	+= (m_AttackSpeed		* m_UpgradeScale.m_attackSpeed);
			
			
			// Weak probability grows by a fixed amount per level, while weak power and duration
			// grow proportionally.
			m_weakProbability	+= m_UpgradeScale.m_WeakMagicProbability;
			m_WeakPower		+= ( m_WeakPower		* m_UpgradeScale.m_WeakMagicPower );
			m_weakTimeLength	+= ( m_weakTimeLength	* m_UpgradeScale.m_WeakMagicTime );

			if( m_Lv >= m_LvMax )
			{
				break;
			}
		}

		if( m_AttackAreaPrefab != null && isIni )
		{
			m_AttackArea.localScale = new Vector3( m_AttackDist * 2, 1.0f, m_AttackDist * 2 );
		}
		
		// The model prefab for the new level sits at index m_Lv - 1. The current clip and its time
		// are carried onto the new model so the swap does not restart the animation.
		if( m_Lv - 1 < m_UpgradModelPrefabs.Length )
		{
			// 外見を作り直す
			DestroyMesh ();
			
			// もしアニメーションが設定されていなかったらアイドルを入れる
			if( m_aniName.Length == 0 )
			{
				m_aniName = "idle1";
			}
			
			// 再生しているアニメーション名
			float currentTime = 0f;
			if( m_Animator != null)
			{
				currentTime = m_Animator[m_aniName].time;
			}
			// タグに変更したLV分のプレハブを対応させる
			if( m_UpgradModelPrefabs[m_Lv - 1] != null )
			{
				m_Mesh = (Transform)Instantiate(m_UpgradModelPrefabs[m_Lv - 1], transform.position, transform.rotation);
				m_MeshRenderer = m_Mesh.GetComponentInChildren<Renderer>();
				m_Animator = m_Mesh.animation;
				// 再生しているアニメーションを再生しなおす
				m_Animator.Play( m_aniName );
				m_Animator[m_aniName].time = currentTime;
			}
		}

		if( m_Animator != null )
		{
			if( m_Animator["run"] != null )
			{
				// The run clip speed is the ratio of current to original move speed, so faster
				// units step faster.
				m_Animator["run"].speed = m_MoveSpeed / m_OriginalRunSpeed;
			}
		}
	}

	public virtual float GetAttackValue( DefenseTypeID typeid )
	{
		// Base damage is power plus m_WPower plus power times the wizard factor. For example,
		// power 2 with zero bonuses is 2, and a melee weight of 0.5 against HeavyArmored makes it
		// 1.
		float val = m_Power + m_WPower + ( m_Power * m_Affects.m_power );
		// 攻撃タイプと、防御タイプの相性で威力を大幅に変更する
		if( m_BattleType == BattleTypeID.Melee)
		{
			// A Default battle type or a Default defense type matches no branch, so the value is
			// returned without a type weight.
			if( typeid == DefenseTypeID.LightArmored)
			{
				val *= BattleManager.Inst.m_MeleeWeigth.LightArmored;
			}
			else if( typeid == DefenseTypeID.HeavyArmored)
			{
				val *= BattleManager.Inst.m_MeleeWeigth.HarveyArmored;
			}
			else if( typeid == DefenseTypeID.Airforces)
			{
				val *= BattleManager.Inst.m_MeleeWeigth.Airforces;
			}
			else if( typeid == DefenseTypeID.Building)
			{
				val *= BattleManager.Inst.m_MeleeWeigth.Building;
			}
			else if( typeid == DefenseTypeID.Waterforce)
			{
				val *= BattleManager.Inst.m_MeleeWeigth.Water;
			}
		}
		else if( m_BattleType == BattleTypeID.LongRange )
		{
			if( typeid == DefenseTypeID.LightArmored)
			{
				val *= BattleManager.Inst.m_LongRangeWeigth.LightArmored;
			}
			else if( typeid == DefenseTypeID.HeavyArmored)
			{
				val *= BattleManager.Inst.m_LongRangeWeigth.HarveyArmored;
			}
			else if( typeid == DefenseTypeID.Airforces)
			{
				val *= BattleManager.Inst.m_LongRangeWeigth.Airforces;
			}
			else if( typeid == DefenseTypeID.Building)
			{
				val *= BattleManager.Inst.m_LongRangeWeigth.Building;
			}
			else if( typeid == DefenseTypeID.Waterforce)
			{
				val *= BattleManager.Inst.m_LongRangeWeigth.Water;
			}
		}
		else if( m_BattleType == BattleTypeID.Magic )
		{
			if( typeid == DefenseTypeID.LightArmored)
			{
				val *= BattleManager.Inst.m_MagicWeigth.LightArmored;
			}
			else if( typeid == DefenseTypeID.HeavyArmored)
			{
				val *= BattleManager.Inst.m_MagicWeigth.HarveyArmored;
			}
			else if( typeid == DefenseTypeID.Airforces)
			{
				val *= BattleManager.Inst.m_MagicWeigth.Airforces;
			}
			else if( typeid == DefenseTypeID.Building)
			{
				val *= BattleManager.Inst.m_MagicWeigth.Building;
			}
			else if( typeid == DefenseTypeID.Waterforce)
			{
				val *= BattleManager.Inst.m_MagicWeigth.Water;
			}
		}
		else if( m_BattleType == BattleTypeID.Destroy)
		{
			if( typeid == DefenseTypeID.LightArmored)
			{
				val *= BattleManager.Inst.m_DestroyWeigth.LightArmored;
			}
			else if( typeid == DefenseTypeID.HeavyArmored)
			{
				val *= BattleManager.Inst.m_DestroyWeigth.HarveyArmored;
			}
			else if( typeid == DefenseTypeID.Airforces)
			{
				val *= BattleManager.Inst.m_DestroyWeigth.Airforces;
			}
			else if( typeid == DefenseTypeID.Building)
			{
				val *= BattleManager.Inst.m_DestroyWeigth.Building;
			}
			else if( typeid == DefenseTypeID.Waterforce)
			{
				val *= BattleManager.Inst.m_DestroyWeigth.Water;
			}
		}
		else if( m_BattleType == BattleTypeID.Water)
		{
			if( typeid == DefenseTypeID.LightArmored)
			{
				val *= BattleManager.Inst.m_WaterWeigth.LightArmored;
			}
			else if( typeid == DefenseTypeID.HeavyArmored)
			{
				val *= BattleManager.Inst.m_WaterWeigth.HarveyArmored;
			}
			else if( typeid == DefenseTypeID.Airforces)
			{
				val *= BattleManager.Inst.m_WaterWeigth.Airforces;
			}
			else if( typeid == DefenseTypeID.Building)
			{
				val *= BattleManager.Inst.m_WaterWeigth.Building;
			}
			else if( typeid == DefenseTypeID.Waterforce)
			{
				val *= BattleManager.Inst.m_WaterWeigth.Water;
			}
		}
		return val;
	}

	// 攻撃対象と攻撃タイプが合うか調べる
	public virtual bool IsAttackPossible( DefenseTypeID typeid )
	{
		// Maps each defense type to its flag. HeavyArmored reads the field named HarveyArmored.
		if( typeid == DefenseTypeID.Default )
		{
			if( m_AttackPossible.Default ) return true;
			return false;
		}
		
		if( typeid == DefenseTypeID.LightArmored )
		{
			if( m_AttackPossible.LightArmored ) return true;
			return false;
		}
		
		if( typeid == DefenseTypeID.HeavyArmored )
		{
			if( m_AttackPossible.HarveyArmored ) return true;
			return false;
		}
		
		if( typeid == DefenseTypeID.Airforces )
		{
			if( m_AttackPossible.Airforces ) return true;
			return false;
		}
		
		if( typeid == DefenseTypeID.Building )
		{
			if( m_AttackPossible.Building ) return true;
			return false;
		}

		if( typeid == DefenseTypeID.Waterforce )
		{
			// 槍だけは水上でも優先して攻撃する
			if( m_AttackPossible.Water ) return true;
			return false;
		}
		
		return false;
	}

	// ターゲットを見つけるか調べる
	public virtual bool IsSearchPossible( DefenseTypeID typeid )
	{
		// After a failed path search every type passes, so a boxed-in unit can take any reachable
		// enemy as its path goal.
		if( !m_HasWay)
		{
			return true;
		}

		if( typeid == DefenseTypeID.Default )
		{
			if( m_SearchPossible.Default ) return true;
			return false;
		}
		
		if( typeid == DefenseTypeID.LightArmored )
		{
			if( m_SearchPossible.LightArmored ) return true;
			return false;
		}
		
		if( typeid == DefenseTypeID.HeavyArmored )
		{
			if( m_SearchPossible.HarveyArmored ) return true;
			return false;
		}
		
		if( typeid == DefenseTypeID.Airforces )
		{
			if( m_SearchPossible.Airforces ) return true;
			return false;
		}
		
		if( typeid == DefenseTypeID.Building )
		{
			if( m_SearchPossible.Building ) return true;
			return false;
		}
		
		// Waterforce has no search flag here, so while m_HasWay is true, units in water are never
		// picked by CheckTarget.
		return false;
	}



	public void AddWizardAffect( WizardEffects affect )
	{
		// Only the first buff applies. Later calls are ignored until RemovedWizardAffect clears
		// m_Affected, and a sleeping unit is woken first.
		if( m_Affects.m_CanAffected && !m_Affects.m_Affected)
		{
			if( m_sleepEffects.m_IsSleep )
			{
				m_sleepEffects.m_sleepTimer = m_sleepEffects.m_sleepPhaseTime;
				m_sleepEffects.m_IsSleep = false;
				SetSleepEffects( false );
			}
			
			m_Affects.m_power			= affect.m_power;
			m_Affects.m_attackSpeed		= affect.m_attackSpeed;
			
			m_Affects.m_Affected		= true;
		}
	}

	public void RemovedWizardAffect( WizardEffects affect )
	{
		// Zeroes both bonuses, so GetAttackValue and the attack cooldown go back to their unbuffed
		// values.
		if( m_Affects.m_CanAffected && m_Affects.m_Affected)
		{
			m_Affects.m_power			= 0f;
			m_Affects.m_attackSpeed		= 0f;
			
			m_Affects.m_Affected		= false;
		}
	}

	#endregion
	
	#region Enum
	// どこに攻撃ができるか
	[System.Serializable]
	public class AttackPossible
	{
		/// <summary>
		/// Per-defense-type switches for what this unit may hit. A matching set, m_SearchPossible,
		/// controls what the unit paths toward.
		/// </summary>
		public bool Default;
		public bool LightArmored;
		public bool HarveyArmored;
		public bool Airforces;
		public bool Building;
		public bool Water;
	}

	[System.Serializable]
	public class UpgradeScale
	{
		
		/// <summary>
		/// Proportional gain per level: 0.1 adds 10 percent of the current value each time
		/// UpgradLevel raises a level.
		/// </summary>
		public float m_life	= 0.1f;
		public float m_moveSpeed= 0.1f;
		public float m_power	= 0.1f;
		public float m_attackDist	= 0.1f;
		public float m_attackSpeed	= 0.1f;

		public float m_WeakMagicProbability;
		public float m_WeakMagicTime;
		public float m_WeakMagicPower;
	}

	[System.Serializable]
	public class WizardEffects
	{
		/// <summary>
		/// m_power multiplies m_Power as an added share in GetAttackValue. m_attackSpeed is added
		/// to m_AttackSpeed in the cooldown.
		/// </summary>
		public bool m_Affected = false;
		public bool m_CanAffected = true;
		public float m_power = 1f;
		public float m_attackSpeed = 0.1f;
	}

	[System.Serializable]
	public class SleepEffects
	{
		/// <summary>
		/// m_sleepTimer counts the awake phase (m_sleepPhaseTime) and the sleep phase
		/// (m_sleepLength) in turn.
		/// </summary>
		public bool m_canSleep = false;
		public bool m_IsSleep;
		public float m_sleepTimer;
		public float m_sleepPhaseTime = 20f;
		public float m_sleepLength = 5f;
	}

	[System.Serializable]
	public class PoisionData
	{
		/// <summary>
		/// damage is a share of max life taken every m_PoisionPhaseTime seconds until Timer, loaded
		/// from m_PoisionLength, runs out.
		/// </summary>
		public bool m_canPoision;
		public bool m_canBePoisioned = true;
		public bool m_isPoision;
		public float power = 2f;
		public float damage;
		internal float m_PoisionTimer;
		public float m_PoisionPhaseTime = 1.5f;
		public float m_PoisionLength = 6f;
		internal float Timer;
		
	}

	// キャラクターの攻撃力等を決めるステータス
	public enum CharacterTypeID
	{
		Default,
		Soldier,
		/// <summary>
		/// EnemyDeath.Exit checks whether the last attacker has this type to award building kill
		/// points.
		/// </summary>
		Building,
	}
	// キャラクターの防御力等を決めるステータス
	public enum DefenseTypeID
	{
		Default,
		LightArmored,
		HeavyArmored,
		Airforces,
		Building,
		/// <summary>
		/// Assigned by UpdateMapData while a ground unit stands on water, and replaced by
		/// m_OldDefenseType on land.
		/// </summary>
		Waterforce,
	}

	public enum BattleTypeID
	{
		/// <summary>
		/// Default has no branch in GetAttackValue, so its damage is never weighted.
		/// </summary>
		Default,
		Melee,
		LongRange,
		Magic,
		Destroy,
		Water,
	}

	public enum SoldierLevelID
	{
		/// <summary>
		/// Sets the building kill points in EnemyDeath.Exit: Basic 1, Middle 5, Boss 50, Fly 5.
		/// </summary>
		Basic,
		Middle,
		Boss,
		Fly,
	}

	public enum EnemyID
	{
		/// <summary>
		/// Among these IDs, only Fly3 and Boss1 to Boss4 have their own kill counters in
		/// EnemyDeath.Exit.
		/// </summary>
		Basic1,
		Basic2,
		Basic3,
		Middle1,
		Middle2,
		Middle3,
		Fly1,
		Fly2,
		Fly3,
		Boss1,
		Boss2,
		Boss3,
		Basic4,
		Basic5,
		Middle4,
		Middle5,
		Fly4,
		Fly5,
		FrogKing,
		FlyKing,
		Boss4,
		Dragon,
	}

	public enum RIDEID
	{
		NULL,
		Wolf,
		Air,
		Water,
	}
	// プレイヤーが動かすキャラクターのユニットがどのグループに属しているかを指定する
	public enum PlayerGroupID
	{
		Green = 0x00,
		Red = 0x01,
		Yellow = 0x02,
		Orange = 0x03,
		Blue = 0x04,
		Pink = 0x05,
		Brown = 0x06,
		Black = 0x07,
		White = 0x08,
		Purple = 0x09,
		Deepgreen = 0x0a,
		Lightblue = 0x0b,
		None = 0x0c,
	}
	// 思考パターン
	public enum AITypeID
	{
		/// <summary>
		/// BasicGuard units never search for paths in EnemyIdle and are the only ones the night
		/// sleep cycle applies to.
		/// </summary>
		BasicMoving,	// 普通
		BasicGuard,		// 動かない
		Rush,			// 一目散
		Weapon,			// 兵器
	}

	#endregion

}
