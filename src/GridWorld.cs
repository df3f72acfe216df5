using System.Collections.Generic;
using UnityEngine;

namespace GridWorld
{
	/// <summary>
	/// A grid of 1x1 cells with its corner at world (0,0): cell (i,j) covers x in [i,i+1) and z in
	/// [j,j+1), and a position is turned into its cell by truncation, as the game's callers do.
	/// Each cell holds an object (GWUtility.MapData), a static block (GridNode) and the count of
	/// units standing or walking on it (their PathFinder keeps it).
	/// </summary>
	public class Map
	{
		internal int		m_SizeX;
		internal int		m_SizeZ;
		object[]			m_Data;
		internal bool[]		m_Static;
		internal int[]		m_Stand;	// units standing on the cell: walls for other units' paths
		internal int[]		m_Walk;		// units walking over it: they block placing, not paths

		// Search scratch, shared by the finders of this map (one search runs at a time).
		internal float[]	m_G;		// path cost and previous cell of the last search
		internal int[]		m_From;
		int[]				m_Seen;
		int[]				m_Done;
		int					m_SearchID;
		int[]				m_Heap = new int[256];
		float[]				m_HeapF = new float[256];
		int					m_HeapCount;

		static readonly int[]	DX = { 1, -1, 0, 0, 1, 1, -1, -1 };
		static readonly int[]	DZ = { 0, 0, 1, -1, 1, -1, 1, -1 };

		public Map(int sizeX, int sizeZ)
		{
			m_SizeX = sizeX;
			m_SizeZ = sizeZ;
			int n = sizeX * sizeZ;
			m_Data = new object[n];
			m_Static = new bool[n];
			m_Stand = new int[n];
			m_Walk = new int[n];
			m_G = new float[n];
			m_From = new int[n];
			m_Seen = new int[n];
			m_Done = new int[n];
		}

		// Cell index of integer coordinates, -1 off the map.
		internal int Cell(int x, int z)
		{
			if (x < 0 || z < 0 || x >= m_SizeX || z >= m_SizeZ)
				return -1;
			return x + z * m_SizeX;
		}

		internal int Cell(float x, float z)
		{
			if (float.IsNaN(x) || float.IsNaN(z) || x <= -1 || z <= -1 || x >= m_SizeX || z >= m_SizeZ)
				return -1;
			return Cell((int)x, (int)z);
		}

		public void SetData(float x, float z, object data)
		{
			int c = Cell(x, z);
			if (c >= 0)
				m_Data[c] = data;
		}

		public object GetData(float x, float z)
		{
			int c = Cell(x, z);
			return c < 0 ? null : m_Data[c];
		}

		/// <summary>
		/// Blocks the footprint of size cells around (x,z) (size 0 or 1 is the cell alone, n is n x n).
		/// dynamic 0 is a static block (walls for every path); otherwise a unit is counted there,
		/// standing when movespeed is 0 and walking when it is more.
		/// </summary>
		public void SetBlock(float x, float z, int size, int dynamic, float movespeed)
		{
			int c = Cell(x, z);
			if (c < 0)
				return;
			if (dynamic == 0)
				Mark(c, size, m_Static, null, 0);
			else
				Mark(c, size, null, movespeed > 0 ? m_Walk : m_Stand, 1);
		}

		// The cells of the footprint of size around cell c (as in SetBlock), -1 for those off the map.
		IEnumerable<int> Footprint(int c, int size)
		{
			int cx = c % m_SizeX, cz = c / m_SizeX, lo = size <= 1 ? 0 : -(size - 1) / 2, hi = size <= 1 ? 0 : size / 2;
			for (int i = cx + lo; i <= cx + hi; i++)
				for (int j = cz + lo; j <= cz + hi; j++)
					yield return Cell(i, j);
		}

		// Sets flags or adds delta to counts over the footprint of size around cell c.
		internal void Mark(int c, int size, bool[] flags, int[] counts, int delta)
		{
			foreach (int k in Footprint(c, size))
			{
				if (k < 0)
					continue;
				if (flags != null)
					flags[k] = true;
				else
					counts[k] += delta;
			}
		}

		internal static bool InFootprint(int c, int owner, int size, int sizeX)
		{
			int dx = c % sizeX - owner % sizeX, dz = c / sizeX - owner / sizeX;
			int lo = size <= 1 ? 0 : -(size - 1) / 2, hi = size <= 1 ? 0 : size / 2;
			return dx >= lo && dx <= hi && dz >= lo && dz <= hi;
		}

		/// <summary>
		/// True when any cell of the footprint (as in SetBlock) is off the map, statically blocked
		/// or has a unit on it.
		/// </summary>
		public bool IsBlocked(float x, float z, int size)
		{
			int c = Cell(x, z);
			if (c < 0)
				return true;
			foreach (int k in Footprint(c, size))
				if (k < 0 || m_Static[k] || m_Stand[k] > 0 || m_Walk[k] > 0)
					return true;
			return false;
		}

		/// <summary>
		/// Fills pos (x, y, z) with the centre of the cell holding (x,z), at height 0.
		/// </summary>
		public void GetTileCenter(float x, float z, ref float[] pos)
		{
			if (pos == null || pos.Length < 3)
				pos = new float[3];
			pos[0] = (int)x + 0.5f;
			pos[1] = 0;
			pos[2] = (int)z + 0.5f;
		}

		// Octile distance between two cells.
		internal float Distance(int a, int b)
		{
			int dx = System.Math.Abs(a % m_SizeX - b % m_SizeX), dz = System.Math.Abs(a / m_SizeX - b / m_SizeX);
			return dx + dz - 0.5858f * System.Math.Min(dx, dz);
		}

		/// <summary>
		/// A* over the 8 neighbours (a diagonal step needs both side cells free) from cell s for
		/// the finder f. The goal is cell g, or with near any cell next to it. At most budget cells
		/// are expanded. Returns the goal cell reached, else -1; with partial, when the budget runs
		/// out first, the expanded cell nearest the goal if it is nearer than s.
		/// </summary>
		internal int Search(PathFinder f, int s, int g, int budget, bool near, bool walls, bool partial)
		{
			if (++m_SearchID == int.MaxValue)
			{
				System.Array.Clear(m_Seen, 0, m_Seen.Length);
				System.Array.Clear(m_Done, 0, m_Done.Length);
				m_SearchID = 1;
			}
			int id = m_SearchID, gx = g % m_SizeX, gz = g / m_SizeX, closed = 0, best = -1;
			float bestH = Distance(s, g);
			m_HeapCount = 0;
			m_G[s] = 0;
			m_From[s] = -1;
			m_Seen[s] = id;
			Push(s, bestH);
			while (m_HeapCount > 0)
			{
				int c = Pop();
				if (m_Done[c] == id)
					continue;
				m_Done[c] = id;
				int cx = c % m_SizeX, cz = c / m_SizeX;
				if (c == g || (near && System.Math.Abs(cx - gx) <= 1 && System.Math.Abs(cz - gz) <= 1))
					return c;
				float h = Distance(c, g);
				if (h < bestH)
				{
					bestH = h;
					best = c;
				}
				if (++closed >= budget)
					return partial ? best : -1;
				for (int k = 0; k < 8; k++)
				{
					int n = Cell(cx + DX[k], cz + DZ[k]);
					if (n < 0 || m_Done[n] == id || !f.Free(n, walls))
						continue;
					if (k >= 4 && (!f.Free(c + DX[k], walls) || !f.Free(c + DZ[k] * m_SizeX, walls)))
						continue;
					float cost = m_G[c] + (k < 4 ? 1f : 1.4142f);
					if (m_Seen[n] == id && cost >= m_G[n])
						continue;
					m_Seen[n] = id;
					m_G[n] = cost;
					m_From[n] = c;
					Push(n, cost + Distance(n, g));
				}
			}
			return -1;
		}

		void Push(int c, float f)
		{
			if (m_HeapCount == m_Heap.Length)
			{
				System.Array.Resize(ref m_Heap, m_HeapCount * 2);
				System.Array.Resize(ref m_HeapF, m_HeapCount * 2);
			}
			int i = m_HeapCount++;
			while (i > 0)
			{
				int p = (i - 1) / 2;
				if (m_HeapF[p] <= f)
					break;
				m_Heap[i] = m_Heap[p];
				m_HeapF[i] = m_HeapF[p];
				i = p;
			}
			m_Heap[i] = c;
			m_HeapF[i] = f;
		}

		int Pop()
		{
			int top = m_Heap[0], c = m_Heap[--m_HeapCount];
			float f = m_HeapF[m_HeapCount];
			int i = 0;
			while (true)
			{
				int l = i * 2 + 1;
				if (l >= m_HeapCount)
					break;
				if (l + 1 < m_HeapCount && m_HeapF[l + 1] < m_HeapF[l])
					l++;
				if (m_HeapF[l] >= f)
					break;
				m_Heap[i] = m_Heap[l];
				m_HeapF[i] = m_HeapF[l];
				i = l;
			}
			m_Heap[i] = c;
			m_HeapF[i] = f;
			return top;
		}
	}

	/// <summary>
	/// One per unit: keeps the unit's block on its map (standing units are walls for others'
	/// paths, walking ones are not), finds paths with A* within a node budget and walks them.
	/// Positions are float[3] (x, y, z); y is left alone. Angles are Unity yaw in degrees (0 = +z).
	/// </summary>
	public class PathFinder
	{
		Map			m_Map;
		float		m_X;
		float		m_Z;
		bool		m_IsBlock;
		int			m_Size;
		bool		m_Moving;
		bool		m_Cleared;		// after Clear the block stays as it was left
		int			m_Cell = -1;	// cell of the block now on the map, -1 none
		bool		m_CellMoving;	// the block is counted as walking
		float[]		m_Nodes = new float[64];	// waypoints, x and z pairs
		int			m_Count;
		int			m_Next;

		/// <summary>
		/// Binds to map at (x,z); with isBlock the unit blocks size cells there (see Map.SetBlock).
		/// group and moveSpeed are taken for the caller's sake: blocks here do not depend on them.
		/// </summary>
		public PathFinder(Map map, float x, float z, bool isBlock, int size, int group, float moveSpeed)
		{
			m_Map = map;
			m_X = x;
			m_Z = z;
			m_IsBlock = isBlock;
			m_Size = size;
			Sync();
		}

		/// <summary>
		/// Waypoints left on the path; 0 when there is none or it is walked.
		/// </summary>
		public int NodesCount
		{
			get { return m_Count - m_Next; }
		}

		// Moves the unit's block to its cell and walking state.
		void Sync()
		{
			if (!m_IsBlock || m_Cleared)
				return;
			int c = m_Map.Cell(m_X, m_Z);
			if (c == m_Cell && m_Moving == m_CellMoving)
				return;
			Unblock();
			if (c < 0)
				return;
			m_Map.Mark(c, m_Size, null, m_Moving ? m_Map.m_Walk : m_Map.m_Stand, 1);
			m_Cell = c;
			m_CellMoving = m_Moving;
		}

		void Unblock()
		{
			if (m_Cell >= 0)
				m_Map.Mark(m_Cell, m_Size, null, m_CellMoving ? m_Map.m_Walk : m_Map.m_Stand, -1);
			m_Cell = -1;
		}

		// Whether this unit may enter cell c: not static, and with walls no other unit stands there.
		internal bool Free(int c, bool walls)
		{
			if (m_Map.m_Static[c])
				return false;
			if (!walls)
				return true;
			int own = (m_Cell >= 0 && !m_CellMoving && Map.InFootprint(c, m_Cell, m_Size, m_Map.m_SizeX)) ? 1 : 0;
			return m_Map.m_Stand[c] - own <= 0;
		}

		void SetPosition(float[] pos)
		{
			m_X = pos[0];
			m_Z = pos[2];
			Sync();
		}

		/// <summary>
		/// Where to walk to reach to: to itself when its cell is free for this unit, else the
		/// centre of the free cell within range cells of it nearest from; null when there is none.
		/// </summary>
		public float[] LocateTarget(float[] from, float[] to, int range)
		{
			SetPosition(from);
			int tc = m_Map.Cell(to[0], to[2]);
			if (tc >= 0 && Free(tc, true))
				return new float[] { to[0], 0, to[2] };
			float[] best = null;
			float bestD = float.MaxValue;
			int tx = (int)to[0], tz = (int)to[2];
			for (int i = tx - range; i <= tx + range; i++)
			{
				for (int j = tz - range; j <= tz + range; j++)
				{
					int c = m_Map.Cell(i, j);
					if (c < 0 || c == tc || !Free(c, true))
						continue;
					float dx = i + 0.5f - from[0], dz = j + 0.5f - from[2], d = dx * dx + dz * dz;
					if (d < bestD)
					{
						bestD = d;
						best = new float[] { i + 0.5f, 0, j + 0.5f };
					}
				}
			}
			return best;
		}

		/// <summary>
		/// Finds a path from from to to (A*, at most maxNodes cells expanded) and makes it the
		/// current one: the centres of the cells on the way, then to itself. Static blocks are walls,
		/// and so are other standing units unless penetration. When the budget runs out first the
		/// path goes to the cell found nearest to; false (and no path) when nothing gets nearer.
		/// </summary>
		public bool BuildPathEx(float[] from, float[] to, int maxNodes, bool penetration)
		{
			SetPosition(from);
			m_Count = m_Next = 0;
			int s = m_Map.Cell(from[0], from[2]), g = m_Map.Cell(to[0], to[2]);
			if (s < 0 || g < 0)
				return false;
			int r = m_Map.Search(this, s, g, maxNodes, false, !penetration, true);
			if (r < 0)
				return false;
			int n = 1;
			for (int c = r; m_Map.m_From[c] != s && c != s; c = m_Map.m_From[c])
				n++;
			if (m_Nodes.Length < n * 2)
				m_Nodes = new float[n * 2];
			int k = n - 1;
			for (int c = r; k >= 0; c = m_Map.m_From[c], k--)
			{
				m_Nodes[k * 2] = c % m_Map.m_SizeX + 0.5f;
				m_Nodes[k * 2 + 1] = c / m_Map.m_SizeX + 0.5f;
			}
			if (r == g)
			{
				m_Nodes[n * 2 - 2] = to[0];
				m_Nodes[n * 2 - 1] = to[2];
			}
			m_Count = n;
			return true;
		}

		/// <summary>
		/// Rates a target: the path cost from from to the cell of to (reaching a cell next to it
		/// counts, as the target usually stands there), at most maxNodes cells expanded; -1 when it
		/// is not reached. The current path is left alone.
		/// </summary>
		public float SearchPath(float[] from, float[] to, int maxNodes)
		{
			int s = m_Map.Cell(from[0], from[2]), g = m_Map.Cell(to[0], to[2]);
			if (s < 0 || g < 0)
				return -1;
			int r = m_Map.Search(this, s, g, maxNodes, true, true, false);
			if (r < 0)
				return -1;
			return System.Math.Max(m_Map.m_G[r] + m_Map.Distance(r, g), 0.01f);
		}

		/// <summary>
		/// Walks pos toward the current waypoint by at most moveStep and turns rotY toward the way
		/// by at most rotStep. A waypoint within tolerance is passed, except the last, which is
		/// reached exactly. True when the path is walked (or there is none).
		/// </summary>
		public bool MoveToTargetNode(ref float[] pos, ref float rotY, float moveStep, float rotStep, float tolerance)
		{
			while (NodesCount > 0)
			{
				int i = m_Next * 2;
				float dx = m_Nodes[i] - pos[0], dz = m_Nodes[i + 1] - pos[2];
				float d = (float)System.Math.Sqrt(dx * dx + dz * dz);
				bool last = m_Next == m_Count - 1;
				if (last ? d <= moveStep : d <= tolerance)
				{
					m_Next++;
					if (!last)
						continue;
					pos[0] = m_Nodes[i];
					pos[2] = m_Nodes[i + 1];
					break;
				}
				if (d > 1e-6f)
				{
					rotY = Turn(rotY, Yaw(dx, dz), rotStep);
					pos[0] += dx / d * moveStep;
					pos[2] += dz / d * moveStep;
				}
				break;
			}
			SetPosition(pos);
			if (NodesCount > 0)
				return false;
			m_Count = m_Next = 0;
			return true;
		}

		/// <summary>
		/// currentRotY turned toward the heading from from to to by at most rotStep.
		/// </summary>
		public float RotateToTarget(float[] from, float[] to, float currentRotY, float rotStep)
		{
			float dx = to[0] - from[0], dz = to[2] - from[2];
			if (dx * dx + dz * dz < 1e-8f)
				return currentRotY;
			return Turn(currentRotY, Yaw(dx, dz), rotStep);
		}

		static float Yaw(float dx, float dz)
		{
			return (float)(System.Math.Atan2(dx, dz) * Mathf.Rad2Deg);
		}

		static float Turn(float cur, float target, float step)
		{
			float delta = (target - cur) % 360f;
			if (delta > 180f)
				delta -= 360f;
			else if (delta < -180f)
				delta += 360f;
			if (System.Math.Abs(delta) <= step)
				return target;
			return cur + (delta > 0 ? step : -step);
		}

		/// <summary>
		/// Walking units do not block paths; standing ones do.
		/// </summary>
		public void SetMoving(bool moving)
		{
			m_Moving = moving;
			Sync();
		}

		/// <summary>
		/// Each frame: keeps the block on the unit's cell.
		/// </summary>
		public void Update()
		{
			Sync();
		}

		/// <summary>
		/// Drops the path. With vanish the unit's block leaves the map; without it stays where it
		/// is (a removed guard keeps its cell). Either way the block is not moved any more.
		/// </summary>
		public void Clear(bool vanish)
		{
			m_Count = m_Next = 0;
			if (m_Cleared)
				return;
			if (vanish)
				Unblock();
			m_Cleared = true;
		}
	}
}
