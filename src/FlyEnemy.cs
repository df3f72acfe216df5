/*
 * Flying enemy that registers in the flight map instead of the ground map and rises to a fixed
 * height after spawning.
 */
using UnityEngine;

/// <summary>
/// 飛行敵人普通單位
/// </summary>
/// 
[AddComponentMenu("Game/Actor/Enemy/FlyEnemy")]
public class FlyEnemy : ActionBase
{
	
	private float m_flyHeight = 0f;

	public FlyEnemy(){

	}
	void Start () {
        Initialize();
	}
	
	
	void Update () {
        if (GameManager.IsState(GameManager.GAMEOVER.Instance))
        {
            if (m_HasAnimation)
            {
                if (!m_Animator.IsPlaying("idle1"))
                {
                    m_Animator.CrossFade("idle1");
                }
            }
            return;
        }
		UpdateAction();
	}


	protected override void UpdateMapData(ActionBase actor){
		// Cell coordinates come from truncating the world x and z.
		int nX = (int)m_Transform.position.x;
		int nZ = (int)m_Transform.position.z;
		GWUtility.MapData md = (GWUtility.MapData)GWUtility.Instance.m_flymap.GetData(nX, nZ);
		
		
		if(actor==null){
			// Clears the cell only when this enemy occupies it, so another actor's entry is kept.
			if(md.actor == this){
				md.actor = null;
			}
		}else{
			md.actor =actor;

		}
	}

	protected override void UpdateMesh() {
		// Climbs 3 units per second and clamps at 1.5, so it reaches full height in half a second.
		if(m_flyHeight<1.5f){
			m_flyHeight +=Time.deltaTime*3.0f;
		}
		
		if(m_flyHeight>1.5f){
			m_flyHeight = 1.5f;
		}
		
		
		Vector3 pos = m_Transform.position;
		pos.y = m_flyHeight;
		m_Transform.position = pos;
		if(m_Mesh!=null){
			m_Mesh.position = pos;
			m_Mesh.eulerAngles = m_Transform.eulerAngles;
		}
	}
}
