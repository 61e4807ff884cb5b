using UnityEngine;

public class GameLogic_Script_PlayerController : MonoBehaviour {

	public PlayerStats HamsterStats;
	private float m_CurrentSpeed;
	private float m_Time;
	public float SPEED;
	public GameObject GameLogic; 
	public float MaxVelocity;
	public float MinVelocity;
	

	private static float MAX_MASS = 40f;
	private static float MAX_ENERGY = 150f;

	void Start () {
		m_CurrentSpeed = HamsterStats.NormalSpeed;
		m_Time = 0;
	}



	void Update () {
		// Every EnergyMassLossDelay seconds the body loses 0.5 mass, never dropping below 0.1.
		if((m_Time += Time.deltaTime) >= HamsterStats.EnergyMassLossDelay) {
			rigidbody.mass = Mathf.Clamp(rigidbody.mass - 0.5f, 0.1f, MAX_MASS);
			m_Time = 0;
		}

		// Life maps mass onto 0..100: at mass 0.1 it is 0, at mass 20.1 it is 50.
		HamsterStats.Life = ((rigidbody.mass - 0.1f) / MAX_MASS) * 100f; 
	
		//Check si le joueur est mort;
		if(HamsterStats.Life <= 0 || HamsterStats.Energy <= 0) {
			GameObject gameLogic = GameObject.FindGameObjectWithTag("GameLogic");
			gameLogic.SendMessage("OnDie");

		}
	}

	void FixedUpdate () {
		var x = Input.GetAxis("Horizontal");
		var y = Input.GetAxis("Vertical");
		var acceleration = new Vector3(x, 0, y);
	
		acceleration.Normalize();
		rigidbody.freezeRotation = false;
		
		// With no input the body stops rotating and gets no force or speed clamp this step.
		if(acceleration.magnitude <= 0f) {
			rigidbody.freezeRotation = true;
			return;
		}

		// Sprinting costs 5 energy per physics step and needs more than 10 energy to start.
		if(Input.GetKey(KeyCode.LeftShift) && HamsterStats.Energy > 10) {
			m_CurrentSpeed = HamsterStats.BoostedSpeed;
			HamsterStats.Energy = Mathf.Clamp(HamsterStats.Energy - 5, 0f, MAX_ENERGY);
		} else {
			m_CurrentSpeed = HamsterStats.NormalSpeed;
		}
		
		// Force scales with energy, so a tired creature accelerates more slowly.
		rigidbody.AddForce(acceleration * m_CurrentSpeed * HamsterStats.Energy * Time.deltaTime);

		// Velocity magnitude is held between MinVelocity and MaxVelocity.
		var speed = Mathf.Clamp(rigidbody.velocity.magnitude, MinVelocity, MaxVelocity);
		rigidbody.velocity = rigidbody.velocity.normalized * speed;
		SPEED = rigidbody.velocity.magnitude;

	}

	void OnCollisionEnter(Collision collision) {
		Collider collider = collision.collider;

		//On detecte la collision avec un ennemi
		if(collider.CompareTag("Enemy")) {

			//Calcul de l'impact pour le joueur
			float momentumPlayer = (rigidbody.mass * rigidbody.velocity).magnitude;
			// The enemy must carry a rigidbody or this line fails.
			float momentumEnemy = (collider.rigidbody.mass * collider.rigidbody.velocity).magnitude;
			float power = momentumPlayer + momentumEnemy;

			//On dit a l'ennemi de check s'il peut mordre, d'apres le power envoye en param
			collider.gameObject.SendMessage("TryKillEnemy", power);

			//On ignore la collision pour eviter le deplacement du joueur
			Physics.IgnoreCollision(collision.collider, this.collider);
		}

		//Si on detecte un food
		if(collider.CompareTag("Food")) {
			//Et on le mange
			Eat (collider.gameObject);

			//Puis on le detruit
			Destroy(collider.gameObject);
		}

	}


	//joueur mange food
	void Eat (GameObject food)
	{
		GameLogic_Script_FoodStats foodScript = food.GetComponent <GameLogic_Script_FoodStats> ();



		// Eating can raise mass to 40 at most and energy to 150 at most.
		rigidbody.mass = Mathf.Clamp (rigidbody.mass + foodScript.MassCount, 0f, MAX_MASS);
		HamsterStats.Energy = Mathf.Clamp (HamsterStats.Energy + foodScript.EnergyCount, 0f, MAX_ENERGY);


	}


}
