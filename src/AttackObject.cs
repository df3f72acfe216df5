/*
 * A short-lived attack item. Initialize registers it with ActorManager and marks its map cell as
 * holding an item. Each frame in the MAIN state it counts down its lifetime, then clears that cell
 * and destroys itself. When a collider tagged Enemy or Guard from another player group enters its
 * trigger, it applies damage through SetTargetDamage, and with m_AttackOnce it stops further hits
 * and destroys itself. Subclasses override Initialize, UpdateAction, IsAttackPossible and
 * SetTargetDamage to change placement, motion and who can be hit.
 */
using UnityEngine;

public class AttackObject : EntityBase {

	public GameData.ItemMapID TYPEID = GameData.ItemMapID.NULL;

	public float m_MoveSpeed = 2;

	public float m_LifeTime = 3;

	public bool m_AttackOnce = true;

	public float m_Power = 1;

	protected ActionBase m_Owner;

	protected Vector3 m_TargetPos;
	protected ActionBase.PlayerGroupID m_PlayerGroupID;

	protected bool m_CanAttack = true;

	public AudioClip m_Sound;

	// Use this for initialization
	void Start () {
		// Only when nothing called Initialize earlier does Start set itself up, at its own
		// position with no owner and the Green group, so registration happens once.
		if(!m_isIni) {
			m_Transform = transform;
			Initialize(m_Transform.position, null, ActionBase.PlayerGroupID.Green);
		}
	}

	protected bool m_isIni = false;

	void OnDisable() {
		ActorManager.Inst.RemoveItem(this);
	}

	public virtual void Initialize(Vector3 tarpos, ActionBase owner, ActionBase.PlayerGroupID group) {

		m_isIni = true;
		Serialized();
		CreateMesh();

		m_TargetPos = tarpos;
		m_Transform.position = m_TargetPos;
		
		m_Owner = owner;
		m_PlayerGroupID = group;

		ActorManager.Inst.AddItem(this);

		// The map cell comes from truncating x and z, e.g. position (2.7, 0, 5.9) marks cell
		// (2,5). DestroyMe truncates the same way, so x and z must not change in between.
		int px = (int)m_Transform.position.x;
		int pz = (int)m_Transform.position.z;

		GWUtility.MapData mapdata = GWUtility.Instance.GetData(px,pz);
		mapdata.m_hasItem = true;
	}

	
	// Update is called once per frame
	void Update () {

		UpdateAction();
		UpdateMesh();
	}

	public float m_costChange = 1.2f;

	protected virtual void UpdateAction () {
	
		// A negative lifetime stops the countdown for good, while a lifetime of exactly zero
		// destroys the item on the next MAIN-state frame.
		if(m_LifeTime < 0) return;

		if(!GameManager.IsState(GameManager.MAIN.Instance)) return;

		if(m_LifeTime > 0) {
			m_LifeTime -= Time.deltaTime;
		}

		if(m_LifeTime <= 0) {
			DestroyMe();
			return;
		}
	}

	public override void DestroyMe () {
		int px = (int)m_Transform.position.x;
		int pz = (int)m_Transform.position.z;
		
		GWUtility.MapData mapdata = GWUtility.Instance.GetData(px,pz);
		mapdata.m_hasItem = false;

		base.DestroyMe ();
	}

	void OnTriggerEnter(Collider col) {
		if(!m_CanAttack) return;
		if(col.tag.CompareTo("Enemy") != 0 && col.tag.CompareTo("Guard") != 0) return;
		ActionBase target = col.GetComponent<ActionBase>();
		if(target.m_PlayerGroupID != m_PlayerGroupID) {
			if(IsAttackPossible(target.m_DefenseType)) {
				SetTargetDamage(target);
				if(m_AttackOnce) {
					m_CanAttack = false;
					DestroyMe();
				}
			}
		}
	}

	protected virtual bool IsAttackPossible (ActionBase.DefenseTypeID did) {
		return true;
	}

	protected virtual void SetTargetDamage(ActionBase target) {
		target.m_MyPriceChange = m_costChange;
		target.SetDamage(m_Owner, m_Power);
	}
}
