/*
 * At start, activates the objects entry whose index equals the GameSettings language and
 * deactivates all the others.
 */
using UnityEngine;

public class LocalizedObject : MonoBehaviour {

	public GameObject[] objects;
	private GameSettings gameSettings;
	// Use this for initialization
	void Start () {
		gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();

		// An out-of-range language leaves every object inactive.
		for(int i = 0; i < objects.Length; i++){
			if(i == gameSettings.language){
				objects[i].SetActive(true);
			}
			else{
				objects[i].SetActive(false);
			}
		}
	}
}
