/*
 * An explosion spawned by BombObject. It plays its sound on Start and then runs on AttackObject's
 * lifetime countdown and contact damage. Its Initialize repeats the base setup but skips
 * ActorManager registration and the map-cell flag. The empty OnDisable replaces the base removal.
 */
using UnityEngine;

public class ExplosionObject : AttackObject {

	// Use this for initialization
	void Start () {
		if(m_Sound != null && GameManager.Inst != null && GameManager.IsState(GameManager.MAIN.Instance) && GameData.EnableSound) {
			audio.PlayOneShot(m_Sound);
		}
	}
	
	// Update is called once per frame
	void Update () {
		UpdateAction();
		UpdateMesh();
	}

	void OnDisable() {

	}

	public override void Initialize (Vector3 tarpos, ActionBase owner, ActionBase.PlayerGroupID group) {
		
		m_isIni = true;
		Serialized();
		CreateMesh();
		
		m_TargetPos = tarpos;
		m_Transform.position = m_TargetPos;
		
		m_Owner = owner;
		m_PlayerGroupID = group;
		
		m_Transform.position = m_TargetPos;
		UpdateMesh();
	}

	public override void DestroyMe () {

		base.DestroyMe ();
	}
}
