/*
 * Bounds for the random launch speed that FoodSpawner gives spawned food.
 */
using UnityEngine;

public struct Variables
{

		public const float SPAWNED_FOOD_MAX_VELOCITY = 300.0f;
		public const float SPAWNED_FOOD_MIN_VELOCITY = 10.0f;
}
