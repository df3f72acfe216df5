/*
 * Stationary ranged guard that never pathfinds and, on attack, spawns a projectile from its hand
 * bone aimed at where the target stood when it was found. It keeps a separate weapon model whose
 * position, rotation and animation follow the character each frame. Upgrading changes the weapon
 * tier m_Wid and raises m_WPower when the matching shop item is bought, or when the debug levels
 * are on before game data has loaded.
 */
using UnityEngine;

/// <summary>
/// 基礎守衛 ,射箭
/// </summary>

[AddComponentMenu("Game/Actor/Guard/BasicGuard")]
public class BasicGuard : ActionBase
{

	public Transform[] m_WeaponPrefabs;    //武器


	protected Transform m_CurrentWeapon;
	protected Animation m_WeaponAnimation;
	public GameObject[] m_ThrowObject;  //發射
	public Transform m_Hand;  //手點
	protected Vector3 m_TartPos; //目標位置
	
	public bool m_useObjectHand = false; 

	/// <summary>
	/// Index into both m_WeaponPrefabs and m_ThrowObject, so both arrays need an entry for each
	/// weapon tier in use (0, 1, 2).
	/// </summary>
	private int m_Wid = 0;

	public GameData.ShopItemID m_WeaponLv2 = GameData.ShopItemID.ArrowWeaponV2;
	public GameData.ShopItemID m_WeaponLv3 = GameData.ShopItemID.ArrowWeaponV3;
	public float m_WeaponV2Power = 2;          //武器二倍力量
	public float m_WeaponV3Power = 3;              //召喚魔法力量


    /// <summary>
    /// Inserted into the bone path as the side letter of the hand bone only; the clavicle and arm
    /// segments of that path stay on the left side.
    /// </summary>
    public string m_WhichHand = "L";


    void Start()
    {
        m_Ai = ActionBase.AITypeID.BasicGuard;
		Initialize();
		if(!m_useObjectHand){
			m_Hand = m_Mesh.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 "+m_WhichHand+" Hand");
        }
    }
	
	
	void Update () {

		// While paused, stops both the character and the weapon clips, but still runs UpdateAction
		// afterwards.
		if(GameManager.IsState(GameManager.PAUSE.Instance)){
			if(m_Animator!=null && m_Animator.isPlaying){
				m_Animator.Stop(m_aniName);
			}

			if(m_WeaponAnimation!=null && m_WeaponAnimation.isPlaying){
				m_WeaponAnimation.Stop(m_aniName);
			}

		}

		UpdateAction();
	}
	
	
	protected override void CreateMesh() {
        base.CreateMesh();

		if(m_WeaponPrefabs.Length>0 && m_CurrentWeapon == null)
		{

			m_Wid = 0;
            m_CurrentWeapon = (Transform)Instantiate(m_WeaponPrefabs[m_Wid],m_Transform.position,m_Transform.rotation);
            m_WeaponAnimation = m_CurrentWeapon.animation;
			m_WeaponAnimation.Play(m_aniName);
            // Starts the weapon clip at the same time point as the character clip so both play in
            // step; m_Animator must have a clip named m_aniName.
            m_WeaponAnimation[m_aniName].time = m_Animator[m_aniName].time;



		}

        
		
	}

	protected override void UpdateMesh() {
		base.UpdateMesh ();
		// The weapon model is a separate scene object, so it is placed on the actor's transform on
		// every mesh update.
		m_CurrentWeapon.position = m_Transform.position;
        m_CurrentWeapon.eulerAngles = m_Transform.eulerAngles;
    }
	
	protected override void DestroyMesh()
	{
        base.DestroyMesh();
	}
	
    public override void DestroyMe(){
        base.DestroyMe();
        if (m_CurrentWeapon != null)
        {
            Destroy(m_CurrentWeapon.gameObject);
        }
	}

	
	public override void UpgradLevel(int i)
	{
        base.UpgradLevel(i);
		if(!m_useObjectHand){
			m_Hand = m_Mesh.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 "+m_WhichHand+" Hand");
		}
		// The level 3 check runs after the level 2 check, so when both tiers are unlocked the
		// higher one wins; e.g. m_Lv 3 with both items bought ends with m_Wid 2 and
		// m_WeaponV3Power.
		if(m_Lv >= 2){

            if (GameData.IsPurchaseShopItem(m_WeaponLv2) || (PlayerController.Inst.DEBUG_LV2 && !(GameData.IsInitialized)))
            {
				m_Wid = 1;
				m_WPower = m_WeaponV2Power;
			}
		}
		if(m_Lv >= 3){
            if (GameData.IsPurchaseShopItem(m_WeaponLv3) || (PlayerController.Inst.DEBUG_LV3 && !(GameData.IsInitialized)))
			{
				m_Wid = 2;
				m_WPower = m_WeaponV3Power;
			}
		}

		// Rebuilds the weapon when a higher tier is selected or none exists yet, destroying the
		// old model first so two weapon models do not coexist.
		if(m_Wid>0 || m_CurrentWeapon==null)
		{
			if(m_CurrentWeapon!=null){
				Destroy(m_CurrentWeapon.gameObject);
			}
			if(m_Wid<0){
				m_Wid = 0;
			}

			m_CurrentWeapon = (Transform)Instantiate(m_WeaponPrefabs[m_Wid],m_Transform.position,m_Transform.rotation);


            m_WeaponAnimation = m_CurrentWeapon.animation;
            m_WeaponAnimation.Play(m_aniName);
            m_WeaponAnimation[m_aniName].time = m_Animator[m_aniName].time;
		}
	}
	
	protected override void  StartAnimation()
	{
		// Above level 1 the start animation is skipped entirely, including the base call.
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
        if (m_sleepEffects.m_IsSleep)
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
   
        if (m_WeaponAnimation.IsPlaying("attack"))
        {
            m_WeaponAnimation.Stop();
        }

        m_WeaponAnimation.CrossFade("attack");
		
	}

    protected override bool FindWay()
    {
		return false;
    }

    /// <summary>
    ///     查找敵人
    /// </summary>
    /// <returns></returns>
    protected override bool FindTarget()
    {
        bool found = base.FindTarget();

        // Caches the target's position at the moment it is found; projectiles are aimed at this
        // point rather than at the moving target.
        if (found)
            m_TartPos = m_AttackTarget.m_Transform.position;

        return found;
    }

	protected override void DoAttack()
	{
        
		Vector3 pos;
        // Without a hand bone, the projectile starts two units above the actor's origin.
        if (m_Hand != null)
        {
            pos = m_Hand.position;
        }
        else
        {
            pos = m_Transform.position;
            pos.y += 2;
        }

        if (m_AttckSound != null && GameData.EnableSound)
        {
            m_audio.PlayOneShot(m_AttckSound);
        }

        GameObject arrow = (GameObject)(Instantiate(m_ThrowObject[m_Wid], pos, m_Transform.rotation));
        ThrowObject a = arrow.GetComponent<ThrowObject>();
        a.Initialize(m_AttackTarget,m_TartPos,this,m_PlayerGroupID);

        float injure = GetAttackValue(m_AttackTarget.m_DefenseType);
	}

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Guard.tif");
    }
}
