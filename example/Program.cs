// The host's part, which Unity plays in the game: builds the scenes Menu and FirstScene in code,
// as Unity would load them from its scene files (art is a blank placeholder: an object with a
// size), and plays them from commands read one a line from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		RegisterScenes();
		if (args.Length > 0)
		{
			// The seed is set before the first scene loads, so every random draw from here on
			// follows from it and a run can be repeated.
			UnityEngine.Random.seed = int.Parse(args[0]);
		}
		Engine.Load(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// At most three words: the third keeps any spaces, so an object name given to "mouse"
			// may contain them.
			string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			// An empty line gives no words and, like an unknown command, matches no case and is
			// skipped.
			switch (w.Length > 0 ? w[0] : "")
			{
			case "frames":
				// A count of zero or less steps no frame; a frame that calls quit prints "quit"
				// and ends the program at once.
				for (int i = int.Parse(w[1]); i > 0; --i)
				{
					Engine.Step();
					if (Engine.QuitCalled)
					{
						Console.WriteLine("quit");
						return;
					}
				}
				break;
			case "down":
			case "up":
				// The key must be spelled as a KeyCode member; any other name makes Enum.Parse
				// throw.
				Engine.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w[0] == "down");
				break;
			case "axis":
				// Invariant culture, so "0.5" reads the same whatever the machine's locale.
				Engine.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
				break;
			case "mouse":
				// "mouse enter Play" sends OnMouseEnter to the object named Play: only the first
				// letter is raised.
				Engine.Mouse(Engine.Scene.Find(o => o.name == w[2]), "OnMouse" + char.ToUpper(w[1][0]) + w[1].Substring(1));
				break;
			case "click":
				Engine.Click(w[1]);
				break;
			case "print":
				Print();
				break;
			}
		}
	}

	static void Print()
	{
		Console.WriteLine(Application.loadedLevelName + " timeScale " + Time.timeScale + " buttons [" + string.Join(", ", Engine.Buttons) + "]");
		foreach (GameObject o in Engine.Scene)
		{
			Transform t = o.transform;
			string s = o.name + " tag " + o.tag + " parent " + (t.parent == null ? "-" : t.parent.gameObject.name) + " at " + t.position + " rot " + t.rotation.eulerAngles;
			if (o.rigidbody != null)
			{
				s += " mass " + o.rigidbody.mass + " velocity " + o.rigidbody.velocity + (o.rigidbody.isKinematic ? " kinematic" : "");
			}
			var player = o.GetComponent<GameLogic_Script_PlayerController>();
			if (player != null)
			{
				s += " Life " + player.HamsterStats.Life + " Energy " + player.HamsterStats.Energy;
			}
			if (o.guiText != null)
			{
				s += " fontSize " + o.guiText.fontSize + " color " + o.guiText.color;
			}
			if (o.renderer != null)
			{
				s += " alpha " + o.renderer.material.color.a;
			}
			Console.WriteLine(s);
		}
	}

	public static void RegisterScenes()
	{
		Engine.AddScene("Menu", () =>
		{
			var play = new GameObject("Play");
			play.AddComponent<GUIText>();
			play.AddComponent<PlayButton>();
			var menu = new GameObject("Menu");
			menu.AddComponent<MainMenu>();
			menu.AddComponent<MenuPause>();
		});
		Engine.AddScene("FirstScene", BuildFirstScene);
	}

	static void BuildFirstScene()
	{
		// The tag lets scripts and tests reach the game logic through FindWithTag("GameLogic").
		new GameObject("GameLogic") { tag = "GameLogic" }.AddComponent<GameLogic>();
		var camera = new GameObject("Camera");
		// The follow test expects the camera to stay at the player's position plus this offset.
		camera.transform.position = new Vector3(0, 15, -12);
		camera.AddComponent<FollowPosition>();

		var arena = Thing("Arena", "Untagged", new Vector3(20, 0, 20), false);
		arena.AddComponent<Renderer>().size = new Vector3(20, 0, 20);
		var grid = arena.AddComponent<GridScript>();
		// Twenty divisions of the 20-unit floor give one-unit cells, which the arena test checks
		// as whole-number positions from -9 to 8.
		grid.NumberGridDivision = 20;
		grid.NumberObjectiveSpawners = 1;
		grid.NumberObjectiveUnlockers = 11;
		grid.NumberFoodSpawners = 2;
		grid.NumberEnemySpawners = 1;
		grid.NumberFirstTable = 1;
		grid.NumberSecondTable = 1;
		grid.NumberObstacleSpawner = 1;
		grid.NumberArmoire = 1;

		var ball = Thing("Player", "Player", new Vector3(1, 1, 1), true);
		ball.rigidbody.mass = 10;
		var player = ball.AddComponent<GameLogic_Script_PlayerController>();
		// The first frame's velocity is NormalSpeed × Energy × 0.02 / mass × 0.02: 100 × 100 ×
		// 0.02 / 10 × 0.02 = 0.4.
		player.HamsterStats = new PlayerStats { Energy = 100, NormalSpeed = 100, BoostedSpeed = 200, EnergyMassLossDelay = 0.5f };
		// The movement test sets a velocity of 100 and expects SPEED to read this cap of 40.
		player.MaxVelocity = 40;
		var hamster = Thing("Hamster", "Hamster", new Vector3(1.2f, 1.2f, 1.2f), false);
		hamster.collider.isTrigger = true;
		hamster.AddComponent<GameLogic_HamsterCollisionTrigger>();
		hamster.transform.parent = ball.transform;
		var model = new GameObject("Model");
		model.transform.parent = ball.transform;
		var modelTransform = model.AddComponent<ModelTransform>();
		// Model stays a child of the ball, so a clone of the player prefab points this at the
		// cloned ball, not at the template.
		modelTransform.playerPhysics = ball;
		modelTransform.rotationThreshold = 0.5f;
		grid.PlayerPrefab = Prefab(ball);

		var enemy = Thing("Enemy", "Enemy", new Vector3(0.5f, 0.5f, 0.5f), true);
		enemy.AddComponent<GameLogic_Script_EnemyAI>().Speed = 300;
		var enemySpawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
		Spawner(enemySpawner, 1, 3, enemy);
		// The refill test counts on at most three enemies at once.
		enemySpawner.MaxEnemiesCount = 3;
		grid.EnemySpawnerPrefab = Prefab(enemySpawner.gameObject);

		var food = Thing("Food", "Food", new Vector3(0.5f, 0.5f, 0.5f), true);
		var stats = food.AddComponent<GameLogic_Script_FoodStats>();
		// Eating one item takes the player from mass 10 to 15 and energy from 100 to 120.
		stats.MassCount = 5;
		stats.EnergyCount = 20;
		grid.FoodSpawnerPrefab = Prefab(Spawner(new GameObject("FoodSpawner").AddComponent<FoodSpawner>(), 2, 4, food));

		var objectiveSpawner = Thing("ObjectiveSpawner", "Untagged", new Vector3(2, 2, 2), false);
		Spawner(objectiveSpawner.AddComponent<ObjectiveSpawner>(), 1, 2, Thing("Objective", "Untagged", new Vector3(0.5f, 0.5f, 0.5f), true));
		grid.ObjectiveSpawnerPrefab = Prefab(objectiveSpawner);
		grid.ObjectiveUnlockerPrefab = Prefab(new GameObject("ObjectiveUnlocker"));

		var obstacle = Thing("Obstacle", "Untagged", new Vector3(1, 1, 1), true);
		// Each clone gets its own materials, so fading one obstacle leaves the template and the
		// other obstacles opaque.
		obstacle.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
		var lifetime = obstacle.AddComponent<GameLogic_Script_ObstacleLifetime>();
		lifetime.MinLifetime = 2;
		lifetime.MaxLifetime = 4;
		// With a frame step of 0.02, a fade of 1.5 takes 75 frames, the count the obstacle test
		// allows within one frame.
		lifetime.FadingTime = 1.5f;
		var obstacleSpawner = new GameObject("ObstacleSpawner").AddComponent<ObstacleSpawner>();
		// The arena is outside the spawner's hierarchy, so clones keep this pointing at the
		// scene's floor, whose ±10 bounds the obstacle test checks.
		obstacleSpawner.arena = arena;
		grid.ObstacleSpawnerPrefab = Prefab(Spawner(obstacleSpawner, 2, 4, obstacle));

		grid.ArmoirePrefab = Prefab(Furniture("Armoire", new Vector3(3, 3, 1)));
		grid.FirstTablePrefab = Prefab(Furniture("Table1", new Vector3(2, 1, 2)));
		grid.SecondTablePrefab = Prefab(Furniture("Table2", new Vector3(3, 1, 2)));
		var wall = new GameObject("Wall");
		wall.AddComponent<Renderer>().size = new Vector3(1, 1, 1);
		grid.WallPrefab = Prefab(wall);
	}

	// An object with a collider of this size, and a rigidbody where it has a body.
	static GameObject Thing(string name, string tag, Vector3 size, bool body)
	{
		var o = new GameObject(name) { tag = tag };
		o.AddComponent<Collider>().size = size;
		if (body)
		{
			o.AddComponent<Rigidbody>();
		}
		return o;
	}

	static GameObject Furniture(string name, Vector3 size)
	{
		var o = Thing(name, "Untagged", size, false);
		o.AddComponent<Renderer>().size = size;
		return o;
	}

	static GameObject Spawner(SpawnBaseScript spawner, float delayMin, float delayMax, GameObject prefab)
	{
		spawner.SpawnDelayMin = delayMin;
		spawner.SpawnDelayMax = delayMax;
		// The spawned item is made a prefab as well; the spawner object is returned so the caller
		// can make it one too.
		spawner.Prefab = Prefab(prefab);
		return spawner.gameObject;
	}

	static GameObject Prefab(GameObject o)
	{
		Engine.MakePrefab(o);
		return o;
	}
}
