using UnityEngine;

// Foley ids named by the scripts (the other ids are plain ints, 0..24 foleys and 25 the menu loop)
public enum AudioList {
	mortar_deflected = 11,
	ship_dies = 12
}

public enum Foleys {
	SHIELD_HIT = 16,
	SHIELD_SHATTER = 17,
	SHOCK_SPECIAL = 18,
	PETRIFY = 19,
	SPECIAL_ACQUIRE = 20
}

// Music and foleys, played by AudioSources on one persistent "[Audio]" object.
// Clips come from Resources "Music/N" and "Foleys/N".
public static class AudioManager {

	public static bool soundON = true;

	const int foleyCount = 26;

	static GameObject audioObj;
	static AudioSource music;
	static AudioSource[] foleys;
	static int musicIndex = -1;

	// creates the audio object once per run (sound starts on)
	public static void Init () {

		if (audioObj != null)
			return;

		soundON = true;
		musicIndex = -1;

		audioObj = new GameObject ("[Audio]");
		Object.DontDestroyOnLoad (audioObj);

		music = audioObj.AddComponent <AudioSource> ();
		music.loop = true;

		foleys = new AudioSource[foleyCount];
		for (int i = 0; i < foleyCount; i++) {
			foleys[i] = audioObj.AddComponent <AudioSource> ();
			foleys[i].clip = Resources.Load ("Foleys/" + i, typeof (AudioClip)) as AudioClip;
		}
	}

	public static void PlayMusic (int index) {
		Init ();

		music.volume = 1f;

		if (index == musicIndex && music.isPlaying)
			return;

		musicIndex = index;
		music.clip = Resources.Load ("Music/" + index, typeof (AudioClip)) as AudioClip;

		if (soundON)
			music.Play ();
	}

	public static void SetMusicVolume (float volume) {
		Init ();
		music.volume = volume;
	}

	public static void PlayFoley (int index) {
		Init ();

		if (soundON)
			foleys[index].Play ();
	}

	public static void PlayFoley (Foleys foley) {
		PlayFoley ((int) foley);
	}

	public static void PlayLoopFoley (int index) {
		Init ();

		foleys[index].loop = true;

		if (soundON && !foleys[index].isPlaying)
			foleys[index].Play ();
	}

	public static void StopFoley (int index) {
		Init ();

		foleys[index].loop = false;
		foleys[index].Stop ();
	}

	// the sound checkbox: off stops everything, on resumes the music and loops
	public static void SwitchSound (bool on) {
		Init ();

		soundON = on;

		foreach (AudioSource foley in foleys) {
			if (!on)
				foley.Stop ();
			else if (foley.loop && !foley.isPlaying)
				foley.Play ();
		}

		CheckMusicState ();
	}

	// music plays while sound is on
	public static void CheckMusicState () {
		Init ();

		if (soundON && music.clip != null && !music.isPlaying)
			music.Play ();
		else if (!soundON && music.isPlaying)
			music.Stop ();
	}

}
