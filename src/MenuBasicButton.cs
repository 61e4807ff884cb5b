/*
 * Turns a GUIText button red and larger while the mouse hovers over it.
 */
using UnityEngine;

public class MenuBasicButton : MonoBehaviour {
	private int MagnifyingFactor;
	
	void Start () {
		this.guiText.fontSize = 25;
		// With the size set to 25, integer division gives 12, so hovering raises the font to 37.
		MagnifyingFactor = this.guiText.fontSize/2;
	}
	
	void OnMouseEnter()
	{
		this.guiText.color = Color.red;
		this.guiText.fontSize += MagnifyingFactor;
	}
	
	void OnMouseExit()
	{
		this.guiText.color = Color.white;
		this.guiText.fontSize -= MagnifyingFactor;
	}
}
