/*
 * Holds the level's grid maps. Build, run from Awake or the editor context menu, creates a ground
 * map and a flying map of MapSizeX by MapSizeZ cells and gives every cell its own MapData. It then
 * applies each scene object tagged GridNode: blocked nodes block both maps, but field type and
 * water flags reach only the ground map. The instance methods wrap the ground map except
 * GetFlyData, and the static helpers step a Transform along a PathFinder path while keeping its
 * height.
 */
using UnityEngine;
using GridWorld;

[AddComponentMenu("GridWorld/GridMap")]
public class GWUtility : MonoBehaviour 
{	
	[System.Serializable] 
	public class MAPBound
	{
		public int leftX = 0;
		public int leftZ = 0;
		public int rightX = 1;
		public int rightZ = 1;
	}
	
	[System.Serializable] 
	public class MapData
	{		
		public enum FieldTypeID
		{
			NULL,CanNotStand,GuardPosition,CanNotStandWater	
		}
		
		internal EntityBase 			actor;
		
		public FieldTypeID				fieldtype;
		
		public bool 					m_UpToLand;
		public bool						m_DownToWater;
		
		public bool						m_hasItem;
	}

    public bool                 m_debug;
		
	public MAPBound 			m_Bound;		
	private const string 		m_NodeTag = "GridNode";

	public GridWorld.Map 		m_map;
	public GridWorld.Map 		m_flymap;
	
	public int 					MapSizeX = 128;
	public int 					MapSizeZ = 128;
	
	// Singleton instance
  	public static GWUtility Instance = null;
	
	// Use this for initialization
	void Awake () 
	{
		Instance = this;
		Build();
	}
	
	void Start()
	{
	}
	
	[ContextMenu("Build")]
	public void Build()
	{
		m_map = new Map(MapSizeX,MapSizeZ);
		m_flymap = new Map(MapSizeX,MapSizeZ);
		
		for (int j=0;j<2;j++)
		{
			for (int i=0;i<MapSizeX;i++)
			{
				for (int k=0;k<MapSizeZ;k++)
				{
					// A new MapData per cell and per map, so ground and flying cells never share
					// one object.
					MapData data = new MapData();
					data.actor = null;
					data.fieldtype = MapData.FieldTypeID.NULL;
					
					if (j == 0)
						m_map.SetData(i,k,data);
					else
						m_flymap.SetData(i,k,data);
				}
			}
		}
		
		GameObject[] gObjs = GameObject.FindGameObjectsWithTag(m_NodeTag);
				
		foreach (GameObject gObj in gObjs)
		{
			GridNode node = gObj.GetComponent<GridNode>();
			
			Vector3 pos = gObj.transform.position;

			if (node.m_IsBlocked)
			{
				m_map.SetBlock(pos.x,pos.z,node.m_NodeSize,0,0);
				m_flymap.SetBlock(pos.x,pos.z,node.m_NodeSize,0,0);
			}
			
			// The node's position is truncated to a whole cell before lookup; a null result skips
			// the copy.
			MapData dt = GetData((int)(pos.x),(int)(pos.z));
			
			if (dt != null)
			{	
				dt.fieldtype = node.m_MapData.fieldtype;
				dt.m_UpToLand = node.m_MapData.m_UpToLand;
				dt.m_DownToWater = node.m_MapData.m_DownToWater;
			}
		}
	}
	
	public void SetBlock(Vector3 pos,int size,int dynamic,float movespeed)
	{
		m_map.SetBlock(pos.x,pos.z,size,dynamic,movespeed);
	}
	
	public Vector3 GetTilePos(float x,float z)
	{
		float[] pos = new float[3];
		// GetTileCenter fills the three-element array by ref.
		m_map.GetTileCenter(x,z,ref pos);
		return new Vector3(pos[0],pos[1],pos[2]);
	}

	public bool IsBlocked(float x,float z, int size = 0)
	{
		return m_map.IsBlocked(x,z,size);
	}
	
	public void SetData(float x,float z,MapData data)
	{
		m_map.SetData(x,z,data);
	}
	
	public MapData GetData(float x, float z)
	{
		return (MapData)m_map.GetData(x,z);
	}
	
	public MapData GetFlyData(float x, float z)
	{
		return (MapData)m_flymap.GetData(x,z);
	}
	
	public bool IsInBound(Vector3 pos)
	{
		// Bounds are inclusive and coordinates truncate toward zero: x of 5.9 counts as 5, and
		// -0.5 as 0.
		if ((int)pos.x >= m_Bound.leftX && (int)pos.z >= m_Bound.leftZ
		   && (int)pos.x <= m_Bound.rightX && (int)pos.z <= m_Bound.rightZ)
			return true;
		
		return false;
	}

	void OnDrawGizmos() 
	{
		// Drawn only with m_debug on and after Build has made the map.
		if (!m_debug || m_map == null)
			return;
			
		Gizmos.color = Color.blue;
		float sizeY = 0;
		for (int i=0;i<MapSizeX;i++)
		{
			Gizmos.DrawLine(new Vector3(i,sizeY,0),new Vector3(i,sizeY,MapSizeZ));
		}

		for (int i=0;i<MapSizeZ;i++)
		{
			Gizmos.DrawLine(new Vector3(0,sizeY,i),new Vector3(MapSizeX,sizeY,i));
		}
		
		Gizmos.color = Color.red;
		for (int i=0;i<MapSizeX;i++)
		{
			for (int j=0;j<MapSizeZ;j++)
			{
				// Blocked cells get a half-transparent red cube centred in the cell.
				if (m_map.IsBlocked(i,j,0))
				{
					Gizmos.color = new Color(1,0,0,0.5f);
					Gizmos.DrawCube(new Vector3(i+0.5f,sizeY,j+0.5f),new Vector3(1,sizeY+0.1f,1));
				}
			}
		}
	}
	
	public static float[] VectorToFloat(Vector3 vec)
	{
		float[] ret = new float[3];
		ret[0] = vec.x;
		ret[1] = vec.y;
		ret[2] = vec.z;
		
		return ret;
	}
	
	public static Vector3 FloatToVector(float[] var)
	{
		return new Vector3(var[0],var[1],var[2]);
	}
	
	/// <summary>
	/// Returns true at once when the path has no nodes; otherwise advances one step through
	/// MoveToTargetNode and returns its result.
	/// </summary>
	public static bool MoveToTarget(PathFinder finder,ref Transform entityTransform,float entityMoveSpeed,float entityRotSpeed,float tolerance)
	{
		if (finder.NodesCount <= 0)
			return true;

		Vector3 pos = entityTransform.position;
		float posY = pos.y;
		// The finder works at height 0; the original y is put back after the move, and only the
		// yaw is written back.
		pos.y = 0;
		float[] tpos = GWUtility.VectorToFloat(pos);
		float rot = entityTransform.eulerAngles.y;
				
		bool ret = finder.MoveToTargetNode(ref tpos,ref rot,entityMoveSpeed,entityRotSpeed,tolerance);
		entityTransform.position = GWUtility.FloatToVector(tpos);
		Vector3 position = entityTransform.position;
		position.y = posY;				
		entityTransform.position = position;

		entityTransform.eulerAngles = new Vector3(0,rot,0);

		if (ret == true)
			return true;
		
		return false;
	}

	/// <summary>
	/// Same step as MoveToTarget, but the finder's rotation is discarded and the Transform keeps
	/// its orientation.
	/// </summary>
	public static bool MoveToTargetNoRotation(PathFinder finder,ref Transform entityTransform,float entityMoveSpeed,float entityRotSpeed,float tolerance)
	{
		if (finder.NodesCount <= 0)
			return true;
		
		Vector3 pos = entityTransform.position;
		float posY = pos.y;
		pos.y = 0;
		float[] tpos = GWUtility.VectorToFloat(pos);
		float rot = entityTransform.eulerAngles.y;
				
		bool ret = finder.MoveToTargetNode(ref tpos,ref rot,entityMoveSpeed,entityRotSpeed,tolerance);
		entityTransform.position = GWUtility.FloatToVector(tpos);
		Vector3 position = entityTransform.position;
		position.y = posY;				
		entityTransform.position = position;

		if (ret == true)
			return true;
		
		return false;
	}
}
