/*
 * Lives for a random time between MinLifetime and MaxLifetime. It then switches to its second
 * material, fades that material's alpha to zero over FadingTime seconds and destroys itself.
 */
using UnityEngine;

public class GameLogic_Script_ObstacleLifetime : MonoBehaviour {

	public float MinLifetime;
	public float MaxLifetime;
	public float FadingTime;
	
	private float m_timeRemaining;

	private float m_fadingProgress;

	void Start () {
		m_timeRemaining = Random.Range(MinLifetime, MaxLifetime);
		m_fadingProgress = 0;
		renderer.material = renderer.materials[0];
	}
	
	// Update is called once per frame
	void Update () {
		if(m_timeRemaining < 0)
		{
			renderer.material = renderer.materials[1];
			// With FadingTime 2, progress rises by 0.5 per second, so alpha goes from 1 to 0 in
			// two seconds.
			m_fadingProgress += Time.deltaTime / FadingTime;
			Color c = renderer.material.color;
			c.a = 1-m_fadingProgress;
			renderer.material.color = c;

			if(m_fadingProgress > 1.0f)
            {
				Destroy(gameObject);
			}
		}
		else
		{
			m_timeRemaining -= Time.deltaTime;
		}
	}
}
