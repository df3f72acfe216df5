/*
 * A one-off attack on all enemies. Start counts a use and plays the sound. Update launches the
 * effects in m_SparkEffects in order at height 5, the first after 0.7 s and the rest 0.3 s apart.
 * After m_LifeTime it damages every actor outside the player's group by m_power, and it destroys
 * itself once both are done.
 */
using UnityEngine;

public class Spark : MonoBehaviour {

	public AudioClip m_sound;

	public GameObject[] m_SparkEffects;

	int m_LaunchID;

	public float m_power = 30;
	public float m_LifeTime = 1;

	private float m_LaunchTimer = 0.7f;

	// Use this for initialization
	void Start () {
		PlayerController.Inst.m_AData.SparkUsed ++;
		
		if(GameData.EnableSound) audio.PlayOneShot(m_sound);
	}
	
	// Update is called once per frame
	void Update () {
		if(m_LaunchTimer > 0) {
			m_LaunchTimer -= Time.deltaTime;
			if(m_LaunchTimer <= 0) {
				if(m_LaunchID < m_SparkEffects.Length) {
					Vector3 createpos = transform.position;
					createpos.y = 5;
					if(m_LaunchID > 0) {
						// Since 1 - Random.value lies in 0..1, later effects land 0 to 3 units off
						// on x and z, while the first stays centred.
						createpos.x += 3 * (1 - Random.value);
						createpos.z += 3 * (1 - Random.value);
					}
					Instantiate(m_SparkEffects[m_LaunchID], createpos, Quaternion.identity);
					
					m_LaunchTimer = 0.3f;
					m_LaunchID ++;
				}
			}
		}
		if(m_LifeTime > 0) {
			m_LifeTime -= Time.deltaTime;
			if(m_LifeTime <= 0) {
				
				foreach(ActionBase a in ActorManager.Inst.actorList) {
					if(a.m_PlayerGroupID != PlayerController.Inst.m_MyGroupID) {
						a.SetDamage(null, m_power);
					}
				}
				
				// A value of -1 marks that the damage has fired and keeps it from repeating.
				m_LifeTime = -1;
			}
		}
		
		if(m_LaunchID >= m_SparkEffects.Length && m_LifeTime < 0) {
			Destroy(gameObject);
		}
	}
}
