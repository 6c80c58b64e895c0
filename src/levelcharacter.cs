using UnityEngine;
using UnityEngine.SceneManagement;

public class levelcharacter : MonoBehaviour {

	/// <summary>
	/// Static, so the pick survives scene loads; Start resets it to 0 on each visit.
	/// </summary>
	public static int characterchoosed;
	// Use this for initialization
	void Start () {
		characterchoosed = 0;
	}
	public void back(){
		SceneManager.LoadScene ("LevelScene");
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			SceneManager.LoadScene ("LevelScene");
		}
	
	}
	public void selectcharacterforplay(int index){

		characterchoosed = index;
	}
}
