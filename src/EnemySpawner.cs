/*
 * Spawns enemies on the base timer at this object's position, but destroys any new one made while
 * MaxEnemiesCount tracked enemies still exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawner : SpawnBaseScript {

	public int MaxEnemiesCount;

	private HashSet<GameObject> m_SpawnedEnemies;  


	protected override void Initialize() {
		base.Initialize ();

		m_SpawnedEnemies = new HashSet<GameObject> ();
	}

	protected override GameObject SpawnItem(GameObject prefab = null, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), Vector3 speedDirection = default(Vector3), float speed = 0f) {
		GameObject item = base.SpawnItem (Prefab, transform.position, Prefab.transform.rotation, new Vector3(), 0f);

		if(m_SpawnedEnemies.Count >= MaxEnemiesCount) {
			Destroy(item);
			item = null;
		}

		if(item != null) {
			m_SpawnedEnemies.Add(item);
		}

		// Destroyed enemies compare equal to null in Unity, so pruning them frees slots; the prune
		// runs after the cap check, so a freed slot counts only on the next call.
		m_SpawnedEnemies.RemoveWhere(enemy => enemy == null);

		return item;
	}
}
