/*
 * A support guard that does not hit enemies. Each DoAttack adds its m_Affects buff to each
 * same-group actor tagged Guards in the eight cells around it, and DestroyMe removes it from that
 * ring. A separate weapon model copies the body's idle and attack animations, and a music effect
 * at height 1.3 goes away with the mesh.
 */
using UnityEngine;

public class Wizard : ActionBase {

	public Transform[] m_WeaponPrefabs;
	protected Transform m_CurrentWeapon;
	protected Animation	m_WeaponAnimation;

	public Transform m_MusicFXPrefab;
	protected Transform m_MusicFx;

	protected GameData.ShopItemID m_WeaponLv2 = GameData.ShopItemID.WizardWeaponV2;

	public float m_W2AttackPower = +0.03f;
	public float m_W2AttackSpeed = +0.01f;

	void Start()
	{
		m_Ai = AITypeID.BasicGuard;
		Initialize();

		Vector3 fxpos = m_Transform.position;
		fxpos.y = 1.3f;
		m_MusicFx = Instantiate(m_MusicFXPrefab, fxpos, Quaternion.identity) as Transform;
	}
	

	void Update () {
		UpdateAction();
	}

	protected override void CreateMesh ()
	{
		base.CreateMesh();

		// The weapon is made only once, and the level-2 weapon also adds its bonus to m_Affects
		// inside this same guard.
		if(m_WeaponPrefabs.Length > 0 && m_CurrentWeapon == null) {

			int wpnid = 0;
			if(GameData.IsPurchaseShopItem(m_WeaponLv2) || (PlayerController.Inst.DEBUG_LV2 && !GameData.IsInitialized)) {
				wpnid = 1;
				m_Affects.m_power += m_W2AttackPower;
				m_Affects.m_attackSpeed += m_W2AttackSpeed;
			}

			m_CurrentWeapon = Instantiate(m_WeaponPrefabs[wpnid], m_Transform.position, m_Transform.rotation) as Transform;
			m_WeaponAnimation = m_CurrentWeapon.animation;
			m_WeaponAnimation.Play(m_aniName);
			// Copying the body's clip time keeps the weapon in step with the body.
			m_WeaponAnimation[m_aniName].time = m_Animator[m_aniName].time;
		}

	}

	protected override void DestroyMesh ()
	{
		base.DestroyMesh ();

		if(m_MusicFx != null) Destroy(m_MusicFx.gameObject);
	}


	protected override bool FindWay() {
		return true;
	}

	protected override bool FindTarget() {
		return true;
	}

	protected override void StartAnimation () {
		// Above level 1 the start animation is skipped, including the weapon's idle.
		if(m_Lv > 1) return;
		base.StartAnimation ();
		m_WeaponAnimation.Play("idle1");
	}
	protected override void PlayIdle () {
		base.PlayIdle();
		m_WeaponAnimation.CrossFade("idle1");
	}
	protected override void PlayAttack () {
		base.PlayAttack();
		m_WeaponAnimation.CrossFade("attack");
	}

	public override void DestroyMe () {
	
		base.DestroyMe ();

		int px = (int)m_Transform.position.x;
		int pz = (int)m_Transform.position.z;
		
		// The ring covers px-1..px+1 and pz-1..pz+1. For example, a wizard at (4,7) visits x 3..5
		// and z 6..8 and skips (4,7).
		for(int i=px-1;i < px+2;i++) {
			for(int j=pz-1;j < pz+2;j++) {
				if(i == px && j == pz) {
					continue;
				}

				GWUtility.MapData retdata = GWUtility.Instance.GetData(i,j);
				if(retdata == null || retdata.actor == null || retdata.actor.tag != "Guards") continue;

				ActionBase target = retdata.actor as ActionBase;

				if(target.m_PlayerGroupID != m_PlayerGroupID) continue;

				// Removal scans the cells as they are now, so only the current neighbours lose the
				// buff.
				target.RemovedWizardAffect(m_Affects);
			}
		}

		if(m_CurrentWeapon != null) Destroy (m_CurrentWeapon.gameObject);
	}

	protected override void DoAttack () {

		int px = (int)m_Transform.position.x;
		int pz = (int)m_Transform.position.z;
		
		for(int i=px-1;i < px+2;i++) {
			for(int j=pz-1;j < pz+2;j++) {
				if(i == px && j == pz) {
					continue;
				}
				
				GWUtility.MapData retdata = GWUtility.Instance.GetData(i,j);
				if(retdata == null || retdata.actor == null || retdata.actor.tag != "Guards") continue;
				
				ActionBase target = retdata.actor as ActionBase;
				
				if(target.m_PlayerGroupID != m_PlayerGroupID) continue;
				
				target.AddWizardAffect(m_Affects);
			}
		}
	}

}
