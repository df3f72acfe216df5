using UnityEngine;

/// <summary>
/// A projectile (arrow, spear, stone, bubble): flies from where it was made to the aimed point and
/// on arrival deals its owner's attack to the target, as the owner's own attack would.
/// </summary>
public class ThrowObject : MonoBehaviour {

	public float	m_Speed = 12f;			// units per second
	public float	m_ArcHeight = 0.5f;		// height of the arc over the straight line

	public bool		m_CausePoision;			// set by GuardWater after Initialize
	public float	m_PoisionLength = 6f;
	public float	m_PoisionPhase = 1.5f;
	public float	m_PoisionDamage = 0.02f;	// fraction of max life per tick

	protected Transform		m_Transform;
	protected ActionBase	m_Target;
	protected ActionBase	m_Owner;
	protected ActionBase.PlayerGroupID	m_PlayerGroupID;
	protected Vector3		m_StartPos;
	protected Vector3		m_TargetPos;
	protected float			m_Length;
	protected float			m_Flown;
	protected bool			m_isIni = false;

	public void Initialize(ActionBase target, Vector3 targetPos, ActionBase owner, ActionBase.PlayerGroupID group)
	{
		m_Transform = transform;
		m_Target = target;
		m_Owner = owner;
		m_PlayerGroupID = group;
		m_StartPos = m_Transform.position;
		m_TargetPos = targetPos;
		// Flying targets are aimed at their middle, as DragonSwords does.
		if (target != null && target.m_fly)
			m_TargetPos.y = target.m_Transform.position.y + target.m_Height * 0.5f;
		m_Length = Vector3.Distance(m_StartPos, m_TargetPos);
		m_Flown = 0;
		m_isIni = true;
		if (m_Length > 0.001f)
			m_Transform.LookAt(m_TargetPos);
	}

	void Update()
	{
		if (!m_isIni)
			return;

		m_Flown += m_Speed * Time.deltaTime;
		if (m_Flown >= m_Length)
		{
			Hit();
			return;
		}

		float t = m_Flown / m_Length;
		Vector3 pos = Vector3.Lerp(m_StartPos, m_TargetPos, t);
		pos.y += m_ArcHeight * 4f * t * (1f - t);
		Vector3 old = m_Transform.position;
		m_Transform.position = pos;
		if (Vector3.Distance(old, pos) > 0.0001f)
			m_Transform.LookAt(pos + (pos - old));
	}

	// Damages a living target of another group with the owner's attack, then goes away.
	protected virtual void Hit()
	{
		m_isIni = false;
		m_Transform.position = m_TargetPos;
		if (m_Target != null && m_Owner != null && m_Target.m_Life > 0 && m_Target.m_PlayerGroupID != m_PlayerGroupID)
		{
			m_Target.m_MyPriceChange = m_Owner.m_PriceChange;
			m_Target.SetDamage(m_Owner, m_Owner.GetAttackValue(m_Target.m_DefenseType));
			if (m_CausePoision && m_Target.m_Life > 0 && m_Target.m_Poision.m_canBePoisioned)
				m_Target.SetPoision(m_PoisionLength, m_PoisionPhase, m_PoisionDamage);
		}
		Destroy(gameObject);
	}
}
