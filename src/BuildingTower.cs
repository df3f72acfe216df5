/*
 * Tower that shoots only on demand: SetAttack, called with an attacker, plays the shot sound when
 * possible and spawns one projectile aimed at the target's current position, crediting m_owner and
 * the player's group.
 */
using UnityEngine;


[AddComponentMenu("Game/Actor/Guard/BuildingTower")]
public class BuildingTower : ActorBase {

	public GameObject m_ThrowObject;  //發射
	public AudioClip m_Shoot;

	
	protected ActionBase m_AttackTarget;   //攻撃目標
	protected Vector3 m_TartPos; //目標位置	
	protected AudioSource m_audio;
	internal ActionBase m_owner;
	
	void Start () {
		m_Transform = transform;
        // Audio is optional; without an AudioSource the tower fires silently.
        if (audio != null)
        {
            m_audio = audio;
        }
	}


	
	void OnDisable(){

	}
	
	public void SetAttack(ActionBase target) {
		
		// Dead or missing targets are ignored, so no sound or projectile is produced.
		if(target==null || target.m_Life<=0f){
			return;
		}

        if (m_Shoot != null && GameData.EnableSound && m_audio != null)
        {
            m_audio.PlayOneShot(m_Shoot);
        }

        m_AttackTarget = target;
        m_TartPos = m_AttackTarget.m_Transform.position;
        GameObject arrow = (GameObject)(Instantiate(m_ThrowObject, m_Transform.position, m_Transform.rotation));

        ThrowObject a = arrow.GetComponent<ThrowObject>();
        a.Initialize(m_AttackTarget, m_TartPos, m_owner, PlayerController.Inst.m_MyGroupID);
        
	}

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Tower.tif");
    }
}
