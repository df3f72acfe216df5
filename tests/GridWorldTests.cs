using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The path rules of GridWorld.Map/PathFinder the battle rests on.</summary>
public class GridWorldTests
{
	// A 5x3 map walled at x = 2 but for the gap (2,2); a unit at (0,0) bound for (4,0).
	static GridWorld.Map Walled()
	{
		GridWorld.Map map = new GridWorld.Map(5, 3);
		map.SetBlock(2.5f, 0.5f, 0, 0, 0);
		map.SetBlock(2.5f, 1.5f, 0, 0, 0);
		return map;
	}

	[Fact]
	public void APathGoesRoundStaticBlocks()
	{
		GridWorld.PathFinder f = new GridWorld.PathFinder(Walled(), 0.5f, 0.5f, true, 1, 2, 1);
		float[] pos = { 0.5f, 0, 0.5f };
		float rot = 0;
		Assert.True(f.BuildPathEx(pos, new[] { 4.5f, 0, 0.5f }, 200, false));
		List<(int, int)> cells = new List<(int, int)>();
		for (int i = 0; i < 500 && !f.MoveToTargetNode(ref pos, ref rot, 0.1f, 360, 0.5f); i++) cells.Add(((int)pos[0], (int)pos[2]));
		Assert.Equal(new[] { 4.5f, 0.5f }, new[] { pos[0], pos[2] });
		Assert.Contains((2, 2), cells);
		Assert.DoesNotContain(cells, c => c.Item1 == 2 && c.Item2 < 2);
	}

	[Fact]
	public void AUnitWithNoWayStaysPut()
	{
		GridWorld.Map map = Walled();
		GridWorld.PathFinder other = new GridWorld.PathFinder(map, 2.5f, 2.5f, true, 1, 2, 1);
		GridWorld.PathFinder f = new GridWorld.PathFinder(map, 0.5f, 0.5f, true, 1, 2, 1);
		float[] pos = { 0.5f, 0, 0.5f }, to = { 4.5f, 0, 0.5f };
		float rot = 0;
		// A unit standing in the gap is a wall: no way, and walking leaves the unit where it is.
		Assert.False(f.BuildPathEx(pos, to, 200, false));
		Assert.Equal(0, f.NodesCount);
		Assert.True(f.MoveToTargetNode(ref pos, ref rot, 1, 360, 0.5f));
		Assert.Equal(new[] { 0.5f, 0.5f }, new[] { pos[0], pos[2] });
		// Once it walks on, it no longer stops others' paths.
		other.SetMoving(true);
		Assert.True(f.BuildPathEx(pos, to, 200, false));
	}

	[Fact]
	public void IsBlockedAndTileCentreOnTheBattleMapCells()
	{
		Play.Boot(scene: "SP_1");
		GWUtility gw = GWUtility.Instance;
		// Row z = 1 is "S...#~...H": road, a rock, water, the home; row 0 holds guard positions.
		Assert.False(gw.IsBlocked(1.2f, 1.7f));
		Assert.True(gw.IsBlocked(4.5f, 1.5f));
		Assert.False(gw.IsBlocked(5.5f, 1.5f));
		Assert.Equal(GWUtility.MapData.FieldTypeID.CanNotStandWater, gw.GetData(5.5f, 1.5f).fieldtype);
		Assert.True(gw.IsBlocked(1.5f, 0.5f));
		Assert.Equal(GWUtility.MapData.FieldTypeID.GuardPosition, gw.GetData(1.5f, 0.5f).fieldtype);
		Host.Frame();
		Assert.True(gw.IsBlocked(9.5f, 1.5f));
		Assert.True(gw.IsBlocked(10.5f, 1.5f));
		Assert.Null(gw.GetData(10.5f, 1.5f));
		Assert.Equal(new Vector3(3.5f, 0, 2.5f), gw.GetTilePos(3.7f, 2.2f));
	}
}
