// The tests drive the example's scenes through the stand-in's loop, as a player would.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Every test shares the static Host, the scenes and PlayerPrefs, so the assembly runs its tests
/// one at a time.
/// </summary>
public abstract class GameTest
{
	// Every line the game logged (Debug.Log, errors, OpenURL, Vibrate).
	protected readonly List<string> log = new List<string> ();

	protected GameTest ()
	{
		// Each test starts in English. The Portuguese test sets its own LANG after this
		// constructor, and that order is what lets it win.
		System.Environment.SetEnvironmentVariable ("LANG", "en_US.UTF-8");
		Host.Reset ();
		// No prefs file, so prefs last only until the next Reset. SaveAndRestore sets a path to
		// carry them over.
		Host.PrefsFile = null;
		Host.Output = log.Add;
		Scenes.Register ();
	}

	// A fresh start to the main menu (a first start plays the tutorial); prefs set before it are the saved progress.
	protected void Boot ()
	{
		Host.Start ();
		// About 8.5 s of tip scene and then the load into the game scene, as the Boot test
		// measures.
		Host.Run (11);
	}

	// From the menu: Play, then the ship is in place and controllable.
	protected void StartRun ()
	{
		Click ("GUI/MainMenu/Play");
		Host.Run (7);
	}

	// Script commands, as in example/session.txt.
	protected void Do (params string[] commands)
	{
		foreach (string c in commands)
			Player.Command (c);
	}

	protected void Click (string path)
	{
		// GameObject.Find finds only active objects, so a hidden button fails here instead of
		// taking a silent click.
		Assert.True (GameObject.Find (path) != null, "no active " + path);
		Player.Command ("click " + path);
	}

	protected string Text (string path)
	{
		GameObject go = GameObject.Find (path);
		Assert.True (go != null, "no active " + path);
		return go.GetComponent<UILabel> ().text;
	}

	protected bool Active (string path)
	{
		return GameObject.Find (path) != null;
	}

	protected static GameSettings Settings
	{
		get { return GameObject.FindWithTag ("GameSettings").GetComponent<GameSettings> (); }
	}

	protected static StoreManager Store
	{
		get { return Settings.transform.Find ("[Store]").GetComponent<StoreManager> (); }
	}

	protected static GameController Game
	{
		get { return GameObject.FindWithTag ("GameController").GetComponent<GameController> (); }
	}

	protected static Transform Ship
	{
		get { return GameObject.FindWithTag ("MainPlayer").transform; }
	}

	protected static StoreItem Item (string path)
	{
		return Settings.transform.Find ("[Store]/" + path).GetComponent<StoreItem> ();
	}

	protected static MissionConfig Mission (string name)
	{
		// Only MissionConfigs on active objects are searched. The result is null when none has
		// that name.
		foreach (MissionConfig m in Settings.GetComponentsInChildren<MissionConfig> ())
			if (m.name == name)
				return m;
		return null;
	}

	protected void NoErrors ()
	{
		Assert.Empty (Host.Errors);
	}
}
