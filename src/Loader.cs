using UnityEngine;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Boot scene whose only job is to hand off straight to the menu.
        SceneManager.LoadScene("Menu");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
