/*
 * Drives a guard whose attacks are carried out by four sword objects circling a locator point.
 * CreateMesh or UpgradLevel spawns the swords from the prefab chosen by m_Wid and binds each one
 * to one of m_Dummies, and Update spins those dummies so the swords orbit. FindTarget runs a
 * ring-by-ring grid scan through FindTargetX and CanAttackTarget that records up to four enemies
 * in m_Enemies and m_EnemyCount. DoAttack then hands each recorded enemy to the nearest idle
 * sword. Those two fields carry state from the scan to the attack, so DoAttack acts on whatever
 * the latest scan left in them.
 */
using UnityEngine;

/// <summary>
/// Class DragonWarrior.
/// </summary>
public class DragonWarrior : ActionBase
{
	/// <summary>
	/// The m_ weapon prefabs.
	/// </summary>
	public Transform[] m_WeaponPrefabs;

    /// <summary>
    /// The m_current weapon.
    /// </summary>
    protected DragonSwords[] m_CurrentWeapon;

	    /// <summary>
	    /// Centre the four dummies are moved around every frame; each sword's m_Locator is set to a
	    /// dummy, not to this transform.
	    /// </summary>
	    public Transform m_Locator;
		
		/// <summary>
		/// Needs at least four entries: Update, CreateMesh and UpgradLevel index 0 to 3 directly,
		/// and dummy i carries sword i.
		/// </summary>
		public Transform [] m_Dummies;
		
	/// <summary>
	/// Enemies gathered by the latest scan, filled in order by CanAttackTarget; Start and
	/// FindTargetX allocate four slots, the size DoAttack checks for.
	/// </summary>
	public ActionBase[] m_Enemies;
	
	/// <summary>
	/// Count of filled slots in m_Enemies, from 0 to 4; DoAttack only reads slots below it.
	/// </summary>
	protected int m_EnemyCount;

	/// <summary>
	/// The m_ wid
	/// </summary>
	private int m_Wid;

	/// <summary>
	/// The m_ weapon lv2
	/// </summary>
	public GameData.ShopItemID m_WeaponLv2 = GameData.ShopItemID.DragonWeaponV2;
    /// <summary>
    /// The m_ weapon lv3
    /// </summary>
    public GameData.ShopItemID m_WeaponLv3 = GameData.ShopItemID.DragonWeaponV3;

    /// <summary>
    /// The m_ weapon v2 power
    /// </summary>
	public float m_WeaponV2Power = 2f;
    /// <summary>
    /// The m_ weapon v3 power
    /// </summary>
	public float m_WeaponV3Power = 3f;

	/// <summary>
	/// Degrees per second added to each dummy's yaw; at 60 a sword circles the locator once every 6
	/// seconds.
	/// </summary>
	protected float m_weaponRotateSpeed = 60f;
	
    /// <summary>
    /// Starts this instance.
    /// </summary>
    void Start()
    {
        // Allocated here so the four-slot array exists before any scan or attack reads it.
        m_Enemies = new ActionBase[4];
        m_Ai = AITypeID.BasicGuard;
        Initialize();
    }

    void Update()
    {
        // While paused, the body's current clip is stopped; the dummy orbit below is not gated by
        // this check.
        if (GameManager.IsState(GameManager.PAUSE.Instance) && m_Animator != null && m_Animator.isPlaying == true )
        {
            m_Animator.Stop(m_aniName);
        }

        UpdateAction();
		
		for( int i = 0 ; i < 4 ; i++ )
		{
			// Reads back the current yaw so the orbit continues from where the previous frame left
			// it.
			float angle = m_Dummies[i].eulerAngles.y;
			
			angle += m_weaponRotateSpeed * Time.deltaTime;
			
			// Moves the dummy to the locator, faces it along the new yaw, steps 0.3 units forward
			// in its own space, then tilts it to 70 degrees pitch. Example: at yaw 90 the dummy
			// sits 0.3 units along +x from the locator.
			m_Dummies[i].position = m_Locator.position;

			m_Dummies[i].eulerAngles = new Vector3( 0f, angle, 0f );
			
			m_Dummies[i].Translate( 0f, 0f, 0.3f );
			
			m_Dummies[i].eulerAngles = new Vector3( 70f, angle, 0f );
			
		}

    }

    /// <summary>
    /// Creates the mesh.
    /// </summary>
    protected override void CreateMesh()
    {
        base.CreateMesh();

        // Swords are only built when none exist, and here only from prefab 0; UpgradLevel builds
        // the other tiers.
        if (m_WeaponPrefabs.Length > 0 && m_CurrentWeapon == null)
        {
            m_Wid = 0;

    		m_CurrentWeapon = new DragonSwords[4];

			for( int i = 0 ; i < 4 ; i++ )
			{

		        Transform wObj = (Transform)Instantiate(m_WeaponPrefabs[m_Wid], m_Transform.position, m_Transform.rotation);

        		m_CurrentWeapon [ i ] = wObj.GetComponent<DragonSwords>();
				
				m_CurrentWeapon [ i ].m_Locator = m_Dummies[i];
				
				m_CurrentWeapon [ i ].Ini();

				// Spaces the four swords a quarter turn apart (0, 90, 180, 270 degrees) and starts
				// each dummy at the same yaw, so Update spins them evenly from there.
				wObj.eulerAngles = new Vector3( 0f, i * 90 , 0f );
				
				m_Dummies[i].eulerAngles =  new Vector3( 0f, i * 90 , 0f );

			}

        }
    }

    /// <summary>
    /// Updates the mesh.
    /// </summary>
    protected override void UpdateMesh()
    {

        base.UpdateMesh();
    }

    /// <summary>
    /// Destroys the mesh.
    /// </summary>
    protected override void DestroyMesh()
    {
        base.DestroyMesh();
    }

    /// <summary>
    /// Destroys the me.
    /// </summary>
    public override void DestroyMe()
    {
        // The swords are separate instantiated objects, so each non-null one is destroyed along
        // with the guard.
        base.DestroyMe();
		for( int i = 0 ; i < 4 ; i++ )
		{
        	if (m_CurrentWeapon[i] != null)
        	{
            	Destroy(m_CurrentWeapon[i].gameObject);
        	}
		}
    }

    /// <summary>
    /// レベルアップ
    /// </summary>
    /// <param name="i"></param>
    public override void UpgradLevel(int i)
    {
        base.UpgradLevel(i);

        // m_Wid is a field, so a tier once chosen is kept across later calls. The level 3 check
        // runs second and overrides level 2. Example: level 3 with only the level 2 item bought
        // leaves m_Wid at 1 and m_WPower at m_WeaponV2Power. The debug flags count only while
        // GameData is not initialized.
        if (m_Lv >= 2)
        {
            if (GameData.IsPurchaseShopItem(m_WeaponLv2) == true || (PlayerController.Inst.DEBUG_LV2 == true && !GameData.IsInitialized ))
            {
                m_Wid = 1;
                m_WPower = m_WeaponV2Power;
            }
        }
        if (m_Lv >= 3)
        {
            if (GameData.IsPurchaseShopItem(m_WeaponLv3) == true || (PlayerController.Inst.DEBUG_LV3 == true && !GameData.IsInitialized ))
            {
                m_Wid = 2;
                m_WPower = m_WeaponV3Power;
            }
        }
        // Rebuilds the swords whenever an upgraded tier is in effect or none exist yet. Because
        // m_Wid persists, every call after an upgrade destroys and re-creates all four.
        if (m_Wid > 0 || m_CurrentWeapon == null)
        {
		
			// With no swords yet, the dummies get the even 0/90/180/270 spacing that the new
			// swords copy below.
			if( m_CurrentWeapon == null )
			{

				for( int k = 0 ; k < 4 ; k++ )
				{
					m_Dummies[k].eulerAngles = new Vector3( 0f, k * 90 , 0f );
				}
				
			}

			for( int k = 0 ; k < 4 ; k++ )
			{
        		if (m_CurrentWeapon != null && m_CurrentWeapon[k] != null)
        		{
            		Destroy(m_CurrentWeapon[k].gameObject);
        		}
			}

            if (m_Wid < 0)
            {
                m_Wid = 0;
            }

    		m_CurrentWeapon = new DragonSwords[4];
    		

			for( int k = 0 ; k < 4 ; k++ )
			{
		        Transform wObj = (Transform)Instantiate(m_WeaponPrefabs[m_Wid], m_Transform.position, m_Transform.rotation);

        		m_CurrentWeapon [ k ] = wObj.GetComponent<DragonSwords>();
				
				m_CurrentWeapon [ k ].m_Locator = m_Dummies[k];
				
				m_CurrentWeapon [ k ].Ini();

				// Copies the dummy's current rotation so a replacement sword starts at the orbit
				// phase of the one it replaces.
				wObj.eulerAngles = m_Dummies[k].eulerAngles;

			}
        }
    }

    protected override bool FindWay()
    {
		return false;
    }

	protected override void DoAttack()
	{
		// Both arrays must have exactly four slots; otherwise no sound plays and no sword is
		// dispatched.
		if( m_CurrentWeapon.Length != 4 || m_Enemies.Length != 4 )
		{
			return;
		}
		
		if (m_AttckSound != null && GameData.EnableSound == true)
		{
		    m_audio.PlayOneShot(m_AttckSound);
		}

		if( m_EnemyCount > 0 )
		{

			for( int j = 0 ; j < m_EnemyCount ; j++ )
			{
				float dist = 0f;
				
				DragonSwords ds = null;
				
				if( m_Enemies[j] != null && m_Enemies[j].m_Transform != null )
				{
					for( int i = 0 ; i < 4 ; i ++ )
					{
					
						// A sword that is missing or has no transform keeps this placeholder
						// distance, so any real distance beats it.
						float currentDist = 10000f;
					
						if( m_CurrentWeapon[i] != null && m_CurrentWeapon[i].m_Transform != null )
						{
							currentDist = Vector3.Distance( m_CurrentWeapon[i].m_Transform.position , m_Enemies[j].m_Transform.position );
						}
						
						// A dist of 0 means no sword has been picked yet for this enemy. Only
						// swords with m_attackState 0 are eligible, so the nearest idle sword
						// wins. Example: idle swords at 2.0 and 1.5 and a busy one at 0.5 give the
						// 1.5 sword.
						if( dist == 0 || dist > currentDist )
						{
							if( m_CurrentWeapon[i].m_attackState == 0 )
							{
								ds = m_CurrentWeapon[i];
								dist = currentDist;
							}
						}
						
					}
					
					if( ds != null && m_Enemies[j] != null )
					{
						// The damage value is computed for each enemy from its own defense type
						// and passed to the sword together with this guard.
						ds.SetTarget( m_Enemies[j] , GetAttackValue( m_Enemies[j].m_DefenseType ) , this );
					}
				}
			}

		}
		
	}

  /// <summary>
  /// Scans the cells around the guard in square rings of growing radius, first on the flying map
  /// (mapnumber 1) and then on the ground map (0). Each accepted actor is appended to m_Enemies by
  /// CanAttackTarget. The method also picks one m_AttackTarget and returns whether it found one.
  /// </summary>
  protected bool FindTargetX()
    {
        ActionBase minTarget = null;
        m_AttackTarget = null;
		
		m_EnemyCount = 0;
		
		// Each call starts the enemy list empty, so repeated calls rebuild it rather than extend
		// it.
		m_Enemies = new ActionBase[4];

        int x = (int)m_Transform.position.x;
        int z = (int)m_Transform.position.z;
		

		// Ring limit in cells, rounded up: an m_AttackDist of 2.3 scans rings 1 to 3.
		// CanAttackTarget still rejects farther actors unless they are adjacent.
		int d = Mathf.CeilToInt( m_AttackDist );

        float mindist = -1;

		for( int m = 1 ; m >= 0 ; m-- )
		{
			// 一直線に並んでいないか探索
	        float cdist = -1;
			
			float mcdist = -1;
			
			float actorlife = 0f;
	        
	        // Only a flying guard also tests its own cell, and only on the flying map.
	        if( m == 1 && m_fly )
	        {
		        cdist = CanAttackTarget( x  , z , 1 , ref actorlife );
			}
			
		    // Ring i covers every cell whose larger axis offset is exactly i. The four axis cells
		    // come first. Then, for each j below i, eight off-axis cells are tested, and at j
		    // equal to i the four corners are tested.
		    for (int i = 1 ; i < d + 1 ; i++ )
		    {
		        //------------------------------------------------------
		        for (int j = -1; j < 2 ; j += 1 )
		        {
					if( j == 0 )
					{
						continue;
					}
		            cdist = CanAttackTarget( x + i * j , z , m , ref actorlife );
		            if (cdist >= 0)
		            {
						// mcdist ends as the distance of the last accepted actor in scan order for
						// this map, not the smallest.
						mcdist = cdist;
		            }
		      	  	cdist = CanAttackTarget( x , z + i * j , m , ref actorlife);
		            if (cdist >= 0)
		            {
						mcdist = cdist;
		            }
		        }

				actorlife = 0f;
				
				for (int j = 1; j < i + 1; j++)
				{
		            for (int n = -1; n < 2 ; n += 1)
		            {
		                if ( n == 0 ) 
						{
							continue;
						}
						
		                if (j != i)
		                {
		                    cdist = CanAttackTarget( x + i * n, z + j * n, m , ref actorlife );
		                    if (cdist >= 0)
		                    {
								mcdist = cdist;
		                    }
		                    cdist = CanAttackTarget( x + j * n, z + i * n , m , ref actorlife );
		                    if (cdist >= 0)
		                    {
								mcdist = cdist;
		                    }
		                    cdist = CanAttackTarget( x - i * n,  z + j * n , m , ref actorlife );
		                    if (cdist >= 0)
		                    {
								mcdist = cdist;
		                    }
		                    cdist = CanAttackTarget( x - j * n, z + i * n , m , ref actorlife );
		                    if (cdist >= 0)
		                    {
								mcdist = cdist;
		                    }
		                }
		                else
		                {
		                    cdist = CanAttackTarget( x + j * n, z + j * n , m , ref actorlife );
		                    if (cdist >= 0)
		                    {
								mcdist = cdist;
		                    }
		                    cdist = CanAttackTarget( x - j * n, z + j * n , m , ref actorlife );
		                    if (cdist >= 0)
		                    {
								mcdist = cdist;
		                    }
		                }
		            }
		        }
		    }
			
			// Compares the maps by that last-hit distance. The flying map is scanned first, and
			// because the test is strict, a tie keeps it. minTarget takes m_AttackTarget, which
			// CanAttackTarget set to the last accepted actor.
			if( mcdist >= 0 )
			{
				if( ( mcdist < mindist ) || mindist < 0 )
				{
					mindist = mcdist;
			        minTarget = m_AttackTarget;
				}
			}
			
		}

        if (minTarget != null)
        {
            m_AttackTarget = minTarget;
            return true;
        }
        return false;
    }

	/// <summary>
	/// 攻撃可能判定
	/// </summary>
	/// <param name="tx"></param>
	/// <param name="tz"></param>
	/// <returns></returns>
	protected float CanAttackTarget(int tx, int tz , int mapnumber , ref float actorlife )
	{
		// Looks at one cell of the ground grid (mapnumber 0) or the flying map (any other value).
		// Returns the horizontal distance to its actor if that actor may be attacked, otherwise
		// -1.
		float dist = -1;
		
		GWUtility.MapData mapData = null;
		
		if( mapnumber == 0 )
		{
			mapData = GWUtility.Instance.GetData(tx, tz);
		}
		else
		{
			mapData = (GWUtility.MapData)GWUtility.Instance.m_flymap.GetData(tx, tz);
		}
		
		if (mapData == null || mapData.actor == null)
		{
			return dist;
		}
        ActionBase acCheck = (ActionBase)mapData.actor;
		
		// Skips actors already recorded in this scan, so an actor reached twice is added once.
		for( int i = 0 ; i < 4 ; i++ )
		{
			if( m_Enemies[i] == acCheck )
			{
				return dist;
			}
		}
		if (acCheck.m_PlayerGroupID == m_PlayerGroupID)
        {
            return dist;
        }
        if (IsAttackPossible(acCheck.m_DefenseType) == false)
        {
            return dist;
        }
        if ( acCheck.m_Life <= 0)
        {
            return dist;
        }
        Vector3 from = m_Transform.position;
        from.y = 0;
        Vector3 to = acCheck.m_Transform.position;
        to.y = 0;
		
		bool isNeighbour = false;
		// An actor in the same or an adjacent truncated cell counts as in range even beyond
		// m_AttackDist. Example: guard at (3.9, 5.1), target at (4.2, 5.9) and m_AttackDist 0.8
		// give a distance near 0.85, but the cells differ by one, so the actor is accepted.
		if( System.Math.Abs( ((int)from.x) - ((int)to.x) ) <= 1 && System.Math.Abs( ((int)from.z) - ((int)to.z) ) <= 1 )
		{
			isNeighbour = true;
		}

        from.y = 0;
        to.y = 0;
		
		dist = Vector3.Distance(from, to);
        if (dist < m_AttackDist || isNeighbour )
        {
            m_AttackTarget = (ActionBase)mapData.actor;
        }
        else
        {
            return -1;
        }
		
		

		// Only the first four accepted actors are recorded; later ones still become m_AttackTarget
		// and return their distance.
		if( m_EnemyCount < 4 )
		{
			m_Enemies[ m_EnemyCount ] = m_AttackTarget;
			m_EnemyCount++;
		}
		

        return dist;
		
	}

    protected override bool FindTarget()
    {
        if (m_sleepEffects.m_IsSleep == true)
        {
            return false;
        }

		m_EnemyCount = 0;
		// Calls FindTargetX up to four times and stops once a call finds nothing. Each call
		// rebuilds m_Enemies, so the result rests on the last call's m_EnemyCount.
		for( int i = 0 ; i < 4 ; i++ )
		{
			bool found = FindTargetX();
			if( found == false )
			{
				break;
			}
		}
		if( m_EnemyCount > 0 )
		{
			return true;
		}
		
        return false;

    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Guard.tif");
    }
    
}
