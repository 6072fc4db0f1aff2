/*
 * Menu-side jobs driven through the GameTest host, with saved progress seeded into PlayerPrefs
 * before Boot or Host.Start so the scenes read it as they load. Each test then alternates input
 * (Click, Do) with simulated time (Host.Run, Host.Step) and checks labels, active objects, the log
 * and the prefs. The asserts show the main and game scene as level 2 and the store scene as level
 * 3. Small helpers set up owned items, open store panels and write a picture file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 14 to 26 of JOBS.md (store, single-use items, companions, vanity, stats, credits, sound,
// save and restore, language, back key, portraits, challenge reward, low-end devices), one test a
// job in job order, then the rules and error paths those jobs rest on.
public class MenuJobTests : GameTest
{
	// A store item bought (and equipped) in an earlier session, as StoreItem.SaveInfo keeps it.
	static void Owned (string item, bool equipped)
	{
		// A state of 1 marks the item as bought; every caller here runs this before Boot, so the
		// values are in place when the store items load.
		PlayerPrefs.SetInt (item + "_STATE", 1);
		PlayerPrefs.SetInt (item + "_EQUIP_STATE", equipped ? 1 : 0);
	}

	// From the main menu to a store panel (its button on the store's main panel).
	void OpenStore (string panelButton)
	{
		// Five seconds lets the store scene (level 3) finish loading before its panel button is
		// clicked, and one more second lets the panel open.
		Click ("GUI/MainMenu/Store");
		Host.Run (5);
		Click ("StoreGUI/Main/" + panelButton);
		Host.Run (1);
	}

	// A 64x32 PNG's header (the size is what a texture keeps of a picture), in a temp file.
	static string Picture ()
	{
		// Every byte past the written header stays zero; only the two size bytes are set, and the
		// portrait test reads the width 64 back from the loaded texture.
		byte[] png = new byte[33];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo (png, 0);
		png[19] = 64;
		png[23] = 32;
		// A new Guid in the name keeps test runs from sharing a file; the caller deletes it once
		// the texture is loaded.
		string path = Path.Combine (Path.GetTempPath (), "portrait-" + System.Guid.NewGuid () + ".png");
		File.WriteAllBytes (path, png);
		return path;
	}

	#region one test a job

	[Fact]
	public void Store_BuysWithCoinsAndGoesBackToTheMenu ()
	{
		// Starting at 1000 coins, the single purchase leaves 960, so the item costs 40 coins.
		PlayerPrefs.SetFloat ("Money", 1000);
		Boot ();
		OpenStore ("SingleUse_Btn");
		Assert.Equal (3, Application.loadedLevel);
		Assert.Equal ("Owned: 0", Text ("StoreGUI/SingleUse/InstaLemonaid/Owned"));
		Click ("StoreGUI/SingleUse/InstaLemonaid/Coins_Btn");
		Assert.Equal ("Owned: 1", Text ("StoreGUI/SingleUse/InstaLemonaid/Owned"));
		Assert.Equal ("960", Text ("StoreGUI/SingleUse/Coins"));
		Click ("StoreGUI/SingleUse/Back_Btn");
		Host.Run (1);
		Click ("StoreGUI/Main/Back_Btn");
		Host.Run (5);
		Assert.Equal (2, Application.loadedLevel);
		Assert.True (Active ("GUI/MainMenu/Play"));
		NoErrors ();
	}

	[Fact]
	public void SingleUse_WheelShowsOwnedItemsAndEachUseAppliesItAndReportsTheMission ()
	{
		// Owned counts for the wheel; Powers5 is made active so using three items completes it and
		// raises its notification.
		PlayerPrefs.SetInt ("InstaLemonaid_QUANTITY", 2);
		PlayerPrefs.SetInt ("FullMultiplierSingleUse_QUANTITY", 1);
		PlayerPrefs.SetInt ("Speedy_QUANTITY", 1);
		PlayerPrefs.SetString ("Powers5", "ACTIVE");
		Boot ();
		Click ("GUI/MainMenu/Play");
		Host.Run (4);
		Assert.Equal ("x2", Text ("GUI/HUD/SingleUseWheel/InstaLemonaid/Number"));
		foreach (string item in new[] { "InstaLemonaid", "FullMultiplierSingleUse", "Speedy" })
			Click ("GUI/HUD/SingleUseWheel/" + item);
		// Two owned minus the one use leaves one.
		Assert.Equal (1, Item ("[SingleUse]/InstaLemonaid").quantity);
		Assert.Equal (WeaponType.SpreadShot, GameObject.Find ("_GameCamera/Ship").GetComponent<WeaponsManager> ().activeWeapon);
		Assert.Equal ("2x", Text ("GUI/HUD/Score/Multiplier"));
		Assert.Equal ("Use 3 single-use items", Text ("GUI/HUD/MissionNotification/Checkbox/Label"));
		// The wheel hides on its own after a few seconds of the run.
		Host.Run (4);
		Assert.False (Active ("GUI/HUD/SingleUseWheel"));
		NoErrors ();
	}

	[Fact]
	public void Companions_EquippedMagnetJoinsTheRunAndPullsCoinsIn ()
	{
		Owned ("Magnet", true);
		Boot ();
		Assert.True (Active ("InitScene/MagnetBuddy"));
		Click ("GUI/MainMenu/Play");
		// 6.6 seconds gets past the intro to where the ship can be grabbed.
		Host.Run (6.6f);
		// held at the top, the ship flies over the first run's coins (at the middle)
		Do ("touch 180 320", "move 180 600");
		Host.Run (0.5f);
		Assert.True (Active ("_GameCamera/Ship/MagnetCompanion"));
		Assert.NotEqual ("0000000", Text ("GUI/HUD/Coins/Counter"));
		NoErrors ();
	}

	[Fact]
	public void Vanity_EquippedVanityReplacesTheShipAndAppliesItsEffect ()
	{
		Owned ("Disco", true);
		Boot ();
		Assert.True (Active ("InitScene/Disco"));
		Assert.False (Active ("InitScene/Shitake"));
		StartRun ();
		Assert.True (Active ("_GameCamera/Ship/Graphic/Disco"));
		Assert.False (Active ("_GameCamera/Ship/Graphic/NormalShitake"));
		Assert.True (GameObject.Find ("_GameCamera/Ship").GetComponent<PowerupsManager> ().buffed);
		NoErrors ();
	}

	[Fact]
	public void Stats_ShowTheProgressAndEraseResetsItAndTheMissions ()
	{
		PlayerPrefs.SetInt ("BestScore", 1234);
		PlayerPrefs.SetInt ("CoinsCollected", 56);
		// 3725 seconds is 1 h 2 min 5 s, shown as "01:02:05".
		PlayerPrefs.SetFloat ("JourneyTime", 3725);
		PlayerPrefs.SetInt ("GamesPlayed", 3);
		// Saved level 2 is shown as level number 3 with its name.
		PlayerPrefs.SetInt ("CurrentLevel", 2);
		PlayerPrefs.SetString ("Coins1", "COMPLETED");
		PlayerPrefs.SetInt ("Coins3_PROGRESS", 120);
		Boot ();
		Click ("GUI/MainMenu/Stats");
		Assert.Equal ("001234", Text ("GUI/Stats/BestScore"));
		Assert.Equal ("000056", Text ("GUI/Stats/Fortune"));
		Assert.Equal ("01:02:05", Text ("GUI/Stats/JourneyTime"));
		Assert.Equal ("000003", Text ("GUI/Stats/GamesPlayed"));
		Assert.Equal ("Button", Text ("GUI/Stats/Level"));
		Assert.Equal ("3", Text ("GUI/Stats/LevelNumber"));
		Click ("GUI/Stats/Erase");
		Click ("GUI/Stats/ErasePopup/Yes");
		Host.Run (1);
		Assert.Equal ("000000", Text ("GUI/Stats/BestScore"));
		Assert.Equal ("Spore", Text ("GUI/Stats/Level"));
		Assert.False (Active ("GUI/Stats/ErasePopup"));
		Transform missions = Settings.transform.Find ("[Missions]");
		Assert.Equal (0, missions.Find ("Completed").childCount);
		Assert.Equal (3, missions.Find ("Active").childCount);
		// Coins3 had 120 saved progress; after the erase it reads 0 of its 500.
		Assert.Equal ("0/500", Mission ("Coins3").progress);
		NoErrors ();
	}

	[Fact]
	public void Credits_LinksOpenTheStudioPages ()
	{
		Boot ();
		Click ("GUI/MainMenu/Credits");
		foreach (string link in new[] { "Twitter", "Facebook", "Webpage", "MoreGames" })
			Click ("GUI/Credits/" + link);
		// The log holds one OpenURL line for each click, in click order.
		Assert.Equal (new[] { "OpenURL: http://twitter.com/ExampleGames", "OpenURL: https://www.facebook.com/examplegames",
			"OpenURL: http://www.examplegames.example", "OpenURL: http://itunes.com/apps/examplegames" }, log.FindAll (l => l.StartsWith ("OpenURL")));
		Click ("GUI/Credits/Back");
		Assert.True (Active ("GUI/MainMenu/Play"));
		NoErrors ();
	}

	[Fact]
	public void Sound_CheckboxSwitchesAllSoundAndThePauseMenuShowsIt ()
	{
		Boot ();
		// Player.Show lists the playing sounds, so their absence means the checkbox silenced
		// everything, and the setting carries into the run.
		Assert.Contains ("sound [Audio]", Player.Show ());
		Click ("GUI/MainMenu/Sound");
		Assert.False (GameObject.Find ("GUI/MainMenu/Sound").GetComponent<UICheckbox> ().isChecked);
		Assert.DoesNotContain ("sound [Audio]", Player.Show ());
		StartRun ();
		Assert.DoesNotContain ("sound [Audio]", Player.Show ());
		Click ("GUI/HUD/PauseButton");
		Assert.False (GameObject.Find ("GUI/HUD/PausePanel/Sound").GetComponent<UICheckbox> ().isChecked);
		Click ("GUI/HUD/PausePanel/Sound");
		Assert.Contains ("sound [Audio]", Player.Show ());
		NoErrors ();
	}

	[Fact]
	public void SaveAndRestore_ProgressComesBackOnTheNextStart ()
	{
		// A unique prefs file lets the second start read what the first one wrote; it is deleted
		// only after the second Boot has loaded it.
		string prefs = Path.Combine (Path.GetTempPath (), "prefs-" + System.Guid.NewGuid ());
		Host.PrefsFile = prefs;
		PlayerPrefs.SetFloat ("Money", 500);
		PlayerPrefs.SetFloat ("Rubies", 7);
		PlayerPrefs.SetInt ("BestScore", 99);
		Boot ();
		string[] missions = ActiveMissions ();
		OpenStore ("SingleUse_Btn");
		Click ("StoreGUI/SingleUse/InstaLemonaid/Coins_Btn");
		// Going to the background saves: 500 minus the 40-coin item gives 460.
		Do ("background");
		Assert.Equal (460, PlayerPrefs.GetFloat ("Money"));
		Do ("quit");

		// Reset clears the engine state, so the prefs file and the scenes are set up again before
		// the second Boot.
		Host.Reset ();
		Host.PrefsFile = prefs;
		Scenes.Register ();
		Boot ();
		File.Delete (prefs);
		Assert.Equal (460, Store.currentMoney);
		Assert.Equal (7, Store.currentRuby);
		Assert.Equal (1, Item ("[SingleUse]/InstaLemonaid").quantity);
		Assert.Equal (99, Settings.bestScore);
		// Names are compared sorted, so only the set of active missions matters, not the order of
		// its children.
		Assert.Equal (missions, ActiveMissions ());
		NoErrors ();
	}

	static string[] ActiveMissions ()
	{
		List<string> names = new List<string> ();
		foreach (Transform m in Settings.transform.Find ("[Missions]/Active"))
			names.Add (m.name);
		names.Sort ();
		return names.ToArray ();
	}

	[Fact]
	public void Language_PortugueseSystemShowsPortugueseTexts ()
	{
		// LANG is set before Host.Start so the game picks Portuguese; the same setting groups 1500
		// coins as "1.500".
		System.Environment.SetEnvironmentVariable ("LANG", "pt_BR.UTF-8");
		PlayerPrefs.SetFloat ("Money", 1500);
		Host.Start ();
		Host.Run (8.5f);
		// The tip must come from the Portuguese tips object's titles, since it is chosen at
		// random.
		Assert.Contains (Text ("UI Root/TipTitle"), GameObject.Find ("TipsPT").GetComponent<TIpsManager> ().titles);
		Host.Run (3);
		Assert.Equal ("Jogar", Text ("GUI/MainMenu/Play/Label"));
		Click ("GUI/MainMenu/Missions");
		Assert.Equal ("Colete 25 moedas", Text ("GUI/MissionsPopup/List/Mission1/Description"));
		Click ("GUI/MissionsPopup/Close");
		Click ("GUI/MainMenu/Stats");
		Assert.Equal ("Esporo", Text ("GUI/Stats/Level"));
		Click ("GUI/Stats/Back");
		OpenStore ("SingleUse_Btn");
		Assert.Equal ("Limonada Instantânea", Text ("StoreGUI/SingleUse/InstaLemonaid/Title"));
		Assert.Equal ("Quantidade: 0", Text ("StoreGUI/SingleUse/InstaLemonaid/Owned"));
		Assert.Equal ("1.500", Text ("StoreGUI/SingleUse/Coins"));
		NoErrors ();
	}

	[Fact]
	public void BackKey_EscapeOnTheMainMenuQuits ()
	{
		Boot ();
		Do ("key Escape");
		// Escape on the main menu ends the app, which the host records as HasQuit.
		Assert.True (Host.HasQuit);
		NoErrors ();
	}

	[Fact]
	public void Portraits_ShowTheNameAndLoadThePictureFile ()
	{
		string picture = Picture ();
		Boot ();
		FriendItem friend = GameObject.Find ("GUI/MainMenu/Friends/Friend").GetComponent<FriendItem> ();
		// the social plug-in that calls these is not part of the game here
		friend.ConfigureID ("p1", "Ana");
		friend.SetupProfilePic (picture);
		Host.Run (0.1f);
		Assert.Equal ("Ana", Text ("GUI/MainMenu/Friends/Friend/Label"));
		Assert.Equal (64, GameObject.Find ("GUI/MainMenu/Friends/Friend/portrait_bg").GetComponent<UITexture> ().material.mainTexture.width);
		StartRun ();
		// The HUD takes the picture path as a message, the same way as the challenger's portrait.
		GameObject.Find ("GUI/HUD").SendMessage ("profilePhotoLoaded", picture);
		Host.Run (0.1f);
		File.Delete (picture);
		Assert.Equal (64, GameObject.Find ("GUI/HUD").transform.Find ("ChallengerPortrait/Portrait").renderer.material.mainTexture.width);
		NoErrors ();
	}

	[Fact]
	public void ChallengeReward_AddsARandomRewardsRubiesAndCoins ()
	{
		Boot ();
		ChallengeRewardManager rewards = GameObject.Find ("ChallengeRewards").GetComponent<ChallengeRewardManager> ();
		HashSet<string> given = new HashSet<string> ();
		// Eight draws: each list holds rubies at index 0 and coins at index 1, and both balances
		// must grow by exactly those amounts.
		for (int i = 0; i < 8; i++)
		{
			float money = Store.currentMoney, rubies = Store.currentRuby;
			// no challenge mode reaches it in the example (the social plug-in is missing)
			List<int> reward = rewards.GiveReward ();
			Assert.Equal (rubies + reward[0], Store.currentRuby);
			Assert.Equal (money + reward[1], Store.currentMoney);
			given.Add (reward[0] + "/" + reward[1]);
		}
		// More than one distinct pair over eight draws shows the reward is not fixed.
		Assert.True (given.Count > 1);
		NoErrors ();
	}

	[Fact]
	public void LowEnd_At30FpsLowersQualityAndSwitchesEffectsOff ()
	{
		// The frame rate is set before Boot so the performance check sees 30 fps and drops to
		// quality level 0.
		Host.FrameRate = 30;
		Boot ();
		Assert.Equal (0, QualitySettings.GetQualityLevel ());
		StartRun ();
		Assert.True (Active ("GameBG"));
		Assert.False (Active ("GameBG/Nebula"));
		Transform bot = GameObject.Find ("BGBots/BGBot1").transform;
		Quaternion before = bot.rotation;
		Host.Run (1);
		// At low quality the background bots do not turn, so their rotation stays unchanged over a
		// second.
		Assert.Equal (before, bot.rotation);
		NoErrors ();
	}

	#endregion

	#region the other paths of these jobs

	[Fact]
	public void Store_OpensFromTheEndMenuToo ()
	{
		Boot ();
		StartRun ();
		// an idle run takes a minute to lose its lives
		Game.EndGame ();
		Host.Run (2);
		Click ("GUI/EndMenu/MainEndMenu/Store");
		Host.Run (5);
		Assert.Equal (3, Application.loadedLevel);
		Assert.True (Active ("StoreGUI/Main/Back_Btn"));
		NoErrors ();
	}

	[Fact]
	public void SingleUse_SpeedyMakesTheFlightFaster ()
	{
		PlayerPrefs.SetInt ("Speedy_QUANTITY", 1);
		Boot ();
		Click ("GUI/MainMenu/Play");
		Host.Run (4);
		Click ("GUI/HUD/SingleUseWheel/Speedy");
		// One second lets the boost take effect before the two seconds that are measured.
		Host.Run (1);
		float x = Camera.main.transform.position.x;
		Host.Run (2);
		// 10 units a second without it
		Assert.True (Camera.main.transform.position.x - x > 24);
	}

	[Fact]
	public void Companions_SentryShootsTheEnemiesAhead ()
	{
		Owned ("Sentry", true);
		Boot ();
		StartRun ();
		Host.Run (2);
		// the first run's two bots: the idle ship meets one, the sentry shoots the other
		Assert.Equal (2, Game.kills);
		NoErrors ();
	}

	[Fact]
	public void LowEnd_At50FpsKeepsQualityAndEffects ()
	{
		// one slow frame as the measure starts, half a second into the game scene, is not the frame rate
		Host.Start ();
		// Step frames until the main scene (level 2) is loaded, then half a second more before the
		// single slow frame.
		for (int i = 0; i < 1000 && Application.loadedLevel != 2; i++)
			Host.Step ();
		Host.Run (0.5f);
		Host.FrameRate = 10;
		Host.Step ();
		Host.FrameRate = 50;
		// Ten seconds at 50 fps after the one 10 fps frame keeps quality level 2, and the effects
		// stay on.
		Host.Run (10);
		Assert.Equal (2, QualitySettings.GetQualityLevel ());
		StartRun ();
		Assert.True (Active ("GameBG/Nebula"));
		// the background bots turn (their RotateInPlace starts when the run shows them)
		Transform bot = GameObject.Find ("BGBots/BGBot1").transform;
		Quaternion before = bot.rotation;
		Host.Run (1);
		Assert.NotEqual (before, bot.rotation);
		NoErrors ();
	}

	#endregion
}
