using UnityEngine;

public class GameLogic_Script_FoodStats : MonoBehaviour {

    public float MassCount;
    public float EnergyCount;

	//Rotation
	private float m_RotationSpeed;

	// Use this for initialization
	void Start () {

		m_RotationSpeed = 10.0f;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(0, 1, 0, Space.Self);
	}
}
