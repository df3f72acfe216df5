/*
 * Editor marker only: draws a bound icon at its position and holds no data.
 */
using UnityEngine;

[AddComponentMenu("GridWorld/GridBound")]
public class GridBound : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position,"CBound.tif");
	}
}
