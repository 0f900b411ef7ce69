using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartApp.StartAppWrapper.loadAd();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			// Escape is the back key. The app quits only if StartApp does not handle the press.
			if (!StartApp.StartAppWrapper.onBackPressed(gameObject.name))  {
				exit();
			}
        }
	}

	private void exit() {
		Application.Quit();
	}
}
