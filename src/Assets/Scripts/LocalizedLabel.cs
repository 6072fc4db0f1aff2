/*
 * Sets the attached UILabel text once at start, picking the labelText entry by the GameSettings
 * language index.
 */
using UnityEngine;

public class LocalizedLabel : MonoBehaviour {

	public string[] labelText;
	private GameSettings gameSettings;


	// Use this for initialization
	void Start () {
		gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();

        // labelText needs an entry at that index.
        GetComponent<UILabel>().text = labelText[gameSettings.language];
	}
	

}
