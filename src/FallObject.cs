/*
 * A falling projectile. Initialize places it 3 units above the target, and each MAIN-state frame
 * it runs the base countdown and drops by m_MoveSpeed per second. Once it passes below a floor
 * height it spawns an explosion effect and destroys itself.
 */
using UnityEngine;

public class FallObject : AttackObject {

	public Transform m_ExplosionEffects;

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

	public override void Initialize (Vector3 tarpos, ActionBase owner, ActionBase.PlayerGroupID group) {

		base.Initialize (tarpos, owner, group);

		m_TargetPos.y += 3;
		m_Transform.position = m_TargetPos;
		UpdateMesh();
	}

	protected override void UpdateAction () {

		if(!GameManager.IsState(GameManager.MAIN.Instance)) return;

		base.UpdateAction ();

		//川にいる敵に当てるため拡張

		m_Transform.Translate(new Vector3(0,-m_MoveSpeed * Time.deltaTime,0));

		// The floor is 0.2 on land and -0.4 over water cells. For example, at speed 2 starting
		// from y = 3 over land it lands after about 1.4 s.
		float yrange = 0.2f;
		GWUtility.MapData mapdata = GWUtility.Instance.GetData(m_Transform.position.x, m_Transform.position.z);
		if(mapdata != null && mapdata.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStandWater) {
			yrange = -0.4f;
		}


		if(m_Transform.position.y < yrange) {
			Instantiate(m_ExplosionEffects, m_Transform.position, Quaternion.identity);
			DestroyMe();
		}
	}


}
