/*
 * Gives an actor a separate mesh object: CreateMesh spawns it once from m_MeshPrefab, UpdateMesh
 * copies the actor's position and rotation to it on each call and pushes it m_OffsetZ forward
 * along its own axis, and DestroyMe removes the mesh before the actor itself.
 */
using UnityEngine;
[AddComponentMenu("Game/Actor/EntityBase")]
/// <summary>
/// Entity
/// </summary>
public class EntityBase : ActorBase {



    public Transform m_MeshPrefab;   //模型

    protected Transform m_Mesh;
    protected Renderer m_MeshRenderer;
    protected Animation m_Animator;
    public float m_OffsetZ;

   	protected virtual void CreateMesh() {
        if (m_MeshPrefab != null && m_Mesh == null)
		{
			m_Mesh = (Transform)Instantiate(m_MeshPrefab, m_Transform.position,m_Transform.rotation);
            m_MeshRenderer = m_Mesh.GetComponentInChildren<Renderer>();
            m_Animator = m_Mesh.animation;
        }
	
	}

    protected virtual void UpdateMesh()
    {
        if(m_Mesh!=null){

            m_Mesh.position = m_Transform.position;
            m_Mesh.eulerAngles = m_Transform.eulerAngles;
            m_Mesh.Translate(0,0, m_OffsetZ);
        }
    }

    protected virtual void DestroyMesh()
    {
        if (m_Mesh != null)
        {
            Destroy(m_Mesh.gameObject);
        }
    }

    public virtual void DestroyMe(){
        DestroyMesh();
        Destroy(gameObject);
    }

}
