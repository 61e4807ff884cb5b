/*
 * Player stat values grouped as a struct, so assigning it copies every field.
 */
using UnityEngine;

[System.Serializable]
public struct PlayerStats
{
		public float Life;
		public float Energy;
		public float NormalSpeed;
		public float BoostedSpeed;
		public float EnergyMassLossDelay;
		
}
