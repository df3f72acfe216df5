/*
 * Land placed over water. On Start it initializes itself if needed, turns a water cell under it
 * into a plain non-standable cell and turns off contact hits. Its own Update replaces the base
 * one, so no lifetime countdown runs. The mesh just sinks to m_Deep.
 */
using UnityEngine;

public class ManMadeLand : AttackObject {

	public Transform MeshPrefab;

	public float m_Deep = -0.8f;

	// Use this for initialization
	void Start () {
		if(m_Sound != null && GameManager.Inst != null && GameManager.IsState(GameManager.MAIN.Instance) && GameData.EnableSound) {
			audio.PlayOneShot(m_Sound);
		}
		if(!m_isIni) {
			m_Transform = transform;
			Initialize(m_Transform.position, null, ActionBase.PlayerGroupID.Green);
		}

		Transform t = transform;
		int px = (int)t.position.x;
		int pz = (int)t.position.z;

		GWUtility.MapData mapdata = GWUtility.Instance.GetData(px,pz);
		if(mapdata != null && mapdata.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStandWater) {
			mapdata.fieldtype = GWUtility.MapData.FieldTypeID.CanNotStand;
			// The item flag that base Initialize set on this cell is cleared again.
			mapdata.m_hasItem = false;
		}

		for(int i=px-1;i < px+1;i++) {
			for(int j=pz-1;j < pz+1;j++) {
				if(i == px && j == pz) {
					
					continue;
				}

			}
		}



		m_CanAttack = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_Mesh.position.y > m_Deep) {
			Vector3 m_MeshPos = m_Mesh.position;
			m_MeshPos.y -= 10 * Time.deltaTime;
			// At 10 units per second a mesh starting at y = 0 reaches -0.8 in 0.08 s and stays
			// there.
			if(m_MeshPos.y < m_Deep) m_MeshPos.y = m_Deep;
			m_Mesh.position = m_MeshPos;
		}
	}
}
