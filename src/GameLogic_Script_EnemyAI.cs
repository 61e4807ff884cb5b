/*
 * Pushes an enemy toward the object tagged Hamster. While the enemy is parented under a
 * Hamster-tagged transform, it drains one energy point per second from the player's hamster stats.
 * It destroys itself when a collision with a non-enemy body carries a combined momentum above 150.
 */
using UnityEngine;

public class GameLogic_Script_EnemyAI : MonoBehaviour {

	private static float DrainDelay = 1.0f;

	private GameObject m_Target;
	public float Speed;
	float m_Time;

	private GameLogic_Script_PlayerController m_PlayerController;

	void Start () {
		m_Target = GameObject.FindWithTag("Hamster");
		m_Time = 0.0f;
		m_PlayerController = GameObject.FindWithTag("Player").GetComponent<GameLogic_Script_PlayerController>();
	}
	
	// Update is called once per frame
	void Update () {

		m_Time += Time.deltaTime;
		if(m_Time > DrainDelay)
		{
			m_Time = 0.0f;
			DrainTarget();
		}


	}

	void FixedUpdate()
	{

		Vector3 v = m_Target.transform.position - transform.position;
		v.Normalize();

		// After Normalize, v has length 1 unless the enemy sits on the target, so coeff is
		// normally just Speed.
		float coeff = Speed / Mathf.Sqrt(v.magnitude);

		rigidbody.AddForce(v * Time.deltaTime * coeff);
	}

	void OnCollisionEnter (Collision collision)
	{
		Collider other = collision.collider;

		if(other.rigidbody != null)
		{

			float impactForce;

            // Sum of both momentum magnitudes: mass 2 at speed 30 (60) plus mass 10 at speed 10
            // (100) gives 160, which passes TryKillEnemy's threshold of 150.
            impactForce = (rigidbody.mass * rigidbody.velocity).magnitude + (other.rigidbody.mass * other.rigidbody.velocity).magnitude;

		    if(other.tag != "Enemy")
		    {
                TryKillEnemy(impactForce);
		    }
		    else if(transform.parent != null && transform.parent.tag == "Hamster")
            {     
				Physics.IgnoreCollision(collision.collider, collider);
            }
		}
		
		
	}

    public void TryKillEnemy(float impactForce)
    {

        if (impactForce > 150.0f)
        {
            Destroy(gameObject);
        }
    }

    public void DrainTarget()
    {
		if(transform.parent != null && transform.parent.tag == "Hamster")
		{
			// The upper bound is the current energy, so only the lower bound acts: 0.4 becomes 0
			// rather than -0.6.
			m_PlayerController.HamsterStats.Energy = Mathf.Clamp(m_PlayerController.HamsterStats.Energy - 1.0f, 0.0f, m_PlayerController.HamsterStats.Energy);
		}
    }
}
