/*
 * Empty MonoBehaviour: its Start, OnGUI and Update do nothing.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	void Start () {
	}

	void OnGUI () {
	}

	void Update () {
	}
}
