/*
 * Drives a guard with one separately instantiated weapon model that follows the body each update
 * and mirrors its idle, sleep and attack animations. CreateMesh builds the starting model from
 * prefab 0. UpgradLevel picks the prefab and damage from the level and purchased shop items, and
 * replaces the model when an upgraded tier applies. The weapon must exist before UpdateMesh and
 * the animation methods run, because they use it without a null check.
 */
using UnityEngine;

[AddComponentMenu("Game/Actor/Guard/GuardMelee")]
public class GuardMelee : ActionBase
{

    /// <summary>
    /// The m_ weapon prefabs
    /// </summary>
    public Transform[] m_WeaponPrefabs;


    /// <summary>
    /// The m_current weapon.
    /// </summary>
    protected Transform m_CurrentWeapon;
    /// <summary>
    /// The m_ weapon animation
    /// </summary>
    protected Animation m_WeaponAnimation;

    public GameData.ShopItemID m_WeaponLv2;
    public float m_WeaponV1Power;
    /// <summary>
    /// The m_ weapon lv3
    /// </summary>
    public GameData.ShopItemID m_WeaponLv3 = GameData.ShopItemID.MeleeWeaponV3;

    /// <summary>
    /// The m_ weapon v2 power
    /// </summary>
    public float m_WeaponV2Power = 2f;
    /// <summary>
    /// The m_ weapon v3 power
    /// </summary>
    public float m_WeaponV3Power = 3f;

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

        if (m_WeaponPrefabs.Length > 0 && m_CurrentWeapon == null)
        {
            int wid = 0;

            m_CurrentWeapon = (Transform)Instantiate(m_WeaponPrefabs[wid], m_Transform.position, m_Transform.rotation);

            m_WeaponAnimation = m_CurrentWeapon.animation;

            m_WeaponAnimation.Play(m_aniName);

            // Matches the weapon's clip time to the body's so both start in step.
            m_WeaponAnimation[m_aniName].time = m_Animator[m_aniName].time;
        }
    }

    /// <summary>
    /// Updates the mesh.
    /// </summary>
    protected override void UpdateMesh()
    {
        

        base.UpdateMesh();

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
		// wid is local at -1, so each call re-evaluates the tier. Level 3 overrides level 2 when
		// both apply, and -1 with no weapon falls back to prefab 0.
		int wid = -1;
        if (m_Lv >= 2)
        {
            if (GameData.IsPurchaseShopItem(m_WeaponLv2) == true || ( PlayerController.Inst.DEBUG_LV2 == true && !GameData.IsInitialized ))
            {
                wid = 1;
                m_WPower = m_WeaponV2Power;
            }
        }
        if (m_Lv >= 3)
        {
            if (GameData.IsPurchaseShopItem(m_WeaponLv3) == true || ( PlayerController.Inst.DEBUG_LV3 == true && !GameData.IsInitialized ) )
            {
                wid = 2;
                m_WPower = m_WeaponV3Power;
            }
        }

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

            m_WeaponAnimation[m_aniName].time = m_Animator[m_aniName].time;
        }

    }

    protected override void StartAnimation()
    {
        // Above level 1, neither the base start nor the weapon idle runs.
        if (m_Lv > 1)
        {
            return;
        }
        base.StartAnimation();
        m_WeaponAnimation.Play("idle1");
    }

    protected override void PlayIdle()
    {
        base.PlayIdle();
        if (m_sleepEffects.m_IsSleep == true)
        {
            // Sleep blends in over 2 seconds, while idle uses the default fade.
            m_WeaponAnimation.CrossFade("sleep" , 2f );
        }
        else
        {
            m_WeaponAnimation.CrossFade("idle1");
        }
    }

    protected override void PlayAttack()
    {
        base.PlayAttack();
        // Stopping a running attack clip rewinds it, so each attack restarts the swing.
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

	
    protected override bool FindWay()
    {
		return false;
    }

		


}
