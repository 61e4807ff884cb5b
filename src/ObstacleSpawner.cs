/*
 * Spawns obstacles with random rotation at random x and z points inside the arena collider's
 * bounding box, at this spawner's height, on the base timer.
 */
using UnityEngine;

public class ObstacleSpawner : SpawnBaseScript
{

	private float m_MinX;
	private float m_MaxX;
	private float m_MinZ;
	private float m_MaxZ;	
		
	public GameObject arena;
		
	protected override void Initialize ()
	{
		base.Initialize ();
			
		// The bounds are read once in Initialize, so later changes to the arena do not move the
		// spawn area; a center x of 0 with extent 10 gives x from -10 to 10.
		m_MinX = arena.collider.bounds.center.x - arena.collider.bounds.extents.x;

		m_MaxX = arena.collider.bounds.center.x + arena.collider.bounds.extents.x;
			
		m_MinZ = arena.collider.bounds.center.z - arena.collider.bounds.extents.z;
			
		m_MaxZ = arena.collider.bounds.center.z + arena.collider.bounds.extents.z;
	}	
		
	protected override GameObject SpawnItem (GameObject prefab = null, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), Vector3 speedDirection = default(Vector3), float speed = 0f)
	{
		GameObject obs = null;
		float x = Random.Range (m_MinX, m_MaxX);
		float z = Random.Range (m_MinZ, m_MaxZ);


		// testSpawn returns true for every point, so a spawn happens whenever the base timer
		// allows.
		if(testSpawn(x, z)) {
			Vector3 pos = new Vector3(x, this.transform.position.y, z);
			obs = base.SpawnItem (Prefab, pos, Random.rotation, new Vector3 (), 0f);
		}

		return obs;
	}	

	bool testSpawn(float x, float z) {
		return true;
	}
}
