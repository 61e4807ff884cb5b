using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job in shared/JOBS.md.
public class JobTests
{
	[Fact]
	public void MenuPlayButtonGrowsOnHoverAndLoadsTheLevel()
	{
		Play.Load("Menu");
		GameObject button = Play.Find("Play");
		Engine.Mouse(button, "OnMouseEnter");
		Play.Frames(1);
		Assert.Equal(37, button.guiText.fontSize);
		Assert.Equal(Color.red, button.guiText.color);
		Engine.Mouse(button, "OnMouseExit");
		Play.Frames(1);
		Assert.Equal(25, button.guiText.fontSize);
		Assert.Equal(Color.white, button.guiText.color);
		Engine.Mouse(button, "OnMouseUp");
		Play.Frames(1);
		Assert.Equal("FirstScene", Application.loadedLevelName);
	}

	[Fact]
	public void MenuPausesResumesAndQuits()
	{
		Play.Load("Menu");
		Play.Press(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(new[] { "Continuer", "Quitter" }, Engine.Buttons);
		Play.Press(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Play.Press(KeyCode.Escape);
		Engine.Click("Continuer");
		Play.Frames(2);
		Assert.Equal(1, Time.timeScale);
		Play.Press(KeyCode.Escape);
		Engine.Click("Quitter");
		Play.Frames(1);
		Assert.True(Engine.QuitCalled);
	}

	[Fact]
	public void ArenaPlacesEachItemInItsOwnInnerCell()
	{
		Play.Load("FirstScene");
		Play.Frames(1);
		var walls = Engine.Scene.FindAll(o => o.name == "Wall(Clone)").Select(o => (o.transform.position.x, o.transform.position.z));
		// One wall clone in the middle of each side of the 20-unit floor.
		Assert.Equal(new[] { (-10f, 0f), (0f, 10f), (10f, 0f), (0f, -10f) }, walls);
		// Name, count, height, and the spacing that the item's type keeps from every other type.
		var heights = new[] { ("ObjectiveSpawner", 1, 1f, 3), ("ObjectiveUnlocker", 11, 1f, 3), ("FoodSpawner", 2, 1f, 0), ("EnemySpawner", 1, 1f, 0), ("Table1", 1, 0.5f, 3), ("Table2", 1, 0.5f, 3), ("ObstacleSpawner", 1, 50f, 0), ("Armoire", 1, 1.5f, 3), ("Player", 1, 0.5f, 0) };
		var cells = heights.SelectMany(h =>
		{
			var items = Engine.Scene.FindAll(o => o.name == h.Item1 + "(Clone)");
			Assert.Equal(h.Item2, items.Count);
			Assert.All(items, o => Assert.Equal(h.Item3, o.transform.position.y));
			// Adding 10 gives grid indices from 0 to 19; the inner range 1 to 18 leaves the outer
			// ring to the walls.
			return items.Select(o => (x: o.transform.position.x + 10, z: o.transform.position.z + 10, r: h.Item4));
		}).ToList();
		Assert.All(cells, c => Assert.True(c.x >= 1 && c.x <= 18 && c.z >= 1 && c.z <= 18 && c.x % 1 == 0 && c.z % 1 == 0));
		for (int k = 0; k < cells.Count; ++k)
		{
			for (int l = k + 1; l < cells.Count; ++l)
			{
				// The larger of the x and z gaps must reach at least 1, so no two items share a
				// cell, or the larger spacing of the two types: a table and a food spawner lie at
				// least 3 cells apart.
				Assert.True(Mathf.Max(Mathf.Abs(cells[k].x - cells[l].x), Mathf.Abs(cells[k].z - cells[l].z)) >= Mathf.Max(1, Mathf.Max(cells[k].r, cells[l].r)));
			}
		}

		// With no unlockers the objective spawner keeps no spacing.
		Play.Load("FirstScene");
		Play.Grid.NumberObjectiveUnlockers = 0;
		Play.Frames(1);
		Assert.Equal(1, Play.Count("Player(Clone)"));
	}

	[Fact]
	public void BallRollsWithSpeedTimesEnergyAndSprints()
	{
		Play.Quiet();
		Rigidbody ball = Play.Player.rigidbody;
		Engine.SetAxis("Horizontal", 1);
		Play.Frames(1);
		Assert.Equal(100 * 100 * 0.02f / 10 * 0.02f, ball.velocity.x, 4);
		Engine.SetKey(KeyCode.LeftShift, true);
		Play.Frames(1);
		// One frame of sprinting costs 5 energy: 100 becomes 95.
		Assert.Equal(95, Play.Controller.HamsterStats.Energy);
		// The second frame adds 200 × 95 × 0.02 / 10 × 0.02 = 0.76 to the 0.4 already gained.
		Assert.Equal(0.4f + 200 * 95 * 0.02f / 10 * 0.02f, ball.velocity.x, 4);
		ball.velocity = new Vector3(100, 0, 0);
		Play.Frames(1);
		Assert.Equal(40, Play.Controller.SPEED);
		Engine.SetAxis("Horizontal", 0);
		Play.Frames(1);
		Assert.True(ball.freezeRotation);
	}

	[Fact]
	public void HungerLowersMassAndLifeUntilDeath()
	{
		Play.Load("FirstScene");
		Play.Frames(27);
		// Life follows mass: (9.5 − 0.1) / 40 × 100 = 23.5.
		Assert.Equal(9.5f, Play.Player.rigidbody.mass);
		Assert.Equal((9.5f - 0.1f) / 40 * 100, Play.Controller.HamsterStats.Life, 4);
		Play.Player.rigidbody.mass = 0.4f;
		Play.Frames(26);
		// Mass stops at 0.1, where the player dies: the game pauses and offers Recommencer and
		// Quitter.
		Assert.Equal(0.1f, Play.Player.rigidbody.mass);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(new[] { "Recommencer", "Quitter" }, Engine.Buttons);
	}

	[Fact]
	public void EatingAddsTheFoodsMassAndEnergy()
	{
		Play.Quiet();
		GameObject food = Play.Spawn("FoodSpawner(Clone)", new Vector3());
		Play.Frames(1);
		Assert.True(food == null);
		Assert.Equal(15, Play.Player.rigidbody.mass);
		Assert.Equal(120, Play.Controller.HamsterStats.Energy);
	}

	[Fact]
	public void AFastBallKillsTheEnemyItMeets()
	{
		Play.Quiet();
		// A speed of 20 kills the enemy; RuleTests shows that 10 does not.
		GameObject enemy = Play.Spawn("EnemySpawner(Clone)", new Vector3(0.9f, 0, 0));
		Play.Player.rigidbody.velocity = new Vector3(20, 0, 0);
		Play.Frames(1);
		Assert.True(enemy == null);
	}

	[Fact]
	public void EnemiesClingDrainAndAreShakenOff()
	{
		Play.Quiet();
		GameObject enemy = Play.Spawn("EnemySpawner(Clone)", new Vector3(3, 0, 0));
		Transform hamster = Play.Find("Hamster").transform;
		Play.Frames(48);
		Assert.Equal(hamster, enemy.transform.parent);
		Assert.True(enemy.rigidbody.isKinematic);
		float offset = enemy.transform.position.x - hamster.position.x;
		Play.Player.rigidbody.velocity = new Vector3(5, 0, 0);
		Play.Frames(40);
		// Forty frames of clinging drain one energy, from 100 to 99.
		Assert.Equal(99, Play.Controller.HamsterStats.Energy);
		Assert.Equal(offset, enemy.transform.position.x - hamster.position.x, 4);
		// A speed of 11 shakes the enemy off, where 5 did not.
		Play.Player.rigidbody.velocity = new Vector3(11, 0, 0);
		Play.Frames(1);
		Assert.True(enemy.transform.parent == null);
		Assert.False(enemy.rigidbody.isKinematic);
	}

	[Fact]
	public void GamePausesResumesRestartsAndQuits()
	{
		Play.Load("FirstScene");
		Play.Frames(1);
		Play.Press(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(new[] { "Continuer", "Quitter" }, Engine.Buttons);
		Play.Press(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Play.Press(KeyCode.Escape);
		Engine.Click("Continuer");
		Play.Frames(1);
		Assert.Equal(1, Time.timeScale);
		GameObject.FindWithTag("GameLogic").SendMessage("OnDie");
		Engine.Click("Recommencer");
		Play.Frames(2);
		Assert.Equal(1, Time.timeScale);
		Assert.False(GameObject.FindWithTag("GameLogic").GetComponent<GameLogic>().IsDead);
		Play.Press(KeyCode.Escape);
		Engine.Click("Quitter");
		Play.Frames(1);
		Assert.True(Engine.QuitCalled);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void EnemySpawnerKeepsToItsLimitAndRefills()
	{
		Play.Load("FirstScene");
		// The delay is raised on the prefab before the first frame spawns the player, so hunger
		// cannot kill it during the 500 frames.
		Play.Grid.PlayerPrefab.GetComponent<GameLogic_Script_PlayerController>().HamsterStats.EnergyMassLossDelay = 1000;
		Play.Frames(1);
		Play.Frames(500);
		Assert.Equal(3, Play.Count("Enemy(Clone)"));
		Object.Destroy(Play.Find("Enemy(Clone)"));
		Play.Frames(1);
		Assert.Equal(2, Play.Count("Enemy(Clone)"));
		Play.Frames(160);
		Assert.Equal(3, Play.Count("Enemy(Clone)"));
	}

	[Fact]
	public void FoodAppearsAtEachSpawnerAndSpins()
	{
		Play.Quiet();
		Play.Frames(200);
		foreach (GameObject spawner in Engine.Scene.FindAll(o => o.name == "FoodSpawner(Clone)"))
		{
			Assert.Contains(Engine.Scene, o => o.tag == "Food" && o.transform.position.x == spawner.transform.position.x && o.transform.position.z == spawner.transform.position.z);
		}
		Transform food = GameObject.FindWithTag("Food").transform;
		float y = food.rotation.eulerAngles.y;
		Play.Frames(1);
		// Food turns one degree a frame about y, wrapped into 0 to 360.
		Assert.Equal((y + 1) % 360, food.rotation.eulerAngles.y, 3);
	}

	[Fact]
	public void OneObjectiveAtATime()
	{
		Play.Quiet();
		Play.Frames(101);
		Assert.Equal(1, Play.Count("Objective(Clone)"));
		Assert.Equal(Play.Find("ObjectiveSpawner(Clone)").transform.position, Play.Find("Objective(Clone)").transform.position);
		Play.Frames(200);
		Assert.Equal(1, Play.Count("Objective(Clone)"));
	}

	[Fact]
	public void ObstaclesFallInTheArenaFadeAndEnd()
	{
		Play.Quiet();
		Play.Frames(201);
		GameObject obstacle = Play.Find("Obstacle(Clone)");
		Vector3 p = obstacle.transform.position;
		Assert.True(Mathf.Abs(p.x) <= 10 && Mathf.Abs(p.z) <= 10 && p.y == 50);
		Assert.NotEqual(new Vector3(), obstacle.transform.rotation.eulerAngles);
		int frames = 0;
		while (obstacle.renderer.material.color.a == 1 && frames++ < 250)
		{
			Play.Frames(1);
		}
		float alpha = 1;
		for (frames = 0; obstacle != null && frames < 100; ++frames)
		{
			Assert.True(obstacle.renderer.material.color.a < alpha);
			alpha = obstacle.renderer.material.color.a;
			Play.Frames(1);
		}
		// A fade of 1.5 at 0.02 a frame lasts 75 frames, give or take one.
		Assert.InRange(frames, 74, 76);
	}

	[Fact]
	public void CameraFollowsThePlayer()
	{
		Play.Quiet();
		Engine.SetAxis("Vertical", 1);
		Play.Frames(20);
		Assert.Equal(Play.Player.transform.position + new Vector3(0, 15, -12), Play.Find("Camera").transform.position);
	}

	[Fact]
	public void ModelFacesTheBallsHeading()
	{
		Play.Quiet();
		Transform model = Play.Find("Model").transform;
		// Unparented, the model's position comes only from ModelTransform.
		model.parent = null;
		Engine.SetAxis("Horizontal", 1);
		Play.Frames(5);
		// A heading along +x reads 180 degrees about y; a heading along +z reads 90.
		Assert.Equal(180, model.rotation.eulerAngles.y, 3);
		Engine.SetAxis("Horizontal", 0);
		Engine.SetAxis("Vertical", 1);
		Play.Player.rigidbody.velocity = new Vector3();
		Play.Frames(5);
		Assert.Equal(90, model.rotation.eulerAngles.y, 3);
		Engine.SetAxis("Vertical", 0);
		Play.Player.rigidbody.velocity = new Vector3();
		Play.Frames(1);
		// Once stopped, the model still follows the ball's position but keeps its last heading.
		Assert.Equal(Play.Player.transform.position, model.position);
		Assert.Equal(90, model.rotation.eulerAngles.y, 3);
	}
}
