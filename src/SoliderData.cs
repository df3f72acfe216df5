/*
 * Decides at Start whether this roster slot is unlocked. If it is, it spawns the unit mesh, an
 * optional weapon and an optional shadow at the slot's transform. If it is not, it drops the slot
 * to ground level and places a locked box there.
 */
using UnityEngine;

public class SoliderData : MonoBehaviour {

    public GameObject m_mesh;
    public GameObject m_Weapon;
    public GameObject m_Shadow;
    public GameObject m_Box;

    public int m_KeyLevel;
    public bool m_PlayAnimation = true;

    internal bool m_unlock = false;

    public ActorInfoWindow.ActorID m_actorID;

	// Use this for initialization
	void Start () {
        // The slot unlocks when the reached unlock level meets m_KeyLevel, or when game data is
        // not initialized. The checks below can only set the flag, never clear it.
        if (GameData.GetUnlockLevel() >= m_KeyLevel || GameData.IsInitialized == false) m_unlock = true;

        // A key level above 42 also unlocks once the tower level passes 1. A key level from 33 to
        // 42 unlocks when m_UnlockBonusLevel is 0 or more, even if the unlock level is lower.
        if (m_KeyLevel > 42) {
            if (GameData.GetTowerLevel() > 1) m_unlock = true;
        } else if (m_KeyLevel > 32)
        {
            if (GameData.m_UnlockBonusLevel >= 0) m_unlock = true;
        }


        if (m_unlock)
        {
            GameObject soldier = (GameObject)Instantiate(m_mesh, transform.position, transform.rotation);
            if (m_PlayAnimation) soldier.animation.Play("idle1");

            if (m_Weapon != null)
            {
                GameObject weapon = (GameObject)Instantiate(m_Weapon, transform.position, transform.rotation);
                if (m_PlayAnimation) weapon.animation.Play("idle1");
            }

            if (m_Shadow != null)
            {
                Vector3 vPos = transform.position;
                // The shadow is placed at a fixed height of 0.3, whatever the slot's own height.
                vPos.y = 0.3f;
                Instantiate(m_Shadow, vPos, transform.rotation);
            }
        }
        else
        {
            Vector3 vPos = transform.position;
            vPos.y = 0;
            transform.position = vPos;

            if (m_Box != null)
            {
                GameObject box = (GameObject)Instantiate(m_Box, vPos, Quaternion.identity);

                // The slot's collider is resized to wrap the box, which is 0.8 tall and centred
                // 0.4 above the ground.
                GetComponent<BoxCollider>().center = new Vector3(0,0.4f,0);
                GetComponent<BoxCollider>().size = new Vector3(0.7f, 0.8f, 0.7f);
            }
        }
            
        

	}


    void OnDrawGizmos()
    {
        string icon = "GridNode.tif";

        Gizmos.DrawIcon(transform.position, icon);
    }
}
