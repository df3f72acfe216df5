/*
 * A timed bomb. Initialize turns off contact hits, and each MAIN-state frame it sinks toward y =
 * -0.3 over water cells, burns its fuse and tints the mesh from white toward red. When the fuse
 * reaches zero it spawns an explosion effect and an ExplosionObject that carries its group and
 * power, then destroys itself.
 */
using UnityEngine;

public class BombObject : AttackObject {

	public Transform m_ExplosionEffects;
	public Transform m_ExplosionObject;

	protected float m_maxlifetime;

	public bool m_ShowTimeChangeEffects = true;

	// Use this for initialization
	void Start () {
		// The full fuse is kept for the tint ratio: the colour is (1, t, t) with t = remaining /
		// max, e.g. a 3 s fuse with 1.5 s left gives (1, 0.5, 0.5).
		m_maxlifetime = m_LifeTime;
		if(m_Sound != null && GameManager.Inst != null && GameManager.IsState(GameManager.MAIN.Instance) && GameData.EnableSound) {
			audio.PlayOneShot(m_Sound);
		}
	}
	
	// Update is called once per frame
	void Update () {
		UpdateAction();
		UpdateMesh();
	}

	public override void Initialize (Vector3 tarpos, ActionBase owner, ActionBase.PlayerGroupID group) {

		base.Initialize (tarpos, owner, group);

		// Here m_CanAttack also means the fuse is burning: it stays false until the countdown hits
		// zero, which lets the explosion code below run.
		m_CanAttack = false;
		m_Transform.position = m_TargetPos;
		UpdateMesh();
	}

	protected override void UpdateAction () {

		if(!GameManager.IsState(GameManager.MAIN.Instance)) return;

		if(!m_CanAttack) {

			//落下物
			GWUtility.MapData mapdata = GWUtility.Instance.GetData(m_Transform.position.x, m_Transform.position.z);
			if(mapdata != null && mapdata.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStandWater) {
				if(m_Transform.position.y > -0.3f) {
					m_Transform.Translate(new Vector3(0,-m_MoveSpeed * Time.deltaTime,0));
					if(m_Transform.position.y < -0.3f) {
						m_Transform.position = new Vector3(m_Transform.position.x,-0.3f,m_Transform.position.z);
					}
				}
			}

			if(m_LifeTime > 0) {
				m_LifeTime -= Time.deltaTime;

				// Clamping to zero keeps the tint ratio from going negative.
				if(m_LifeTime < 0) {
					m_LifeTime = 0;
				}

				if(m_ShowTimeChangeEffects) m_Mesh.renderer.material.color = new Color(1, m_LifeTime / m_maxlifetime, m_LifeTime / m_maxlifetime);
			}

			if(m_LifeTime <= 0) {
				m_CanAttack = true;
			} else {
				return;
			}
		}

		Vector3 createpos = m_Transform.position;
		// The effect is spawned at a fixed height of 0.5, while the explosion object uses the
		// bomb's real position.
		createpos.y = 0.5f;
		Instantiate(m_ExplosionEffects, createpos, Quaternion.identity);

		Transform obj = Instantiate(m_ExplosionObject, m_Transform.position, Quaternion.identity) as Transform;
		ExplosionObject script = obj.GetComponent<ExplosionObject>();
		if(script != null) {
			// No owner is passed on, and the bomb's power is copied after Initialize.
			script.Initialize(m_Transform.position, null, m_PlayerGroupID);
			script.m_Power = m_Power;
		}

		DestroyMe();
	}


}
