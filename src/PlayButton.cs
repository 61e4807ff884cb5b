/*
 * Loads the scene named FirstScene when the button is released after a left-button click.
 */
using UnityEngine;

public class PlayButton : MenuBasicButton {
	
	void OnMouseUp()
	{
		if (Input.GetMouseButtonUp(0))
		{
			Application.LoadLevel("FirstScene");
		}
	}
}
