/*
 * Pauses the game by setting Time.timeScale to 0 and toggles that with Escape. OnGUI draws
 * continue and quit buttons while paused, or restart and quit once OnDie has marked the player
 * dead; IsPaused and IsDead are the state Update, OnGUI and OnDie share.
 */
using UnityEngine;

public class GameLogic : MonoBehaviour {

	/// <summary>
	/// Never assigned.
	/// </summary>
	private static GameLogic m_Instance;

	public bool IsPaused;
	public bool IsDead;

	void Start()
	{
		// Time.timeScale is global and keeps its value across Application.LoadLevel, so a restart
		// from the death menu would stay frozen without this reset.
		UnPause();
	}

	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(!IsPaused)
			{
				Pause();
			}
			else
			{
				UnPause();
			}
		}
	}

	void Pause()
	{
		Time.timeScale = 0;
		IsPaused = true;
	}

	void UnPause()
	{
		IsPaused = false;
		Time.timeScale = 1;
	}

	void OnGUI()
	{
		if(IsPaused && !IsDead)
		{
			if(GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height / 2 - 20, 80, 40), "Continuer"))
			{
				UnPause();
			}
			if(GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height / 2 + 40, 80, 20), "Quitter"))
			{
				Application.Quit();
				Application.LoadLevel("Menu");
			}
		}

		if(IsDead)
		{
			if(GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height / 2 - 20, 80, 40), "Recommencer"))
			{
				IsDead = false;
				Application.LoadLevel(Application.loadedLevel);
			}
			if(GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height / 2 + 40, 80, 20), "Quitter"))
			{
				Application.Quit();
				Application.LoadLevel("Menu");
			}
		}
	}

	void OnDie()
	{
		Pause();
		IsDead = true;
	}

}
