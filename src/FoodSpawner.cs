/*
 * Spawns food at this object's position with a random speed between the two Variables bounds.
 */
using UnityEngine;

public class FoodSpawner : SpawnBaseScript {

	protected override GameObject SpawnItem(GameObject prefab = null, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), Vector3 speedDirection = default(Vector3), float speed = 0f) {
		float v = Random.Range (Variables.SPAWNED_FOOD_MIN_VELOCITY, Variables.SPAWNED_FOOD_MAX_VELOCITY);
		Vector3 dir = new Vector3(Random.value, Random.value, Random.value);
		// The velocity set by the base is speedDirection times this speed, so the base Update's
		// zero vector leaves the food at rest.
		return base.SpawnItem (Prefab, transform.position, Prefab.transform.rotation, speedDirection, v);
	}
}
