/*
 * Checks the game's rules by driving scenes through the Play helpers: most tests load a scene,
 * often through Quiet with hunger and enemy spawns off, then set stats, positions or input, step
 * frames and assert the result. All tests share the engine's static state, so settings must be
 * made after loading and before the frames that read them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests
{
	[Fact]
	public void ZonesFillAnEmptyAllowedCellAndRefuseTheRest()
	{
		// Two by two grid; k / 2 and k % 2 give cells (0,0), (0,1), (1,0) and (1,1).
		var cells = new GridScript.GridObject[2, 2];
		for (int k = 0; k < 4; ++k)
		{
			cells[k / 2, k % 2] = new GridScript.GridObject();
		}
		cells[0, 0].Object = GridScript.MapObjects.WALL;
		cells[0, 1].Object = GridScript.MapObjects.WALL;
		// With both walls and this restriction, only cell (1,1) is left for a food spawner.
		cells[1, 0].Restrictions = GridScript.BitfieldValue(GridScript.MapObjects.FOOD_SPAWNER);
		var zones = new GridScript.Zones(2, 2, 0, 1, 0, 1, cells);
		int i, j;
		Assert.True(zones.Insert(GridScript.MapObjects.FOOD_SPAWNER, out i, out j));
		Assert.Equal((1, 1), (i, j));
		Assert.Equal(GridScript.MapObjects.FOOD_SPAWNER, cells[1, 1].Object);
		// Cell (1,1) is now taken, so the second insert fails and reports (-1, -1).
		Assert.False(zones.Insert(GridScript.MapObjects.FOOD_SPAWNER, out i, out j));
		Assert.Equal((-1, -1), (i, j));
	}

	[Fact]
	public void ArenaLogsATypeThatFindsNoCell()
	{
		Play.Load("FirstScene");
		Play.Grid.NumberArmoire = 100;
		// Console output is captured and restored in finally, so later tests write to the real
		// console even if the frame throws.
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Play.Frames(1);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("COULDN'T INSERT ARMOIRE", log.ToString());
	}

	[Fact]
	public void EatingStopsAtMass40AndEnergy150()
	{
		Play.Quiet();
		// From 38 mass and 140 energy, one food ends at exactly 40 and 150.
		Play.Player.rigidbody.mass = 38;
		Play.Controller.HamsterStats.Energy = 140;
		Play.Spawn("FoodSpawner(Clone)", new Vector3());
		Play.Frames(1);
		Assert.Equal(40, Play.Player.rigidbody.mass);
		Assert.Equal(150, Play.Controller.HamsterStats.Energy);
	}

	[Fact]
	public void SprintingNeedsMoreThan10Energy()
	{
		Play.Quiet();
		// Energy stays at 10 while sprinting, so sprinting needs more than 10.
		Play.Controller.HamsterStats.Energy = 10;
		Engine.SetAxis("Horizontal", 1);
		Engine.SetKey(KeyCode.LeftShift, true);
		Play.Frames(1);
		Assert.Equal(10, Play.Controller.HamsterStats.Energy);
	}

	[Fact]
	public void ASlowImpactLeavesTheEnemyAlive()
	{
		Play.Quiet();
		GameObject enemy = Play.Spawn("EnemySpawner(Clone)", new Vector3(0.9f, 0, 0));
		Play.Player.rigidbody.velocity = new Vector3(10, 0, 0);
		Play.Frames(1);
		Assert.True(enemy != null);
	}

	[Fact]
	public void EnemiesDrainOnlyWhileClingingAndNotBelowZero()
	{
		Play.Quiet();
		GameObject enemy = Play.Spawn("EnemySpawner(Clone)", new Vector3(15, 0, 15));
		Play.Frames(60);
		Assert.Null(enemy.transform.parent);
		Assert.Equal(100, Play.Controller.HamsterStats.Energy);
		enemy.transform.parent = Play.Find("Hamster").transform;
		// A drain from 0.5 ends at 0, not below it.
		Play.Controller.HamsterStats.Energy = 0.5f;
		enemy.GetComponent<GameLogic_Script_EnemyAI>().DrainTarget();
		Assert.Equal(0, Play.Controller.HamsterStats.Energy);
	}

	[Fact]
	public void APlayerInsideTheObjectiveSpawnerHoldsBackTheNext()
	{
		Play.Quiet();
		// After 101 frames the first objective exists, so it can be found and destroyed.
		Play.Frames(101);
		GameObject spawner = Play.Find("ObjectiveSpawner(Clone)");
		UnityEngine.Object.Destroy(Play.Find("Objective(Clone)"));
		Play.Player.transform.position = spawner.transform.position;
		Play.Frames(200);
		Assert.Equal(0, Play.Count("Objective(Clone)"));
		Play.Player.transform.position = spawner.transform.position + new Vector3(3, 0, 0);
		Play.Frames(101);
		Assert.Equal(1, Play.Count("Objective(Clone)"));
	}

	[Fact]
	public void PlayButtonWantsTheLeftButton()
	{
		Play.Load("Menu");
		Play.Frames(1);
		// No mouse button is set down here, so the menu stays loaded.
		Play.Find("Play").SendMessage("OnMouseUp");
		Play.Frames(1);
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
