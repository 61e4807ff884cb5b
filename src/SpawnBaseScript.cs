/*
 * Start calls the overridable Initialize to draw a random delay, and Update calls the overridable
 * SpawnItem every frame, which counts that delay down and instantiates the prefab when it reaches
 * zero.
 */
using UnityEngine;

public class SpawnBaseScript : MonoBehaviour
{
		public float SpawnDelayMin;
		public float SpawnDelayMax;
	
		protected float m_SpawnDelay;
		public GameObject Prefab;
		
	// Use this for initialization
	void Start ()
	{
		Initialize ();
	}	

	// Update is called once per frame
	void Update ()
	{
		SpawnItem (Prefab, this.transform.position, Prefab.transform.rotation, new Vector3 (), 0f);
		
	}
		
	protected virtual void Initialize ()
	{
		m_SpawnDelay = Random.Range (SpawnDelayMin, SpawnDelayMax);
	}

	protected virtual GameObject SpawnItem (GameObject prefab = null, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), Vector3 speedDirection = default(Vector3), float speed = 0f)
	{
		GameObject item = null;
		
		if ((m_SpawnDelay -= Time.deltaTime) <= 0f) {
			item = (GameObject)Instantiate (prefab, position, rotation);
			m_SpawnDelay = Random.Range (SpawnDelayMin, SpawnDelayMax);			
			// The velocity is scaled by a single frame's deltaTime, so speed 100 at 0.02 seconds
			// gives 2 units per second; the prefab needs a Rigidbody.
			item.rigidbody.velocity = speedDirection * speed * Time.deltaTime;
		}
		
		return item;
	}
}
