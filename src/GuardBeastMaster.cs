/*
 * Drives a guard with a separately instantiated weapon model that follows the body and mirrors its
 * animations. UpgradLevel swaps the weapon prefab and sets weapon damage and weakness bonuses from
 * purchased shop items. DoAttack hits m_AttackTarget, applies weakness on a counter and adds
 * strikes for cells beside the target on the guard's row or column. FindOnNULL and FindOnAir
 * record a direction in m_dir and a centre in m_AttackHeartPos, which AttackOnNull, AttackOnAir
 * and AttackOnWater later read. A Find call must therefore come before the matching Attack call.
 */
using UnityEngine;

[AddComponentMenu("Game/Actor/Guard/GuardMeleeArea")]
public class GuardBeastMaster : ActionBase
{
    /// <summary>
    /// Shape of an area strike: X_ROW runs along x, Z_ROW along z, and XY_ROW is a square used for
    /// a diagonal neighbour.
    /// </summary>
    private enum DIRID
    {
        X_ROW,
		Z_ROW,
        XY_ROW,
    }
    
	/// <summary>
	/// Written by FindOnNULL and FindOnAir, read by AttackOnNull and AttackOnAir.
	/// </summary>
	private DIRID m_dir;
	
	/// <summary>
	/// Centre of the strike in world units. The attack methods truncate it back to a cell, so the
	/// +0.5 offsets stay in the same cell.
	/// </summary>
	private Vector3 m_AttackHeartPos;
	
    /// <summary>
    /// Serializable so each ride's power pair can be edited in the Inspector.
    /// </summary>
    [System.Serializable]
    public class RidePower
    {
        public float attackPower = 1.0f ;
        public float attackSpeed = 0.3f ;
    }
    
    /// <summary>
    /// The m_ wolf power
    /// </summary>
    public RidePower m_WolfPower;
    /// <summary>
    /// The m_ air power
    /// </summary>
    public RidePower m_AirPower;
    /// <summary>
    /// The m_ water power
    /// </summary>
    public RidePower m_WaterPower;

    /// <summary>
    /// The m_ bubble obj
    /// </summary>
    public GameObject m_BubbleObj;
    
    
    /// <summary>
    /// The m_ current weapon
    /// </summary>
    protected Transform m_CurrentWeapon;
    /// <summary>
    /// The m_ weapon animation
    /// </summary>
    protected Animation m_WeaponAnimation;


	/// <summary>
	/// The m_ weapon prefabs
	/// </summary>
	public Transform[] m_WeaponPrefabs;


	/// <summary>
	/// The m_ W weak power
	/// </summary>
	protected float m_WWeakPower = 0f;
	/// <summary>
	/// The m_ W weak time
	/// </summary>
	protected float m_WWeakTime = 0f;
    /// <summary>
    /// The m_ weapon lv2
    /// </summary>
    public GameData.ShopItemID m_WeaponLv2 = GameData.ShopItemID.BeastMasterWeaponV2;
    /// <summary>
    /// The m_ weapon lv3
    /// </summary>
    public GameData.ShopItemID m_WeaponLv3 = GameData.ShopItemID.BeastMasterWeaponV3;
    /// <summary>
    /// The m_ weapon v2 power
    /// </summary>
    public float m_WeaponV2Power = 2f;
    /// <summary>
    /// The m_ weapon v3 power
    /// </summary>
    public float m_WeaponV3Power = 3f;
    /// <summary>
    /// The m_ weapon v2 weak power
    /// </summary>
    public float m_WeaponV2WeakPower = 1f;
    /// <summary>
    /// The m_ weapon v3 weak power
    /// </summary>
    public float m_WeaponV3WeakPower = 1f;
    /// <summary>
    /// The m_ weapon v2 weak time
    /// </summary>
    public float m_WeaponV2WeakTime = 1f;
    /// <summary>
    /// The m_ weapon v3 weak time
    /// </summary>
    public float m_WeaponV3WeakTime = 1f;
	
	
	
    /// <summary>
    /// Starts this instance.
    /// </summary>
    void Start()
    {

		m_Ai = AITypeID.BasicGuard;

        Initialize();

    }

    /// <summary>
    /// Creates the mesh.
    /// </summary>
    protected override void CreateMesh()
    {
        base.CreateMesh();

        // Only prefab 0 is used here; UpgradLevel picks the higher tiers.
        if (m_WeaponPrefabs.Length > 0 && m_CurrentWeapon == null)
        {
            int wid = 0;

            m_CurrentWeapon = (Transform)Instantiate(m_WeaponPrefabs[wid], m_Transform.position, m_Transform.rotation);

            // The weapon has its own Animation component, which is driven alongside the body's
            // clips.
            m_WeaponAnimation = m_CurrentWeapon.animation;

            m_WeaponAnimation.Play(m_aniName);

        }
    }

    /// <summary>
    /// Updates the mesh.
    /// </summary>
    protected override void UpdateMesh()
    {
        base.UpdateMesh();
        // Keeps the weapon on the body each update. This requires CreateMesh or UpgradLevel to
        // have created m_CurrentWeapon first.
        m_CurrentWeapon.position = m_Transform.position;
        m_CurrentWeapon.eulerAngles = m_Transform.eulerAngles;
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
        base.DestroyMe();
        // The weapon is a separate instance, so it is destroyed together with the guard.
        if (m_CurrentWeapon != null)
        {
            Destroy(m_CurrentWeapon.gameObject);
        }
    }

    /// <summary>
    /// レベルアップ
    /// </summary>
    /// <param name="i"></param>
    public override void UpgradLevel(int i)
    {
        base.UpgradLevel(i);
		// wid is local and starts at -1, so each call re-evaluates the tier. The level 3 check
		// runs second and overrides level 2, including both weakness bonuses.
		int wid = -1;

        if (m_Lv >= 2 )
        {
            if (GameData.IsPurchaseShopItem(m_WeaponLv2) == true || (PlayerController.Inst.DEBUG_LV2 == true && !GameData.IsInitialized ))
            {
                wid = 1;
                m_WPower = m_WeaponV2Power;
				m_WWeakPower = m_WeaponV2WeakPower;
				m_WWeakTime = m_WeaponV2WeakTime;
            }
        }
        if (m_Lv >= 3 )
        {
            if (GameData.IsPurchaseShopItem(m_WeaponLv3) == true || (PlayerController.Inst.DEBUG_LV3 == true && !GameData.IsInitialized ))
            {
                wid = 2;
                m_WPower = m_WeaponV3Power;
				m_WWeakPower = m_WeaponV3WeakPower;
				m_WWeakTime = m_WeaponV3WeakTime;
            }
        }
        // Replaces the weapon only when an upgraded tier applies or no weapon exists. With wid
        // still -1 and no weapon, prefab 0 is used.
        if (wid > 0 || m_CurrentWeapon == null)
        {
            if (m_CurrentWeapon != null)
            {
                Destroy(m_CurrentWeapon.gameObject);
            }
            if (wid < 0 )
            {
                wid = 0;
            }

            m_CurrentWeapon = (Transform)Instantiate(m_WeaponPrefabs[wid], m_Transform.position, m_Transform.rotation);

            m_WeaponAnimation = m_CurrentWeapon.animation;

            m_WeaponAnimation.Play(m_aniName);

            // Aligns the new weapon's clip time with the body's so the swap keeps them in step.
            m_WeaponAnimation[m_aniName].time = m_Animator[m_aniName].time;
            
        }

    }

    /// <summary>
    /// アニメーションスタート
    /// </summary>

    protected override void StartAnimation()
    {
        base.StartAnimation();
        m_WeaponAnimation.Play("idle1");
	}

    protected override void PlayIdle()
    {
        base.PlayIdle();
        if (m_sleepEffects.m_IsSleep == true)
        {
            m_WeaponAnimation.CrossFade("sleep");
        }
        else
        {
            m_WeaponAnimation.CrossFade("idle1");
        }
    }

    protected override void PlayAttack()
    {
        base.PlayAttack();
        // Stopping a running attack clip rewinds it, so the cross-fade below restarts the swing
        // instead of continuing it.
        if (m_WeaponAnimation.IsPlaying("attack"))
        {
            m_WeaponAnimation.Stop();
        }
        m_WeaponAnimation.CrossFade("attack");
    }

    ///// <summary>
    ///// フレーム更新
    ///// </summary>
    void Update()
    {
        UpdateAction();
    }

    public override void SetRideType(int val)
    {

    }

    protected override bool FindWay()
    {
		return false;
    }

	
    protected override bool FindTarget()
    {
        if (m_sleepEffects.m_IsSleep == true)
        {
            return false;
        }

        return base.FindTarget();

    }

	
	
    /// <summary>
    /// Checks the eight cells around the guard on map 0 only, since the outer loop runs once. It
    /// keeps the farthest accepted hit and derives m_dir and m_AttackHeartPos from m_AttackTarget
    /// at each new best.
    /// </summary>
    protected bool FindOnNULL()
    {
        m_AttackTarget = null;

        int x = (int)m_Transform.position.x;
        int z = (int)m_Transform.position.z;
		
		float c = 0f;
        float maxdist = 0f;
		
		for( int j = 0 ; j < 1 ; j++ )
		{

	        for (int i = x - 1; i < x + 2 ; i += 1)
	        {
	            for (int j1 = z - 1; j1 < z + 2 ; j1 += 1)
	            {
					if( i == x && j1 == z )
					{
						continue;
					}
					
					float s = CanAttackTarget( i , j1 , j , ref c );
	
					if (s >= 0)
					{
	                    if (maxdist < s || maxdist == 0)
	                    {
	                        maxdist = s;
	
							// A diagonal neighbour gives XY_ROW centred on the target's cell.
							// Otherwise, a one-cell x difference gives Z_ROW at the target's x on
							// the guard's z row, and anything else gives X_ROW. Example: guard
							// cell (5,5) and target cell (6,5) give Z_ROW with heart (6, 0, 5.5).
							if( i != x && j1 != z )
							{
								m_dir = DIRID.XY_ROW;
								m_AttackHeartPos = new Vector3( (int)m_AttackTarget.m_Transform.position.x + 0.5f , 0f , (int)m_AttackTarget.m_Transform.position.z + 0.5f );
							}
							else
	                        if (Mathf.Abs((int)m_Transform.position.x - (int)m_AttackTarget.m_Transform.position.x) == 1 )
	                        {
	                            m_dir = DIRID.Z_ROW;
								
								m_AttackHeartPos =  new Vector3( ( (int)m_AttackTarget.m_Transform.position.x ) , 0f , z + 0.5f );
	
	                        }
	                        else
	                        {
	                            m_dir = DIRID.X_ROW;
								
								m_AttackHeartPos =  new Vector3( x + 0.5f , 0f , ( (int)m_AttackTarget.m_Transform.position.z )  );
							}
	                    }
					}
	            }
	        }
			
		}
		
        // Success is judged by maxdist, so only a hit at a positive distance counts.
        if (maxdist > 0)
        {
            return true;
        }

        return false;
    }
		
		
    /// <summary>
    /// Checks the twelve cells up to three away on the guard's own row and column, on map 0 and
    /// then map 1. It keeps the farthest accepted hit, so a map 1 hit can replace a nearer map 0
    /// hit.
    /// </summary>
    protected bool FindOnAir()
    {
        m_AttackTarget = null;

        int x = (int)m_Transform.position.x;
        int z = (int)m_Transform.position.z;
		
		float c = 0f;
        float maxdist = 0f;
		
		for( int j = 0 ; j < 2 ; j++ )
		{
	        for (int i = x - 3; i < x + 4 ; i += 1)
	        {
	            for (int j1 = z - 3; j1 < z + 4 ; j1 += 1)
	            {
					if( i == x && j1 == z )
					{
						continue;
					}
					
					// Drops cells that are off both the guard's row and column, which leaves a
					// plus shape.
					if( i != x && j1 != z )
					{
						continue;
					}
					
					float s = CanAttackTarget( i , j1 , j , ref c );
	
					if (s >= 0)
					{
	                    if (maxdist < s || maxdist == 0)
	                    {
	                        maxdist = s;
	
							// A cell in the same column means the target lies along z (Z_ROW);
							// otherwise it lies along x (X_ROW). Either way the heart is the
							// target's cell centre on the guard's line.
							if( i == x )
							{
								m_dir = DIRID.Z_ROW;
								m_AttackHeartPos = new Vector3( x + 0.5f , 0f , (int)m_AttackTarget.m_Transform.position.z + 0.5f );
							}
							else
	                        {
	                            m_dir = DIRID.X_ROW;
								m_AttackHeartPos = new Vector3( (int)m_AttackTarget.m_Transform.position.x + 0.5f , 0f , z + 0.5f );
	
	                        }
	                    }
					}
	            }
	        }
			
		}
		
        if (maxdist > 0)
        {
            return true;
        }

        return false;
	}


    /// <summary>
    /// 攻撃発生
    /// </summary>


    protected override void DoAttack()
    {

		if (m_AttckSound != null && GameData.EnableSound == true)
		{
		    m_audio.PlayOneShot(m_AttckSound);
		}
		
        if (m_AttackTarget != null && m_AttackTarget.m_Life > 0)
        {

            m_weakCounter++;
            // Weakness fires when the counter exceeds (int)((1 - m_weakProbability + 0.01) * 10).
            // Example: probability 0.3 gives 7, so the counter must reach 8 and every 8th attack
            // weakens. Probability 1 gives 0, so every attack weakens.
            if (m_weakCounter > (int)((1f - m_weakProbability + 0.01f) * 10f))
            {
                m_weakCounter = 0;
                m_CanWeak = true;
            }
            else
            {
                m_CanWeak = false;
            }

            if (m_CanWeak == true)
			{
		        // Here the weapon tier's time and power bonuses are added to the base weakness
		        // values.
		        m_AttackTarget.SetWeak(m_weakTimeLength + m_WWeakTime , m_WeakPower + m_WWeakPower);
			}

            float attackValue = GetAttackValue(m_AttackTarget.m_DefenseType);

            m_AttackTarget.SetDamage(this, attackValue);
			
			int x = (int)m_Transform.position.x;
			int z = (int)m_Transform.position.z;
			
			int tx = (int)m_AttackTarget.m_Transform.position.x;
            int tz = (int)m_AttackTarget.m_Transform.position.z;

		    //------------------------------------------------------
		        for (int i = tx-1; i < tx+2 ; i += 1 )
		        {
		            for (int j = tz-1; j < tz+2 ; j += 1 )
		            {
		                if (i==tx&&j==tz)
		                {
							continue;
		                }
		                if (i==x&&j==z)
		                {
							continue;
		                }

		                if (i!=x&&j!=z)
		                {
							continue;
		                }

		                float actorlife = 0f;

		                float cdist = CanAttackTarget(i, j, 0 ,ref actorlife);
		                if (cdist >= 0)
		                {
				            // Each accepted cell adds another GetAttackValue and SetDamage call
				            // through m_AttackTarget, using its defense type.
				            float attackValue2 = GetAttackValue(m_AttackTarget.m_DefenseType);
							
		                    m_AttackTarget.SetDamage(this, attackValue2 );
		                }
		            }
		        }
		    //------------------------------------------------------
        }

    }

    /// <summary>
    /// 攻撃発生
    /// </summary>

    protected void AttackOnNull()
    {
        // Area strike on map 0 shaped by m_dir and m_AttackHeartPos. Each accepted cell gets base
        // weakness when m_CanWeak is set, without the weapon bonuses, and then damage through
        // m_AttackTarget.
        float dist =0 ;
		
		for( int j = 0 ; j < 1 ; j++ )
		{


			if( m_dir == DIRID.XY_ROW )
			{
				int x = (int)m_Transform.position.x;
				int z = (int)m_Transform.position.z;
				
	            for ( int i = (int)m_AttackHeartPos.x - 2; i < (int)m_AttackHeartPos.x + 3 ; i += 1 )
	            {
	                for ( int j1 = (int)m_AttackHeartPos.z - 2; j1 < (int)m_AttackHeartPos.z + 3 ; j1 += 1 )
	                {
						dist = 0;
						// Restricts the 5x5 box around the heart to cells within one of the
						// guard's cell, so at most the guard's own 3x3 block is hit.
						if( Mathf.Abs( i - x ) > 1 || Mathf.Abs( j1 - z ) > 1 )
						{
							continue;
						}
	                    float c = CanAttackTarget( i , j1 , j , ref dist );
	
	                    if (c >= 0)
	                    {
					        float attackValue = GetAttackValue(m_AttackTarget.m_DefenseType);

						    if (m_CanWeak == true)
							{
						        m_AttackTarget.SetWeak(m_weakTimeLength, m_WeakPower);
							}
							
							m_AttackTarget.SetDamage(this, attackValue);
	                    }
	                }
	            }
	        }
            else if (m_dir == DIRID.X_ROW)
			{
	            // X_ROW covers five cells along x, two on either side of the heart's cell, on the
	            // heart's z row.
	            for (int i = (int)m_AttackHeartPos.x - 2; i < (int)m_AttackHeartPos.x + 3 ; i += 1 )
	            {
					dist = 0f;
					
	                float c = CanAttackTarget(i, (int)m_AttackHeartPos.z, j ,ref dist);
	
	                if (c >= 0)
	                {
				        float attackValue = GetAttackValue(m_AttackTarget.m_DefenseType);
						
					    if (m_CanWeak == true)
						{
					        m_AttackTarget.SetWeak(m_weakTimeLength, m_WeakPower);
						}
						
						m_AttackTarget.SetDamage(this, attackValue);
	                }
	            }
	        }
	        else
			{

	            // Z_ROW covers five cells along z on the heart's x column.
	            for (int i = (int)m_AttackHeartPos.z - 2; i < (int)m_AttackHeartPos.z + 3 ; i += 1)
	            {
					dist = 0f;
					
	                float c = CanAttackTarget( (int)m_AttackHeartPos.x, i , j , ref dist);
	
	                if (c >= 0)
	                {
				        float attackValue = GetAttackValue(m_AttackTarget.m_DefenseType);
						
					    if (m_CanWeak == true)
						{
					        m_AttackTarget.SetWeak(m_weakTimeLength, m_WeakPower);
						}
						
						m_AttackTarget.SetDamage(this, attackValue);
	                }
	            }
	        }
		}
    }

    /// <summary>
    /// Line strike on maps 0 and 1 from the cell next to the guard outward toward the heart. Unlike
    /// AttackOnNull, it applies no weakness.
    /// </summary>
    protected void AttackOnAir()
    {
        float dist =0 ;
		
		for( int j = 0 ; j < 2 ; j++ )
		{

	        if (m_dir == DIRID.X_ROW)
	        {
				int dirpow = 1;
				
				// The side is picked by comparing the heart with the guard's position. Example:
				// guard x 5.5 and heart x 3.5 give dirpow -1 and cells 4, 3 and 2.
				if( m_AttackHeartPos.x < m_Transform.position.x )
				{
					dirpow = -1;
				}
			
				int s = (int)m_Transform.position.x + dirpow;
				// Stops when s reaches four cells away, so exactly three cells are checked.
				while( s != (int)m_Transform.position.x + 4 * dirpow )
				{
					dist = 0;
	                float c = CanAttackTarget(s, (int)m_Transform.position.z, j , ref dist );
	
	                if (c >= 0)
	                {
				        float attackValue = GetAttackValue(m_AttackTarget.m_DefenseType);
					    m_AttackTarget.SetDamage(this , attackValue );
	                }
					s += dirpow;
				}
	        }
	        else
			{

				int dirpow = 1;
				
				if( m_AttackHeartPos.z < m_Transform.position.z )
				{
					dirpow = -1;
				}
			
				int s = (int)m_Transform.position.z + dirpow;
				while( s != (int)m_Transform.position.z + 4 * dirpow )
				{
					dist = 0;
	                float c = CanAttackTarget( (int)m_Transform.position.x , s , j , ref dist);
	
	                if (c >= 0)
	                {
				        float attackValue = GetAttackValue(m_AttackTarget.m_DefenseType);
					    m_AttackTarget.SetDamage(this , attackValue );
	                }
					s += dirpow;
				}
	        }
		}
	}

    /// <summary>
    /// Spawns a bubble half a unit above the guard and starts it toward m_AttackTarget and
    /// m_AttackHeartPos. The prefab must carry a ThrowObject component.
    /// </summary>
    protected void AttackOnWater()
    {
        Vector3 pos = m_Transform.position;
        pos.y += 0.5f;
        GameObject objThrowRing = (GameObject)Instantiate(m_BubbleObj, pos, m_Transform.rotation);

        ThrowObject throwObject = objThrowRing.GetComponent<ThrowObject>();
        throwObject.Initialize(m_AttackTarget , m_AttackHeartPos, this , m_PlayerGroupID);

		
        float attackValue = GetAttackValue(m_AttackTarget.m_DefenseType);
    }
}
