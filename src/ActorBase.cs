/*
 * Caches the component's own Transform in m_Transform so subclasses can reuse it.
 */
using UnityEngine;

[AddComponentMenu("Game/Actor/ActionBase")]
public class ActorBase : MonoBehaviour {

    //--------顯示---------
   [System.NonSerialized]
   public Transform m_Transform;     //角色緩存
   protected virtual void Serialized()
    {
        m_Transform = transform;
    }

}
