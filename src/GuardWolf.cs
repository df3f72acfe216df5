/*
 * A stationary guard with two forms chosen by m_fly. On the ground it uses the base attack,
 * sometimes doubling its power when the wolf skill is owned. In the air it hovers at height 1 and
 * throws m_ThrowObject[0] from a hand joint at its target. Upgrading adds m_SkillPower at most
 * once.
 */
using UnityEngine;

public class GuardWolf : ActionBase {

	public GameObject[] m_ThrowObject;

	float m_flyHeight = 0;

	public float m_SkillPower;
	public Transform m_Hand;

	public float m_SkillPossility = 0.5f;

	void Start()
	{
		m_Ai = AITypeID.BasicGuard;
		Initialize();

		// The hand joint is looked up only for the flying form, and only that form uses it.
		if(m_fly) m_Hand = m_Mesh.FindChild("joint15/joint16/joint17");

	}


	void Update () {
		UpdateAction();
	}

	protected override bool FindWay() {
		return false;
	}

	protected override void DoAttack () {

		// Power is saved here and restored at the end, so a doubled hit lasts for this one attack
		// only.
		float pow = m_Power;

		if(m_AttckSound != null && GameData.EnableSound) m_audio.PlayOneShot(m_AttckSound);

		if(!m_fly) {
			if(GameData.IsPurchaseShopItem(GameData.ShopItemID.WolfSkill) || (PlayerController.Inst.DEBUG_LV2 && !GameData.IsInitialized)) {
				m_weakCounter ++;
				// This is the same threshold as the water guard: with p = 0.5 it is 5.1, so every
				// sixth ground attack deals double power.
				if(m_weakCounter > 10 * (1 - m_SkillPossility + 0.01f)) {
					m_Power *= 2;
					m_weakCounter = 0;
				}
			}
		}

		if(!m_fly) {
			base.DoAttack ();
		} else if (m_fly && m_AttackTarget != null) {
			GameObject createobj = Instantiate(m_ThrowObject[0], m_Hand.position, m_Transform.rotation) as GameObject;
			ThrowObject script = createobj.GetComponent<ThrowObject>();
			script.Initialize(m_AttackTarget, m_AttackTarget.m_Transform.position, this, m_PlayerGroupID);
		}

		m_Power = pow;
	}

	protected override void IniUpgradeLevel () {
		m_LvMax = 1;

		// Since && binds tighter than ||, each debug clause needs both parts. The else-if keeps
		// m_SkillPower from being added twice.
		if(GameData.IsPurchaseShopItem(GameData.ShopItemID.FlySkill)
		   || PlayerController.Inst.DEBUG_LV2 && !GameData.IsInitialized) {
			m_Power += m_SkillPower;
		} else if(GameData.IsPurchaseShopItem(GameData.ShopItemID.WolfSkill) || PlayerController.Inst.DEBUG_LV2 && !GameData.IsInitialized) {
			m_Power += m_SkillPower;
		}
	}

	protected override void UpdateMesh () {
		if(!m_fly) {
			base.UpdateMesh();
			return;
		}

		// It climbs 3 units per second and reaches height 1 in about a third of a second. The
		// transform gets the height too, not only the mesh.
		if(m_flyHeight < 1) {
			m_flyHeight += Time.deltaTime * 3;
		}
		if(m_flyHeight > 1) {
			m_flyHeight = 1;
		}

		Vector3 m_MeshPos = m_Transform.position;
		m_MeshPos.y = m_flyHeight;
		m_Transform.position = m_MeshPos;
		
		if(m_Mesh != null) {
			m_Mesh.position = m_MeshPos;
			m_Mesh.eulerAngles = m_Transform.eulerAngles;
		}
	}

}
