/*
 * A stationary guard with one upgrade level. Its attack spawns m_ThrowObject at its head joint and
 * initializes it toward the current target. With the water skill bought, each attack raises
 * m_weakCounter, and once the counter passes a threshold that throw causes poison.
 */
using UnityEngine;

public class GuardWater : ActionBase {

	public GameObject m_ThrowObject;

	protected Transform m_head;
	float m_flyHeight = 0;
	protected Vector3 m_TartPos;

	public float m_SkillPossility = 0.5f;

	void Start()
	{
		m_Ai = AITypeID.BasicGuard;
		Initialize();
		// If this joint path is not found, m_head stays null and attacks start 2 units above the
		// guard instead.
		m_head = m_Mesh.FindChild("joint1/joint2/joint3/joint4/joint5");
	}
	

	void Update () {

		UpdateAction();
	}

	protected override bool FindWay() {
		return false;
	}

	protected override void IniUpgradeLevel () {
		m_LvMax = 1;
	}

	protected override void DoAttack () {

		Vector3 createpos;
		if(m_head != null) createpos = m_head.position;
		else {
			createpos = m_Transform.position;
			createpos.y += 2;
		}

		if(m_AttckSound != null && GameData.EnableSound) m_audio.PlayOneShot(m_AttckSound);
		GameObject createobj = Instantiate(m_ThrowObject, createpos, m_Transform.rotation) as GameObject;
		ThrowObject script = createobj.GetComponent<ThrowObject>();

		bool cp = false;
		if(GameData.IsPurchaseShopItem(GameData.ShopItemID.WaterSkill) || (PlayerController.Inst.DEBUG_LV2 && !GameData.IsInitialized)) {
			m_weakCounter ++;
			// The threshold is 10 * (1 - p + 0.01). With p = 0.5 it is 5.1, so the sixth attack
			// poisons and the counter resets. With p = 1 it is 0.1, so every attack poisons.
			if(m_weakCounter > 10 * (1 - m_SkillPossility + 0.01f)) {
				cp = true;
				m_weakCounter = 0;
			}
		}
		script.Initialize(m_AttackTarget, m_TartPos, this, m_PlayerGroupID);
		script.m_CausePoision = cp;
		float damage = GetAttackValue(m_AttackTarget.m_DefenseType);
	}

	void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "Guard.tif");
	}

}
