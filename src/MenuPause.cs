/*
 * Escape toggles a pause that freezes the time scale and shows resume and quit buttons.
 */
using UnityEngine;

public class MenuPause : MonoBehaviour {
	
	private bool isPaused = false;
	
	void Start () {
	
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			isPaused = !isPaused;
		}
		// The time scale is reapplied from the flag every frame, so the resume button only has to
		// clear it.
		if (isPaused)
		{
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = 1f;
		}
	}

	void OnGUI()
	{
		if(isPaused)
		{
			if(GUI.Button(new Rect(Screen.width/2-40, Screen.height/2-20, 80, 40), "Continuer"))
			{
				isPaused = false;
			}
			if(GUI.Button(new Rect(Screen.width/2-40, Screen.height/2+40, 80, 40), "Quitter"))
			{
				Application.Quit();
			}
		}
	}
}
