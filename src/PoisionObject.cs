/*
 * A poison cloud. It drops from 3 units above its target to the ground and rests there until its
 * lifetime runs out. When an Enemy or Guard of another group enters it, it calls SetPoision with
 * its length, phase and power instead of dealing damage. Its trigger ignores m_CanAttack and never
 * destroys the cloud, so every entry poisons again.
 */
using UnityEngine;

public class PoisionObject : AttackObject {

    public float m_poisionLength = 6;
    public float m_poisionPhase = 1.5f;

	// Use this for initialization
	void Start () {
		if(m_Sound != null && GameManager.Inst != null && GameManager.IsState(GameManager.MAIN.Instance) && GameData.EnableSound) {
			audio.PlayOneShot(m_Sound);
		}
	}
	

	public override void Initialize (Vector3 tarpos, ActionBase owner, ActionBase.PlayerGroupID group) {
		
		base.Initialize (tarpos, owner, group);
		
		m_TargetPos.y += 3;
		m_Transform.position = m_TargetPos;
		UpdateMesh();
	}

	protected override void UpdateAction () {

		if(!GameManager.IsState(GameManager.MAIN.Instance)) return;
		base.UpdateAction ();
		m_Transform.Translate(new Vector3(0,-m_MoveSpeed * Time.deltaTime,0));

		// Ground height is 0 on land and -0.4 over water cells. Where the map gives no data, no
		// clamp is applied.
		float yrange = 0;
		GWUtility.MapData mapdata = GWUtility.Instance.GetData(m_Transform.position.x, m_Transform.position.z);
		if(mapdata != null) {
			if(mapdata.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStandWater) {
				yrange = -0.4f;
			}

			if(m_Transform.position.y < yrange) {
				Vector3 pos = m_Transform.position;
				pos.y = yrange;
				m_Transform.position = pos;
			}
		}
	}

	void Update () {
		UpdateAction();
		UpdateMesh();
	}

	void OnTriggerEnter(Collider col) {
		if(col.tag.CompareTo("Enemy") != 0 && col.tag.CompareTo("Guard") != 0) return;
		ActionBase target = col.GetComponent<ActionBase>();
		if(target.m_PlayerGroupID != m_PlayerGroupID) {
			if(IsAttackPossible(target.m_DefenseType)) {
				target.SetPoision(m_poisionLength, m_poisionPhase, m_Power);
			}
		}
	}
}
