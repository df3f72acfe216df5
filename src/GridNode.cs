/*
 * Scene marker read by GWUtility.Build for its size, blocked flag and field data; in the editor
 * its icon shows the field type, with the plain node icon for NULL.
 */
using UnityEngine;

[AddComponentMenu("GridWorld/GridNode")]
public class GridNode : MonoBehaviour 
{
    public int                                  m_NodeSize;
    public GWUtility.MapData                    m_MapData;
    
    public bool                                 m_IsBlocked = true;

	// Use this for initialization
	void OnAwake () 
	{
	}
	
	void OnDrawGizmos()
	{
		string iconName = "GridNode.tif";
		
		if (m_MapData.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStand)
			iconName = "CanNotStand.tif";
		else if (m_MapData.fieldtype == GWUtility.MapData.FieldTypeID.GuardPosition)
			iconName = "Bound.tif";
		else if (m_MapData.fieldtype == GWUtility.MapData.FieldTypeID.CanNotStandWater)
			iconName = "CanNotStand2.tif";
		
		Gizmos.DrawIcon(transform.position, iconName);
	}
}
