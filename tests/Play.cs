using UnityEngine;
using Xunit;

// The engine stand-in keeps static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes as its commands do.
static class Play
{
	static Play()
	{
		Program.RegisterScenes();
	}

	// Loads the level with its map seeded; its behaviours start in the first frame.
	public static void Load(string level)
	{
		Engine.QuitCalled = false;
		Engine.SetAxis("Horizontal", 0);
		Engine.SetAxis("Vertical", 0);
		Engine.SetKey(KeyCode.LeftShift, false);
		Engine.SetKey(KeyCode.Escape, false);
		Application.LoadLevel(level);
		Engine.Step();
		Time.timeScale = 1;
		Random.seed = 1;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; ++i)
		{
			Engine.Step();
		}
	}

	public static void Press(KeyCode key)
	{
		Engine.SetKey(key, true);
		Engine.SetKey(key, false);
		Engine.Step();
	}

	public static GameObject Find(string name)
	{
		return Engine.Scene.Find(o => o.name == name);
	}

	public static int Count(string name)
	{
		return Engine.Scene.FindAll(o => o.name == name).Count;
	}

	public static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
	public static GameLogic_Script_PlayerController Controller { get { return Player.GetComponent<GameLogic_Script_PlayerController>(); } }
	public static GridScript Grid { get { return Find("Arena").GetComponent<GridScript>(); } }

	// A copy of a spawner's prefab, placed from the player.
	public static GameObject Spawn(string spawner, Vector3 offset)
	{
		return (GameObject)Object.Instantiate(Find(spawner).GetComponent<SpawnBaseScript>().Prefab, Player.transform.position + offset, new Quaternion());
	}

	// Loads FirstScene with no hunger and no enemies of the spawner's, and starts it.
	public static void Quiet()
	{
		Load("FirstScene");
		Grid.PlayerPrefab.GetComponent<GameLogic_Script_PlayerController>().HamsterStats.EnergyMassLossDelay = 1000;
		Grid.EnemySpawnerPrefab.GetComponent<EnemySpawner>().MaxEnemiesCount = 0;
		Frames(1);
	}
}
