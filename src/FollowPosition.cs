/*
 * Moves this object each frame to the Player's position plus this object's own starting position.
 */
using UnityEngine;
	
public class FollowPosition : MonoBehaviour {
	
	private GameObject p_Player;
	private Vector3 m_Offset;

	void Start () {
		p_Player = GameObject.FindGameObjectWithTag ("Player");
		m_Offset = transform.position;
	}
	
	void LateUpdate () {
		// The search repeats every frame until a Player exists, so a player created later is still
		// followed.
		if (p_Player == null)
		{
			p_Player = GameObject.FindGameObjectWithTag ("Player");
		}         
		
		if(p_Player != null)
		{
			transform.position = p_Player.transform.position + m_Offset;
		}
	}               
}
