/*
 * Walks the hero over the 3x5 grid of GameTest.Level by tapping tiles, by the level's opening step
 * and by dragging its arrow. The tests check the path, blocked tiles, slot 1 and a door that loads
 * the next level.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Walking over tiles and dragging the hero by its arrow.</summary>
public class WalkingTests : GameTest
{
	/// <summary>
	/// Taps the tile, then steps frames until the hero stops, collecting each distinct next patch
	/// as "line,name" in the order first seen; the tile it starts on is not listed.
	/// </summary>
	List<string> WalkTo(Patchs target)
	{
		Scenes.Tap(target.gameObject);
		List<string> passed = new List<string>();
		RunUntil(() =>
		{
			string tile = hero.nextPatch == null ? null : hero.nextPatch.line + "," + hero.nextPatch.name;
			if (hero.isMoving && !passed.Contains(tile)) passed.Add(tile);
			return !hero.isMoving;
		});
		return passed;
	}

	[Fact]
	public void ATapOnAFreeTileWalksRoundTheBlockedOne()
	{
		// Tile (1, 1) is blocked, so from (1, 0) the straight way to (1, 2) is closed and the path
		// goes by "0,1".
		Level("1_1", null, 1, 1);
		tiles[1, 2].valueScale = 0.95f;

		Assert.Equal(new List<string> { "0,1", "1,2" }, WalkTo(tiles[1, 2]));
		Assert.Equal(new Vector3(0, 0, 0), hero.transform.position);
		Assert.Equal(0.95f, hero.transform.localScale.x, 3);
		Assert.Equal(135f, hero.playerModel.transform.localEulerAngles.y, 1);
		// After the walk the target tile becomes the pathfinder's origin and slot 1 stays set.
		Assert.Equal(tiles[1, 2].gameObject, Camera.main.GetComponent<PatchFinding>().patchOrigin);
		Assert.True(Main.canTouchButtonArray[1]);
		// A free straight line is walked straight, not by diagonals of the same step count.
		Assert.Equal(new List<string> { "1,3", "1,4" }, WalkTo(tiles[1, 4]));
	}

	[Fact]
	public void ATapOnABlockedTileOrWithSlotOneClearedDoesNothing()
	{
		Level("1_1", null, 1, 1);
		Scenes.Tap(tiles[1, 1].gameObject);
		Assert.False(hero.isMoving);
		Main.canTouchButtonArray[1] = false;
		Scenes.Tap(tiles[0, 1].gameObject);
		Assert.False(hero.isMoving);
	}

	[Fact]
	public void AtLevelStartTheHeroStandsOnTheDoorsTileAndStepsTwoTilesAhead()
	{
		Main.lineOriginPlayer = 2;
		Main.rowOriginPlayer = 0;
		Level("1_1", () => hero.playerRotationString = "right");
		Assert.Equal(tiles[2, 0].gameObject, Camera.main.GetComponent<PatchFinding>().patchOrigin);
		RunUntil(() => !hero.isMoving);
		Assert.Equal(tiles[2, 2].transform.position.x, hero.transform.position.x);
	}

	[Fact]
	public void TheFirstStepDoesNotEnterABlockedTile()
	{
		// With (1, 2), the end of the opening step to the right, blocked, the hero stays put.
		Level("1_1", () => hero.playerRotationString = "right", 1, 2);
		Host.Run(1);
		Assert.False(hero.isMoving);
		Assert.Equal(tiles[1, 0].transform.position.y, hero.transform.position.y);
	}

	[Fact]
	public void DraggingTheArrowMovesTheHeroAndAReleaseEndsIt()
	{
		Level("1_1");
		ArrowMoviment arrow = Find("arrow_charfinger").GetComponent<ArrowMoviment>();
		Host.PointerDown(Camera.main.WorldToScreenPoint(arrow.transform.position));
		Host.Step();
		Assert.True(arrow.isDragingPlayer && hero.isMovingFromDrag);
		// The press alone leaves the hero where it stands.
		Host.Run(1);
		Assert.False(hero.isMoving);
		Assert.Equal(tiles[1, 0].transform.position.y, hero.transform.position.y);
		// Moving the pointer over tile (1, 2) pulls the hero there within 2.5 seconds while the
		// press is held.
		Host.PointerMove(Camera.main.WorldToScreenPoint(tiles[1, 2].transform.position));
		Host.Run(2.5f);
		Assert.Equal(tiles[1, 2].transform.position.x, hero.transform.position.x);
		Host.PointerUp(Camera.main.WorldToScreenPoint(tiles[1, 2].transform.position));
		Host.Step();
		Assert.False(arrow.isDragingPlayer || hero.isMovingFromDrag);
	}

	[Fact]
	public void DraggedIntoADoorDragTheNextLevelLoads()
	{
		Level("1_1", () =>
		{
			// A trigger door on tile (1, 3) leads to "1_2"; dragging toward (1, 4) has to cross
			// it.
			GameObject g = Scenes.Obj("dragDoor", tiles[1, 3].transform.position);
			Scenes.Box(g, 0.5f, 0.5f).isTrigger = true;
			DoorDrag door = g.AddComponent<DoorDrag>();
			door.idNextLevel = "1_2";
			door.newPlayerPos = g.transform;
		});
		ArrowMoviment arrow = Find("arrow_charfinger").GetComponent<ArrowMoviment>();
		Host.PointerDown(Camera.main.WorldToScreenPoint(arrow.transform.position));
		Host.Step();
		Host.PointerMove(Camera.main.WorldToScreenPoint(tiles[1, 4].transform.position));
		Assert.True(RunUntil(() => Application.loadedLevelName == "1_2", 5));
		Assert.Equal("1_2", Main.actualLevel);
	}
}
