using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class splashingscrren : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine (waitformanue ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator waitformanue(){
		// Scaled time: if Time.timeScale is 0, this wait never ends.
		yield return new WaitForSeconds (3f);
		SceneManager.LoadScene ("mainmenue");
	}
}
