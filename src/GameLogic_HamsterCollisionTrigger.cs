/*
 * Attaches enemies that enter this trigger as kinematic children, then releases them to physics
 * once the parent's body moves faster than 10 units per second.
 */
using UnityEngine;

public class GameLogic_HamsterCollisionTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate()
	{
		if(transform.parent.gameObject.rigidbody.velocity.magnitude > 10.0f)
		{
			// Counts down because clearing a child's parent removes it from the child list and
			// shifts the later indices.
			for(int childIdx = transform.childCount - 1; childIdx >= 0; --childIdx)
			{
				GameObject other = transform.GetChild(childIdx).gameObject;

				if(other.tag == "Enemy")
				{
					other.rigidbody.isKinematic = false;
					other.transform.parent = null;
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Enemy")
		{
		    other.gameObject.rigidbody.isKinematic = true;
			other.gameObject.transform.parent = transform;
		}
	}
}
