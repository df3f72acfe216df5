/*
 * A sword driven by m_attackState. In state 0 it sits on m_Locator and its mesh scale grows from 0
 * to 1 over one second; in state 1 it flies at the target set by SetTarget. A throw ends after 2
 * seconds, or on hitting an Enemy-tagged collider outside the player's group, which takes damage.
 * Either way it falls back to idle at scale 0, so it grows again at the locator.
 */
using UnityEngine;

public class DragonSwords : EntityBase {

	public int m_attackState;

	public Transform m_Locator;

	ActionBase m_owner;
	internal ActionBase m_target;
	internal Vector3 m_targetPos;

	float m_scale;

	public float m_LifeTime = 1;
	protected float m_MoveSpeed = 4;

	public float m_power = 1;

	float m_RotateSpeed = 2;


	// Use this for initialization
	void Start ()
	{
		Serialized();
		CreateMesh();
	}

	public void Ini () {
		m_Transform = transform;
	}

	void OnDisable () {
		DestroyMesh();
	}

	// Update is called once per frame
	void Update () {

		if(m_attackState == 0) {
			UpdateIdle();
		} else if(m_attackState == 1) {
			UpdateThrow();
		}
		UpdateMesh();
	}

	public void SetTarget (ActionBase target, float power, ActionBase owner) {
		m_attackState = 1;
		m_target = target;
		m_targetPos = target.m_Transform.position;
		// A flying target is aimed at half its height above its position.
		if(m_target != null && m_target.m_fly) {
			m_targetPos.y += target.m_Height * 0.5f;
		}
		m_power = power;
		m_owner = owner;
		m_LifeTime = 2;
	}

	protected virtual void UpdateThrow () {

		// Pause freezes only the throw; the idle state keeps following the locator.
		if(GameManager.IsState(GameManager.PAUSE.Instance)) return;

		if(m_LifeTime > 0) {
			m_LifeTime -= Time.deltaTime;
		}
		
		if(m_LifeTime <= 0) {
			m_LifeTime = 0;

			m_attackState = 0;
			m_scale = 0;
			UpdateIdle();
			return;
		}

		// With no target the sword stays still until its 2 s lifetime ends. Otherwise it steers at
		// the target's current position each frame, not at the stored m_targetPos.
		if(m_target != null) {
			Vector3 targetpos = m_target.m_Transform.position;
			if(m_target != null && m_target.m_fly) {
				targetpos.y += m_target.m_Height * 0.5f;
			}
			m_Transform.LookAt(targetpos);
			m_Transform.Translate(0,0,m_MoveSpeed * Time.deltaTime);
		}
	}

	protected virtual void UpdateIdle () {

		if(m_Locator == null) return;

		if(m_scale < 1) {
			m_scale += 1 * Time.deltaTime;
			if(m_scale > 1) m_scale = 1;
		}

		// While idle the lifetime is pinned at 2.
		m_LifeTime = 2;
		m_Transform.position = m_Locator.position;
		m_Transform.rotation = m_Locator.rotation;
		m_Mesh.localScale = new Vector3(m_scale, m_scale, m_scale);
	}

	void OnTriggerEnter(Collider col) {
		if(m_attackState == 0) return;


		if(col.tag.CompareTo("Enemy") != 0) return;
		ActionBase target = col.GetComponent<ActionBase>();
		// The group check compares against the player's group, not the owner's.
		if(target.m_PlayerGroupID != PlayerController.Inst.m_MyGroupID) {
			target.SetDamage(m_owner, m_power);

			m_attackState = 0;
			m_scale = 0;
			UpdateIdle();
		}
	}
}
