using UnityEngine;

public class Main : MonoBehaviour {
	// Use this for initialization
	void Start () {

        // Loads the scene named "Game" at once. That name must exist in the build settings.
        Application.LoadLevel("Game");

	}
	
}
