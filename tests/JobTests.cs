using System.Collections.Generic;
using UnityEngine;
using Xunit;

// One short test a job of JOBS.md, through the game's own code as the example joins it.
public class JobTests : GameTest
{
	[Fact]
	public void Boot_ShowsTipThenMainMenuWithStoreBadgeAndSound ()
	{
		PlayerPrefs.SetFloat ("Money", 1000);
		Host.Start ();
		Host.Run (8.5f);
		// Scene indices are 1 for the tip scene, 2 for the game scene with its menu, and 3 for the
		// store.
		Assert.Equal (1, Application.loadedLevel);
		Assert.NotEqual ("", Text ("UI Root/TipTitle"));
		Host.Run (3);
		Assert.Equal (2, Application.loadedLevel);
		Assert.Contains ("LOAD 1", log);
		// 1000 coins is enough for at least one store item, so the badge counts more than zero.
		Assert.True (int.Parse (Text ("GUI/MainMenu/StoreBadge/Label")) > 0);
		Assert.True (GameObject.Find ("GUI/MainMenu/Sound").GetComponent<UICheckbox> ().isChecked);
		NoErrors ();
	}

	[Fact]
	public void StartRun_PlaysIntroThenHudShowsZerosLivesMultiplierAndShipFliesIn ()
	{
		Boot ();
		Click ("GUI/MainMenu/Play");
		Host.Run (1.4f);
		Assert.False (Active ("GUI/MainMenu"));
		// 1.4 s into the intro the flash is still fully opaque.
		Assert.Equal (1f, Alpha ("GUI/Flash"));
		Assert.Equal ("0000000", Text ("GUI/HUD/Score/Counter"));
		Assert.Equal ("0000000", Text ("GUI/HUD/Coins/Counter"));
		Assert.Equal ("1x", Text ("GUI/HUD/Score/Multiplier"));
		// Three lives show at alpha 1, and the fourth slot is empty at 0.
		Assert.Equal (new[] { 1f, 1f, 1f, 0f }, Lives ());
		// the game's music (1 to 3) replaced the menu's music and loop
		Assert.Matches (@"sound \[Audio\]: [123]\n", Player.Show ());
		Assert.DoesNotContain ("sound [Audio]: 25", Player.Show ());
		Host.Run (5.6f);
		Assert.Equal (new Vector3 (-5, 0, 20), Ship.localPosition);
		Assert.True (Game.distanceRan > 100);
		Assert.False (Active ("GUI/Flash"));
		NoErrors ();
	}

	[Fact]
	public void FlyByTouch_GrabbedShipFollowsFingerInsideLimitsAndLetsGoOnRelease ()
	{
		Boot ();
		StartRun ();
		Do ("touch 180 320", "move 180 420", "wait 0.1");
		// The precision argument is decimal places: x stays -5 to one decimal while y follows the
		// finger 100 px up.
		Assert.Equal (-5, Ship.localPosition.x, 1);
		Assert.InRange (Ship.localPosition.y, 1, 2);
		Assert.True (Shots () > 0);
		Do ("move -300 900", "wait 0.1");
		// A far drag clamps the ship to x -6 and y 4.5. The next step shows that y bottoms out at
		// -4.5.
		Assert.Equal (new Vector3 (-6, 4.5f, 20), Ship.localPosition);
		Do ("move 180 -300", "wait 0.1");
		Assert.Equal (-4.5f, Ship.localPosition.y);
		Do ("release", "wait 1");
		// Firing lasts only while the ship is held, and within a second every shot is gone.
		Assert.Equal (0, Shots ());
		// a touch away from the ship does not grab it
		Do ("touch 600 320", "move 600 500", "wait 0.1");
		Assert.Equal (-4.5f, Ship.localPosition.y);
		NoErrors ();
	}

	[Fact]
	public void ShootAndScore_HeldShipShootsEnemiesWhichFillThePowerBarAndCountInScore ()
	{
		Boot ();
		StartRun ();
		Do ("touch 180 320", "wait 1");   // the tutorial's two bots come on the ship's line
		GameController c = Game;
		Assert.Equal (2, c.kills);
		// The score is the distance in units plus one point for each kill.
		Assert.Equal (c.distanceRan + c.kills, c.score);
		Assert.Equal (c.score.ToString ("0000000"), Text ("GUI/HUD/Score/Counter"));
		Assert.True (Active ("GUI/HUD/PowerBar/Led3"));
		NoErrors ();
	}

	[Fact]
	public void Challenges_TunnelStartsPacksAheadDifficultyRisesAndTheWorldLoopsKeepingDistance ()
	{
		// With Tutorial at 0 the run starts with the challenge packs and not the tutorial.
		PlayerPrefs.SetInt ("Tutorial", 0);
		Boot ();
		Click ("GUI/MainMenu/Play");
		Host.Run (4);
		Transform cam = Camera.main.transform;
		Assert.True (cam.position.x < 150);
		Assert.Null (Game.activePack);
		Assert.NotEmpty (PacksPlaced (2));
		Assert.Equal (1, Game.difficulty);
		// a whole lap (about 100 s), the ship held near the top, until the world's end sends the camera back
		Do ("touch 180 320", "move 180 560");
		float x = cam.position.x;
		int distance = 0;
		// The lap ends on the first frame the camera's x falls. 200 s at the frame rate bounds the
		// loop if it never does.
		for (int i = 0; i < 200 * Host.FrameRate && cam.position.x >= x; i++)
		{
			x = cam.position.x;
			distance = Game.distanceRan;
			Host.Step ();
		}
		// After wrapping, the camera is back near the tunnel, between x 100 and 150.
		Assert.InRange (cam.position.x, 100, 150);
		// no new pack until the camera passes the tunnel again, then they come as in the first lap
		Assert.Empty (PacksPlaced (0.5f));
		Assert.True (Game.distanceRan > distance);
		// One lap raises the difficulty from 1 to 3.
		Assert.Equal (3, Game.difficulty);
		Assert.True (PacksPlaced (33).Count > 7);
		NoErrors ();
	}

	[Fact]
	public void Coins_FlyingThroughCoinsCountsThemOnTheHudAndTheCoinsMission ()
	{
		Boot ();
		StartRun ();
		Host.Run (1);   // through the tutorial's eight coins
		Assert.Equal ("0000008", Text ("GUI/HUD/Coins/Counter"));
		Assert.Equal ("8/25", Mission ("Coins1").GetProgress ());
		NoErrors ();
	}

	[Fact]
	public void PowerUps_PickupActivatesTheBoughtUtilityWithItsIconAndMissionUntilItsTimeEnds ()
	{
		// Only IronSkin is bought, so the tutorial's pickup gives IronSkin.
		Buy ("IronSkin");
		// These three are made the active missions, so the PowerUps4 count can be read.
		foreach (string m in new[] { "Coins1", "Kills1", "PowerUps4" })
			PlayerPrefs.SetString (m, "ACTIVE");
		Boot ();
		StartRun ();
		Do ("touch 180 320", "wait 4.5");   // the tutorial's power-up, 1.2 s before its icon
		Assert.True (Active ("GUI/HUD/BuffIcons/IronSkin"));
		Assert.True (Active ("_GameCamera/Ship/Graphic/IronShitake"));
		Assert.Equal ("1/2", Mission ("PowerUps4").GetProgress ());
		// Within 7 s the buff ends and the normal ship graphic returns.
		Host.Run (7);
		Assert.False (Active ("GUI/HUD/BuffIcons/IronSkin"));
		Assert.True (Active ("_GameCamera/Ship/Graphic/NormalShitake"));
		NoErrors ();
	}

	[Fact]
	public void Weapons_LemonAidGivesTheSpreadGunAndAHitDropsBackToTheNormalGun ()
	{
		PlayerPrefs.SetInt ("Tutorial", 0);
		Buy ("LemonAid");
		Boot ();
		StartRun ();
		WeaponsManager weapons = Ship.GetComponent<WeaponsManager> ();
		Do ("touch 180 320", "wait 1");   // the first pack's power-up
		Assert.Equal (WeaponType.SpreadShot, weapons.activeWeapon);
		Assert.True (Shots () > 2);
		Do ("wait 2.5");   // an asteroid on the ship's line
		// A hit detaches the ship from its parent while it falls.
		Assert.Null (Ship.parent);
		Assert.Equal (WeaponType.NormalShot, weapons.activeWeapon);
		NoErrors ();
	}

	[Fact]
	public void SpecialPower_CrystalChargesTheHadoukenADoubleTapFiresItThenTheBarResets ()
	{
		foreach (string m in new[] { "Coins1", "Kills1", "Powers1" })
			PlayerPrefs.SetString (m, "ACTIVE");
		Boot ();
		StartRun ();
		SpecialPowersManager powers = Ship.GetComponent<SpecialPowersManager> ();
		Do ("touch 180 320", "wait 8");   // the tutorial, then a power crystal on the ship's line
		Assert.True (powers.hasPower);
		Assert.True (Active ("_GameCamera/Ship/Graphic/FlameShitake"));
		// The hold is released first, because a single touch only grabs the ship and the power
		// needs the double tap.
		Do ("release", "tap 180 320", "tap 180 320", "wait 0.5");
		Assert.NotEmpty (Object.FindObjectsOfType<FlameShot> ());
		Assert.Equal ("1/1", Mission ("Powers1").GetProgress ());
		Do ("wait 2.5");   // the level 1 Hadouken throws flames for 2 s
		Assert.False (powers.hasPower);
		Assert.True (Active ("_GameCamera/Ship/Graphic/NormalShitake"));
		// Firing empties the power bar to 0.
		Assert.Equal (0, Ship.GetComponent<PowerBar> ().percent);
		NoErrors ();
	}

	[Fact]
	public void SpecialPower_AfterALostLifeATouchOnlyGrabsTheShipADoubleTapIsStillNeeded ()
	{
		Boot ();
		StartRun ();
		Host.Run (1.1f);   // a tutorial bot flies into the ship
		SpecialPowersManager powers = Ship.GetComponent<SpecialPowersManager> ();
		// the bar fills as the ship falls: the lost life takes back the power still charging
		Ship.GetComponent<PowerBar> ().IncreaseBarPercent (100);
		Host.Run (3.9f);   // the ship comes back
		Assert.Equal (1, Settings.hitTimes);
		Assert.False (powers.hasPower);
		// a full bar charges the power (the kills that fill it take minutes of play)
		Ship.GetComponent<PowerBar> ().IncreaseBarPercent (100);
		Do ("wait 1", "touch 180 320", "wait 0.5");
		Assert.True (powers.hasPower);
		Assert.False (powers.firing);
		// plasmaTimes still at 0 shows that the touch did not fire the power.
		Assert.Equal (0, Settings.plasmaTimes);
	}

	[Fact]
	public void HitAndLives_AnEnemyKillsTheUnprotectedShipWhichFallsLosesALifeAndReturnsBlinking ()
	{
		Boot ();
		StartRun ();
		Host.Run (1.1f);   // a tutorial bot flies into the ship
		Assert.Null (Ship.parent);
		Host.Run (1.5f);
		Assert.Equal (2, Ship.GetComponent<PlayerHealth> ().currentLifes);
		// The lost life's icon dims to 0.2 and is not removed.
		Assert.Equal (new[] { 1f, 1f, 0.2f, 0f }, Lives ());
		Host.Run (0.6f);
		Assert.Equal (new Vector3 (-5, 0, 20), Ship.localPosition);
		int hidden = 0;
		for (int i = 0; i < 50; i++, Host.Step ())
			hidden += Active ("_GameCamera/Ship/Graphic") ? 0 : 1;
		// About half of the 50 frames hidden means the ship blinks. Fully shown or fully hidden
		// would fall outside the range.
		Assert.InRange (hidden, 15, 35);   // blinking
		NoErrors ();
	}

	[Fact]
	public void GameOver_MissionsReviewLevelsUpThenResultsAreShownAndSavedAndRetryStartsANewRun ()
	{
		// Completed but not yet cleared, so the end of the run ticks them and levels up.
		foreach (string m in new[] { "Coins1", "Kills1", "Distance1" })
			PlayerPrefs.SetString (m, "COMPLETED_BUT_NOT_CLEARED");
		// earlier level-ups took the rest of the Kills and Distance groups: the new missions skip them
		for (int i = 2; i <= 6; i++)
		{
			PlayerPrefs.SetString ("Kills" + i, "COMPLETED");
			PlayerPrefs.SetString ("Distance" + i, "COMPLETED");
		}
		Boot ();
		// This is set after Boot, so the first hit ends the run.
		Ship.GetComponent<PlayerHealth> ().currentLifes = 1;   // three deaths take a minute of play
		StartRun ();
		Host.Run (7);   // a tutorial bot flies into the ship; the review ticks the three missions
		Assert.Equal ("Sprout", Text ("GUI/EndMenu/EndMissionsMenu/RewardPopup/Level"));
		Assert.Equal ("2", Text ("GUI/EndMenu/EndMissionsMenu/RewardPopup/LevelNumber"));
		Click ("GUI/EndMenu/EndMissionsMenu/RewardPopup/OK");
		Host.Run (3);
		// three new missions in place of the completed ones
		Transform active = Settings.transform.Find ("[Missions]/Active");
		Assert.Equal (3, active.childCount);
		Assert.Equal ("Completed", Mission ("Coins1").transform.parent.name);
		Assert.Equal ("Active", Mission ("Coins2").transform.parent.name);
		Assert.Equal (active.GetChild (0).GetComponent<MissionConfig> ().GetDescription (), Text ("GUI/EndMenu/EndMissionsMenu/Mission1/Checkbox/Label"));
		Click ("GUI/EndMenu/EndMissionsMenu/OK");
		Host.Run (2);
		GameController c = Game;
		Assert.Equal (c.score.ToString ("0000000"), Text ("GUI/EndMenu/MainEndMenu/Score"));
		Assert.Equal (c.coinsCollected.ToString ("0000000"), Text ("GUI/EndMenu/MainEndMenu/Coins"));
		Assert.Equal ("0000001", Text ("GUI/EndMenu/MainEndMenu/Kills"));
		Assert.Equal ("0000000", Text ("GUI/EndMenu/MainEndMenu/Rubies"));
		Assert.Equal ("New best!", Text ("GUI/EndMenu/MainEndMenu/NewBest"));
		Assert.Equal (c.score, PlayerPrefs.GetInt ("BestScore"));
		Assert.Equal (1, PlayerPrefs.GetInt ("GamesPlayed"));
		// Money started at 0, so the saved balance equals the coins of this run.
		Assert.Equal (c.coinsCollected, PlayerPrefs.GetFloat ("Money"));
		Click ("GUI/EndMenu/MainEndMenu/Retry");
		Host.Run (5);
		// Retry reloads the game scene and starts a run without going back through the menu.
		Assert.Equal (2, Application.loadedLevel);
		Assert.True (Active ("GUI/HUD"));
		Assert.True (Game.distanceRan > 0);
		NoErrors ();
	}

	[Fact]
	public void Pause_ButtonStopsTimeAndListsTheMissionsPressedAgainResumesLosingFocusPauses ()
	{
		Boot ();
		StartRun ();
		Transform cam = Camera.main.transform;
		Click ("GUI/HUD/PauseButton");
		float x = cam.position.x;
		Host.Run (1);
		Assert.Equal (0f, Time.timeScale);
		// With timeScale 0 the camera does not move during a full second of frames.
		Assert.Equal (x, cam.position.x);
		Transform active = Settings.transform.Find ("[Missions]/Active");
		for (int i = 0; i < 3; i++)
		{
			MissionConfig m = active.GetChild (i).GetComponent<MissionConfig> ();
			Assert.Equal (m.GetDescription (), Text ("GUI/HUD/PausePanel/Mission" + (i + 1) + "/Label"));
			Assert.Equal (m.GetProgress (), Text ("GUI/HUD/PausePanel/Mission" + (i + 1) + "/ProgressLabel"));
		}
		Assert.Equal ("Collect 25 coins", Text ("GUI/HUD/PausePanel/Mission1/Label"));
		Assert.True (GameObject.Find ("GUI/HUD/PausePanel/Sound").GetComponent<UICheckbox> ().isChecked);
		Click ("GUI/HUD/PauseButton");
		Host.Run (0.5f);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (Active ("GUI/HUD/PausePanel"));
		Assert.True (cam.position.x > x);
		// the Return key pauses, and pressed again resumes
		Do ("key Return");
		// The key changes timeScale in the same command, so no frames need to run before checking.
		Assert.Equal (0f, Time.timeScale);
		Do ("key Return");
		Assert.Equal (1f, Time.timeScale);
		Do ("background");
		Assert.Equal (0f, Time.timeScale);
		Assert.True (Active ("GUI/HUD/PausePanel"));
		NoErrors ();
	}

	[Fact]
	public void Missions_ThreeFromDifferentGroupsAdvanceAreNotifiedSavedAndAllListedInThePopup ()
	{
		Boot ();
		List<string> groups = new List<string> ();
		foreach (Transform m in Settings.transform.Find ("[Missions]/Active"))
			groups.Add (m.GetComponent<MissionConfig> ().originalParent.name);
		// Three distinct original groups: no two active missions come from the same group.
		Assert.Equal (3, new HashSet<string> (groups).Count);
		Click ("GUI/MainMenu/Missions");
		Assert.Equal ("Collect 25 coins", Text ("GUI/MissionsPopup/List/Mission1/Description"));
		Assert.Equal ("0/25", Text ("GUI/MissionsPopup/List/Mission1/ProgressLabel"));
		// The popup lists every mission, not only the three active ones.
		Assert.Equal ("Fire the Hadouken 10 times", Text ("GUI/MissionsPopup/List/Mission30/Description"));
		Click ("GUI/MissionsPopup/Close");
		StartRun ();
		Do ("touch 180 320", "wait 8.5");   // the 25th coin
		Assert.Equal ("Collect 25 coins", Text ("GUI/HUD/MissionNotification/Checkbox/Label"));
		// Going to the background saves, so the mission state and progress can be read from
		// PlayerPrefs.
		Do ("background");
		Assert.Equal ("COMPLETED_BUT_NOT_CLEARED", PlayerPrefs.GetString ("Coins1"));
		Assert.Equal (25, PlayerPrefs.GetInt ("Coins1_PROGRESS"));
		NoErrors ();
	}

	static float Alpha (string path)
	{
		return GameObject.Find (path).GetComponent<UISprite> ().color.a;
	}

	// The HUD's life icons' alphas (1: a life, 0.2: a lost one, 0: the fourth's empty place)
	static float[] Lives ()
	{
		float[] a = new float[4];
		for (int i = 0; i < 4; i++)
			a[i] = Alpha ("GUI/HUD/Lives/Life" + (i + 1));
		return a;
	}

	// The ship's shots in flight
	static int Shots ()
	{
		int n = 0;
		foreach (NormalShot s in Object.FindObjectsOfType<NormalShot> ())
			if (s.GetComponent<ShotConfig> ().playerShot)
				n++;
		return n;
	}

	// The packs GameController places in that time, each checked to be placed ahead of the camera
	static List<Transform> PacksPlaced (float seconds)
	{
		List<Transform> placed = new List<Transform> ();
		Transform last = Game.activePack;
		for (int i = 0; i < seconds * Host.FrameRate; i++)
		{
			Host.Step ();
			Transform pack = Game.activePack;
			if (pack != last)
			{
				// Each new pack is placed 11.5 to 12.5 units ahead of the camera.
				Assert.InRange (pack.position.x - Camera.main.transform.position.x, 11.5f, 12.5f);
				placed.Add (pack);
			}
			last = pack;
		}
		return placed;
	}

	// Saved progress: the utility is the only one bought, so every power-up pickup gives it
	static void Buy (string utility)
	{
		// ExtraLife and Shield are marked as not bought, so the given utility is the only one
		// owned.
		PlayerPrefs.SetInt ("ExtraLife_STATE", 0);
		PlayerPrefs.SetInt ("Shield_STATE", 0);
		PlayerPrefs.SetInt (utility + "_STATE", 1);
	}
}
