using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, through the game's own classes as the example's scenes join them.
public class RuleTests : GameTest
{
	// A later start (no tutorial) to the menu, with the game scene's challengesChances set
	// before GameController.Start turns them into ranges.
	void BootWithChances (params float[] chances)
	{
		PlayerPrefs.SetInt ("Tutorial", 0);
		Host.Start ();
		// Capped at 1000 steps, so a boot that never reaches scene 2 ends the loop instead of
		// hanging the test.
		for (int i = 0; i < 1000 && Application.loadedLevel != 2; i++)
			Host.Step ();
		// Set between reaching the scene and the first Run, while GameController.Start has not yet
		// read them.
		Game.challengesChances = chances;
		Host.Run (1);
	}

	/// <summary>
	/// Kept between calls to Packs, so a pack still active from the last call is not listed again
	/// when NextEnemyPacks asks for the next one.
	/// </summary>
	Transform lastPack;

	// Plays, listing each pack GameController places ahead (a new activePack), in order.
	List<string> Packs (float seconds)
	{
		List<string> packs = new List<string> ();
		// Checks once more than it steps, so the state after the last step is seen too. At 60
		// frames a second, 0.5 s is 31 checks and 30 steps.
		for (int i = 0; i <= seconds * Host.FrameRate; i++)
		{
			// Only a change of activePack counts, and null is skipped: the same Transform staying
			// active is listed once.
			if (Game.activePack != lastPack && Game.activePack != null)
				packs.Add ((lastPack = Game.activePack).name);
			if (i < seconds * Host.FrameRate)
				Host.Step ();
		}
		return packs;
	}

	// An enemy pack asks for the next one (ActivateChallenges) when its enemies are gone: ask sooner.
	List<string> NextEnemyPacks (int count)
	{
		List<string> packs = new List<string> ();
		for (int i = 0; i < count; i++)
		{
			Game.ActivateChallenges (false);
			packs.AddRange (Packs (0.5f));
		}
		return packs;
	}

	#region challenges

	[Fact]
	public void Challenges_FirstRunPlaysTheTutorialPacksFirstInOrder ()
	{
		Boot ();
		Click ("GUI/MainMenu/Play");
		List<string> packs = Packs (14);
		Assert.True (packs.Count > 3, string.Join (" ", packs));
		// GetRange(0, 3) needs more than three packs; the check above passes the list as its
		// message, so a short run shows what came.
		Assert.Equal (new[] { "TutorialCoins", "TutorialBots", "TutorialPowerup" }, packs.GetRange (0, 3));
		Assert.DoesNotContain ("Tutorial", packs[3]);
	}

	[Fact]
	public void Challenges_PacksComeOnlyFromContainersWithAChance ()
	{
		// coins 0-49, obstacles 50-100: the enemies, power-ups and crystals get no range
		BootWithChances (50, 0, 0, 0, 50);
		Click ("GUI/MainMenu/Play");
		List<string> packs = Packs (20);
		List<string> coinsOrObstacles = new List<string> { "CoinLine", "CoinsHigh", "CoinsLow", "CoinWave", "Asteroid" };
		Assert.All (packs, p => Assert.Contains (p, coinsOrObstacles));
		Assert.Contains ("Asteroid", packs);
		// Both sides of the 50/50 split come up.
		Assert.Contains (packs, p => p != "Asteroid");
	}

	[Fact]
	public void Challenges_EnemyPackOnlyIfCompatibleWithTheDifficulty ()
	{
		BootWithChances (0, 100, 0, 0, 0);
		Click ("GUI/MainMenu/Play");
		List<string> packs = Packs (7);
		packs.AddRange (NextEnemyPacks (6));
		// Difficulty still 1 means the run has not reached the packs of a later one.
		Assert.Equal (1, Game.difficulty);
		// The set drops repeats and order, so both enemy packs must come and nothing else.
		Assert.Equal (new[] { "Bots", "DeathClaw" }, new SortedSet<string> (packs));

		// LaserFreak and Spins are for difficulties 2 and 3 (from 300 m, longer than the ship lives here)
		Game.difficulty = 2;
		packs = NextEnemyPacks (4);
		Assert.Contains ("LaserFreak", packs);
		Assert.Contains ("Spins", packs);
	}

	[Fact]
	public void Challenges_CrystalPackSkippedWhileAPowerIsHeld ()
	{
		BootWithChances (0, 0, 0, 100, 0);
		Click ("GUI/MainMenu/Play");
		for (int i = 0; i < 500 && !Active ("GUI/HUD"); i++)
			Host.Step ();
		// a full bar charges the power (kills fill it over minutes of play)
		Ship.GetComponent<PowerBar> ().IncreaseBarPercent (100);
		List<string> packs = Packs (8);
		Assert.True (Ship.GetComponent<SpecialPowersManager> ().hasPower);
		// it drew, but placed nothing
		Assert.Contains ("LOAD RANDOM CHALLENGE : 3", log);
		Assert.Empty (packs);

		// a double tap fires the power; once it ends the crystal pack comes
		Do ("tap 180 320", "tap 180 320");
		packs = Packs (4);
		Assert.False (Ship.GetComponent<SpecialPowersManager> ().hasPower);
		Assert.Equal (new[] { "PowerCrystal" }, packs);
	}

	[Fact]
	public void Challenges_CargoShipFleesTheShipsLaneThenLeavesAtItsLanesDepth ()
	{
		BootWithChances (0, 0, 100, 0, 0);
		Click ("GUI/MainMenu/Play");
		for (int i = 0; i < 3000 && (Game.activePack == null || Game.activePack.name != "CargoShip"); i++)
			Host.Step ();
		// the ship in the top lane: the cargo ship runs to the middle or the bottom one
		Do ("touch 180 320", "move 180 560");
		Host.Run (1.8f);
		Transform cargo = GameObject.Find ("_GameCamera/CargoShip").transform;
		float y = cargo.localPosition.y;
		// the ship follows it into its lane: it runs again
		Do ("move 180 " + (y > -1 ? 320 : 100));
		Host.Run (1.5f);
		// Compared to one decimal place, so only a real move of the cargo ship passes.
		Assert.NotEqual (y, cargo.localPosition.y, 1);
		// its runs done, it leaves at its lanes' depth
		Host.Run (2);
		Assert.Equal (20, cargo.localPosition.z, 1);
		NoErrors ();
	}

	#endregion

	#region score

	[Fact]
	public void Score_EachEleventhKillRaisesTheMultiplierUpToTheLevelsCap ()
	{
		PlayerPrefs.SetInt ("Tutorial", 0);
		PlayerPrefs.SetInt ("CurrentLevel", 1);
		Boot ();
		StartRun ();
		// kills as CollisionHandler reports them (shooting 33 enemies takes minutes)
		for (int i = 0; i < 10; i++)
			Game.IncreaseKills ("Bot");
		Assert.Equal ("1x", Text ("GUI/HUD/Score/Multiplier"));
		Game.IncreaseKills ("Bot");
		Assert.Equal ("2x", Text ("GUI/HUD/Score/Multiplier"));
		// 33 kills in all would reach 4x past the cap: 11 → 2x, 22 → 3x, 33 → 4x.
		for (int i = 0; i < 22; i++)
			Game.IncreaseKills ("Bot");
		// level 1 caps it at maxMultipliers[1] = 3
		Assert.Equal ("3x", Text ("GUI/HUD/Score/Multiplier"));

		Host.Step ();
		// The score shown is from the next frame. With 33 kills at the cap of 3 it is (distance +
		// 33) × 3.
		Assert.Equal ((Game.distanceRan + 33) * 3, Game.score);
		// The counter is padded to seven digits, so 123 shows as "0000123".
		Assert.Equal (Game.score.ToString ("0000000"), Text ("GUI/HUD/Score/Counter"));
		NoErrors ();
	}

	#endregion

	#region store

	// From the menu to a panel of the store scene.
	void OpenStore (string panel)
	{
		Click ("GUI/MainMenu/Store");
		Host.Run (5);
		Click ("StoreGUI/Main/" + panel + "_Btn");
		Host.Run (1);
	}

	[Fact]
	public void Store_BuyingWithRubiesEquipsTheVanityInPlaceOfTheLast ()
	{
		PlayerPrefs.SetFloat ("Money", 5000);
		PlayerPrefs.SetFloat ("Rubies", 30);
		Boot ();
		OpenStore ("Vanity");
		Click ("StoreGUI/Vanity/Disco/Ruby_Btn");
		// Disco costs 10 of the 30 rubies and no money.
		Assert.Equal (20, Store.currentRuby);
		Assert.Equal (5000, Store.currentMoney);
		Assert.True (Active ("StoreGUI/Vanity/Disco/Equipped"));
		Assert.False (Active ("StoreGUI/Vanity/Disco/Ruby_Btn"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Disco_STATE"));

		Click ("StoreGUI/Vanity/Disguise/Ruby_Btn");
		// Disguise costs 15 of the remaining 20.
		Assert.Equal (5, Store.currentRuby);
		Assert.True (Active ("StoreGUI/Vanity/Disguise/Equipped"));
		// Equipping Disguise gives Disco back its equip button.
		Assert.True (Active ("StoreGUI/Vanity/Disco/Equip_Btn"));
		Assert.Equal (2, Store.GetEquippedVanity ());
		NoErrors ();
	}

	[Fact]
	public void Store_TooLittleMoneyOpensTheCashPopupThenTheCashStore ()
	{
		PlayerPrefs.SetFloat ("Money", 1400);
		PlayerPrefs.SetFloat ("Rubies", 10);
		Boot ();
		OpenStore ("SpecialPowers");
		Click ("StoreGUI/SpecialPowers/Laser/Coins_Btn");
		Assert.True (Active ("StoreGUI/CashPopUp"));
		Assert.Equal (1400, Store.currentMoney);
		Assert.Equal (StoreItemState.AVAILABLE, Item ("[SpecialPowers]/Laser").state);

		Click ("StoreGUI/CashPopUp/No_Btn");
		Click ("StoreGUI/SpecialPowers/Laser/Ruby_Btn");
		// Rubies are left untouched too when they are too few.
		Assert.Equal (10, Store.currentRuby);
		Click ("StoreGUI/CashPopUp/Yes_Btn");
		// The cash store opens a moment after the click.
		Host.Run (0.1f);
		Assert.True (Active ("StoreGUI/CashStore"));
		Assert.False (Active ("StoreGUI/CashPopUp"));
		NoErrors ();
	}

	[Fact]
	public void Store_UpgradesLevelUpToTheMaxThenNoMore ()
	{
		PlayerPrefs.SetFloat ("Money", 5000);
		Boot ();
		OpenStore ("SpecialPowers");
		Click ("StoreGUI/SpecialPowers/Hadouken/Upgrade_Btn");
		// The first upgrade costs 1000 and the second 2500: 5000 → 4000 → 1500.
		Assert.Equal (4000, Store.currentMoney);
		Assert.True (GameObject.Find ("StoreGUI/SpecialPowers/Hadouken/Level2").GetComponent<UICheckbox> ().isChecked);
		Click ("StoreGUI/SpecialPowers/Hadouken/Upgrade_Btn");
		StoreItem hadouken = Item ("[SpecialPowers]/Hadouken");
		Assert.Equal (3, hadouken.currentLevel);
		Assert.Equal (1500, Store.currentMoney);
		Assert.True (Active ("StoreGUI/SpecialPowers/Hadouken/Maxed"));
		Assert.False (Active ("StoreGUI/SpecialPowers/Hadouken/Upgrade_Btn"));
		Assert.True (GameObject.Find ("StoreGUI/SpecialPowers/Hadouken/Level3").GetComponent<UICheckbox> ().isChecked);
		Assert.Equal (3, PlayerPrefs.GetInt ("Hadouken_LEVEL"));

		// no button reaches Buy at the max: send it as the upgrade button would
		hadouken.SendMessage ("Buy", GameObject.Find ("StoreGUI/SpecialPowers/Hadouken/Maxed"));
		Assert.Equal (3, hadouken.currentLevel);
		Assert.Equal (1500, Store.currentMoney);

		// in the next run the Hadouken throws the flames of its level 3
		Click ("StoreGUI/SpecialPowers/Back_Btn");
		Host.Run (1);
		Click ("StoreGUI/Main/Back_Btn");
		Host.Run (5);
		StartRun ();
		Ship.GetComponent<PowerBar> ().IncreaseBarPercent (100);
		Do ("wait 1", "tap 180 320", "tap 180 320", "wait 0.5");
		Assert.Equal (1.6f, Object.FindObjectOfType<FlameShot> ().transform.localScale.x);
		NoErrors ();
	}

	[Fact]
	public void Store_RealMoneyRefusedByBillingChangesNothing ()
	{
		PlayerPrefs.SetFloat ("Money", 5000);
		Boot ();
		OpenStore ("Vanity");
		Click ("StoreGUI/Vanity/Goldeneye/Money_Btn");
		Assert.Contains ("START Transaction: vanity_goldeneye", log);
		Assert.False (Active ("StoreGUI/LoadingPopup"));
		StoreItem goldeneye = Item ("[Vanity]/Goldeneye");
		Assert.Equal (StoreItemState.AVAILABLE, goldeneye.state);
		Assert.False (goldeneye.equiped);
		Assert.Equal (5000, Store.currentMoney);
		Assert.True (Active ("StoreGUI/Vanity/Goldeneye/Money_Btn"));

		// the refused purchase stopped listening: a late success is not this one's
		GoogleIABManager.RaisePurchaseSucceeded (new GooglePurchase { productId = "vanity_goldeneye" });
		Assert.False (goldeneye.equiped);
		NoErrors ();
	}

	[Fact]
	public void Store_FormatNumberGroupsThousandsByTheSystemLanguage ()
	{
		Boot ();
		OpenStore ("SpecialPowers");
		Assert.Equal ("2,000", Text ("StoreGUI/SpecialPowers/Shockwave/Coins_Btn/PriceLabel"));
		Assert.Equal ("20", Text ("StoreGUI/SpecialPowers/Shockwave/Ruby_Btn/PriceLabel"));
		StoreItem item = Item ("[SpecialPowers]/Shockwave");
		Assert.Equal ("250", item.FormatNumber (250));
		Assert.Equal ("1,234,567", item.FormatNumber (1234567));

		// The same item now groups with dots, so FormatNumber reads the system language on each
		// call.
		System.Environment.SetEnvironmentVariable ("LANG", "pt_BR.UTF-8");
		Assert.Equal ("1.234.567", item.FormatNumber (1234567));
	}

	#endregion

	#region missions

	[Fact]
	public void Missions_StatesAndProgressSurviveSaveAndLoad ()
	{
		PlayerPrefs.SetInt ("Tutorial", 0);
		PlayerPrefs.SetString ("Coins1", "ACTIVE");
		PlayerPrefs.SetInt ("Coins1_PROGRESS", 24);
		PlayerPrefs.SetString ("Coins2", "COMPLETED");
		PlayerPrefs.SetString ("Kills1", "COMPLETED_BUT_NOT_CLEARED");
		PlayerPrefs.SetInt ("Kills1_PROGRESS", 10);
		PlayerPrefs.SetString ("Kills1_NOTIFIED", "YES");
		PlayerPrefs.SetString ("PowerUps3", "ACTIVE");
		PlayerPrefs.SetInt ("PowerUps3_PROGRESS", 1);
		Boot ();

		// the missions popup: one row each, in group order (Coins1-6, Kills1-6, Distance1-6, PowerUps1-6, ...)
		Click ("GUI/MainMenu/Missions");
		string row = "GUI/MissionsPopup/List/Mission";
		// Rows follow the group order, six to a group: Kills1 is row 6 + 1 = 7, PowerUps3 is row 3
		// × 6 + 3 = 21.
		Assert.Equal ("24/25", Text (row + "1/ProgressLabel"));
		Assert.False (GameObject.Find (row + "1/Checkbox").GetComponent<UICheckbox> ().isChecked);
		Assert.True (GameObject.Find (row + "2/Checkbox").GetComponent<UICheckbox> ().isChecked);
		Assert.True (GameObject.Find (row + "7/Checkbox").GetComponent<UICheckbox> ().isChecked);
		Assert.Equal ("1/2", Text (row + "21/ProgressLabel"));
		Click ("GUI/MissionsPopup/Close");

		// one more coin completes Coins1, then the app goes to the background: saved
		StartRun ();
		for (int i = 0; i < 500 && Game.coinsCollected == 0; i++)
			Host.Step ();
		// Going to the background writes the missions to PlayerPrefs.
		Do ("background");
		Assert.Equal ("COMPLETED_BUT_NOT_CLEARED", PlayerPrefs.GetString ("Coins1"));
		Assert.Equal (25, PlayerPrefs.GetInt ("Coins1_PROGRESS"));
		Assert.Equal ("YES", PlayerPrefs.GetString ("Coins1_NOTIFIED"));
		Assert.Equal ("COMPLETED", PlayerPrefs.GetString ("Coins2"));
		Assert.Equal ("COMPLETED_BUT_NOT_CLEARED", PlayerPrefs.GetString ("Kills1"));
		Assert.Equal ("ACTIVE", PlayerPrefs.GetString ("PowerUps3"));
		Assert.Equal (1, PlayerPrefs.GetInt ("PowerUps3_PROGRESS"));
		// A mission never set is saved as NOT_COMPLETED.
		Assert.Equal ("NOT_COMPLETED", PlayerPrefs.GetString ("Coins3"));
		NoErrors ();
	}

	#endregion

	#region power-ups and lives

	[Fact]
	public void Powerups_ASecondReplacesTheFirstButAnExtraLifeKeepsTheShield ()
	{
		// coins only: no enemy ends the power-ups early
		BootWithChances (100, 0, 0, 0, 0);
		StartRun ();
		PowerupsManager powerups = Ship.GetComponent<PowerupsManager> ();
		// as a Powerup pickup activates one (its type is random)
		powerups.ActivatePowerUp (PowerUpType.IronSkin);
		Host.Run (2.5f);
		Assert.True (Active ("_GameCamera/Ship/Graphic/IronShitake"));
		Assert.True (Active ("GUI/HUD/BuffIcons/IronSkin"));

		powerups.ActivatePowerUp (PowerUpType.Magnetic);
		Host.Run (1.5f);
		Assert.False (Active ("_GameCamera/Ship/Graphic/IronShitake"));
		Assert.True (Active ("_GameCamera/Ship/Graphic/NormalShitake"));
		Assert.True (Active ("GUI/HUD/BuffIcons/Magnetic"));
		Assert.False (Active ("GUI/HUD/BuffIcons/IronSkin"));
		Assert.Equal ((int)PowerUpType.Magnetic, powerups.activePowerup);

		powerups.ActivatePowerUp (PowerUpType.Shield);
		powerups.ActivatePowerUp (PowerUpType.ExtraLife);
		Host.Run (1.5f);
		// An ExtraLife after the Shield leaves the Shield as the active power-up.
		Assert.Equal ((int)PowerUpType.Shield, powerups.activePowerup);
		Assert.True (Active ("_GameCamera/Ship/ShieldBubble"));
		Assert.True (Active ("GUI/HUD/BuffIcons/Shield"));
		// past the replaced magnet's own time: it ended with it
		Host.Run (8);

		// buffed (as by the Disco vanity), each lasts half as long again, every time it comes
		powerups.buffed = true;
		PowerUpType[] types = { PowerUpType.IronSkin, PowerUpType.Magnetic, PowerUpType.GhostShell };
		float[] buffedTimes = { 12, 15, 11.2f };
		foreach (PowerUpType type in types)
		{
			powerups.ActivatePowerUp (type);
			Host.Run (0.5f);
		}
		for (int i = 0; i < types.Length; i++)
		{
			powerups.ActivatePowerUp (types[i]);
			Host.Run (buffedTimes[i] - 0.5f);
			// Half a second before its buffed end it is still the active one, and a second later
			// none is (-1). That brackets the end within ±0.5 s.
			Assert.Equal ((int)types[i], powerups.activePowerup);
			Host.Run (1);
			Assert.Equal (-1, powerups.activePowerup);
		}
		NoErrors ();
	}

	[Fact]
	public void Lives_LostAndGainedUpToTheMaxTheLastEndsTheRun ()
	{
		Boot ();
		StartRun ();
		PlayerHealth health = Ship.GetComponent<PlayerHealth> ();
		for (int i = 0; i < 5; i++)
			Game.IncreaseKills ("Bot");
		// PlayerDeathTrigger calls it when the falling ship meets it (a death takes a while to arrange)
		health.LoseLife ();
		// The run starts with 3 lives.
		Assert.Equal (2, health.currentLifes);
		// A lost life's icon fades to alpha 0.2.
		Assert.Equal (0.2f, GameObject.Find ("GUI/HUD/Lives/Life3").GetComponent<UISprite> ().color.a);
		// the lost life reset the kill count: 6 more are not the 11th
		for (int i = 0; i < 6; i++)
			Game.IncreaseKills ("Bot");
		// Before the loss there were 5 kills and after it 6. If the loss kept the count, that
		// would make the 11th.
		Assert.Equal ("1x", Text ("GUI/HUD/Score/Multiplier"));

		PowerupsManager powerups = Ship.GetComponent<PowerupsManager> ();
		for (int i = 0; i < 3; i++)
			powerups.ActivatePowerUp (PowerUpType.ExtraLife);
		// Two lives plus three extra would be five, but the count stops at 4.
		Assert.Equal (4, health.currentLifes);
		Assert.Equal (1f, GameObject.Find ("GUI/HUD/Lives/Life4").GetComponent<UISprite> ().color.a);

		// Three losses leave one life and the end menu stays hidden; the fourth loss ends the run.
		for (int i = 0; i < 3; i++)
			health.LoseLife ();
		Host.Run (3);
		Assert.False (Active ("GUI/EndMenu"));
		health.LoseLife ();
		Host.Run (2);
		Assert.True (Active ("GUI/EndMenu"));
		Assert.Equal (1, PlayerPrefs.GetInt ("GamesPlayed"));
		NoErrors ();
	}

	#endregion

	#region stats

	[Fact]
	public void Stats_JourneyTimeShowsWholeSeconds ()
	{
		PlayerPrefs.SetInt ("Tutorial", 0);
		PlayerPrefs.SetFloat ("JourneyTime", 125.7f);
		Boot ();
		Click ("GUI/MainMenu/Stats");
		// seconds rounded down; the job's test shows the hours
		Assert.Equal ("00:02:05", Text ("GUI/Stats/JourneyTime"));
	}

	#endregion
}
