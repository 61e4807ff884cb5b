/*
 * Allows at most one objective at a time; after one is taken, the next spawn waits until the
 * Player is outside a sphere of this collider's x extent, then follows the base timer.
 */
using UnityEngine;

public class ObjectiveSpawner : SpawnBaseScript
{
	private bool m_ReadyToSpawn;

	private GameObject m_SpawnedItem;	

	protected override void Initialize ()
	{
		base.Initialize ();

		m_ReadyToSpawn = true;
		m_SpawnedItem = null;
	}

	protected override GameObject SpawnItem (GameObject prefab = null, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), Vector3 speedDirection = default(Vector3), float speed = 0f)
	{
		if (m_SpawnedItem != null) {
			return null;
		}      

		if (!m_ReadyToSpawn) {
			
			Collider[] hitColliders = Physics.OverlapSphere (transform.position, collider.bounds.extents.x);

			int i = 0;
			while (i < hitColliders.Length) {

				// Finding the Player anywhere in the overlap blocks this call, even if earlier
				// colliders already marked the spawner ready.
				if (hitColliders [i].CompareTag ("Player")) {
					m_ReadyToSpawn = false;
					return null;
				}

				m_ReadyToSpawn = true;
				m_SpawnDelay = Random.Range (SpawnDelayMin, SpawnDelayMax);
				i++;
			}
		} 

		m_SpawnedItem = base.SpawnItem (Prefab, transform.position, Prefab.transform.rotation, new Vector3 (), 0f);

		// Only a real spawn clears the ready flag, so the Player check runs again once this
		// objective is gone.
		if(m_SpawnedItem != null) {
			m_ReadyToSpawn = false;
		}

		return m_SpawnedItem;
	}
}
