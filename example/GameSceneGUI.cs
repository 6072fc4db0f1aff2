// The game scene's NGUI panels, in GUIPanels order (main menu, HUD, end menu, credits, stats), the
// missions popup and the intro's flash. Buttons are clicked by their path, e.g. GUI/MainMenu/Play.
using UnityEngine;

public static partial class GameScene
{
	/// <summary>
	/// Holds the InstaLemonaid component that HudPanel adds to the single-use wheel's first item,
	/// kept at class level rather than as a local like the wheel's other two items.
	/// </summary>
	static InstaLemonaid instaLemonaid;

	/// <summary>
	/// Needs controller and controllerObj to exist already, because buttons send their messages to
	/// controllerObj and several components are given controller. It must also run before
	/// BuildWorld, which hands flash to InitialSequence as sceneFlash.
	/// </summary>
	static void BuildGUI ()
	{
		Transform root = Obj ("GUI").transform;
		// GUIController.LoadGUI shows one panel at a time: all start hidden
		gui.guiPanels = new[] { MainMenuPanel (root), HudPanel (root), EndPanel (root), CreditsPanel (root), StatsPanel (root) };
		// The panel builders return their panels active, so they are hidden here, once the array
		// is filled.
		foreach (GameObject panel in gui.guiPanels)
			panel.SetActive (false);
		// The missions popup is not in guiPanels, so it is not one of the panels shown one at a
		// time; MissionsPopup already returns it hidden.
		gui.missionsPopup = MissionsPopup (root);
		// A white sprite with alpha 0 that starts inactive, so nothing shows until InitialSequence
		// uses it.
		flash = Comp<UISprite> ("Flash", root, s => s.color = new Color (1, 1, 1, 0));
		Hidden (flash.gameObject);
	}

	static GameObject MainMenuPanel (Transform root)
	{
		Transform t = Obj ("MainMenu", root).transform;
		// Play, Missions, Stats and Credits send their messages to controllerObj. Store sends
		// LoadStore to this panel's own object, where MainMenu is added below.
		Button ("Play", t, controllerObj, "StartFromController", "Play", "Jogar");
		Button ("Store", t, t.gameObject, "LoadStore", "Store", "Loja");
		// A store notification with an empty label; EndPanel builds another one for its results
		// screen.
		GameObject badge = Obj ("StoreBadge", t);
		Label ("Label", badge.transform);
		Button ("Missions", t, controllerObj, "ShowMissionsPopup", "Missions", "Missões");
		Button ("Stats", t, controllerObj, "ShowStats", "Stats", "Estatísticas");
		Button ("Credits", t, controllerObj, "ShowCredits", "Credits", "Créditos");
		UICheckbox sound = Checkbox ("Sound", t, controllerObj, "SwitchSound");
		Text ("Label", sound.transform, "Sound", "Som");
		// BlackPanels is an empty object that is only handed to MainMenu.
		GameObject black = Obj ("BlackPanels", t);

		// a friend's portrait (FriendItem: name label and picture)
		GameObject friend = Obj ("Friend", Obj ("Friends", t).transform);
		// The friend gets a name label and a UITexture portrait background as children before
		// FriendItem is added to it.
		Label ("Label", friend.transform);
		Comp<UITexture> ("portrait_bg", friend.transform);
		Add<FriendItem> (friend);

		Add<PlayHavenContent> (t.gameObject);
		// The same SwitchSound message goes to controllerObj from this checkbox and from the pause
		// panel's checkbox, so both screens use one handler.
		Add<MainMenu> (t.gameObject, m => { m.guiController = gui; m.soundCheckbox = sound; m.storeNotification = badge; m.blackPanels = black; });
		return t.gameObject;
	}

	static GameObject HudPanel (Transform root)
	{
		Transform t = Obj ("HUD", root).transform;
		GameObject score = Obj ("Score", t);
		UILabel scoreCounter = Label ("Counter", score.transform);
		// The multiplier label starts at "1x"; it sits under Score with the counter and is also
		// passed to HudController as multiplierLabel.
		UILabel multiplier = Label ("Multiplier", score.transform, "1x");
		GameObject coins = Obj ("Coins", t);
		UILabel coinsCounter = Label ("Counter", coins.transform);
		GameObject challengeScore = Obj ("ChallengeScore", t);
		GameObject portrait = Obj ("ChallengerPortrait", t);
		// The challenger portrait is drawn by a MeshRenderer with its own material named Portrait,
		// not by an NGUI sprite.
		Obj ("Portrait", portrait.transform).AddComponent<MeshRenderer> ().material = Mat ("Portrait");
		UILabel challenger = Label ("Name", portrait.transform);
		// Both this button and the pause panel's Resume button send PauseGame to controllerObj.
		GameObject pause = Button ("PauseButton", t, controllerObj, "PauseGame", "Pause", "Pausa");

		GameObject notification = Hidden (Obj ("MissionNotification", t));
		notification.AddComponent<Animation> ();
		// The notification's checkbox starts checked. The whole notification starts inactive and
		// has an Animation for playing it.
		UICheckbox done = Comp<UICheckbox> ("Checkbox", notification.transform, c => c.isChecked = true);
		Label ("Label", done.transform);

		// single-use items owned, shown at the start of a run; a click uses one
		GameObject wheel = Obj ("SingleUseWheel", t);
		wheel.AddComponent<Animation> ();
		// InstaLemonaid is added with no settings. The other two items are given controller, and
		// Speedy also gets a speedMultiplier of 1.3.
		instaLemonaid = Add<InstaLemonaid> (WheelItem (wheel.transform, "InstaLemonaid", "Lemon Aid", "Limonada"));
		Add<FullMultiplierSingleUse> (WheelItem (wheel.transform, "FullMultiplierSingleUse", "Multiplier", "Multiplicador"), f => f.gameController = controller);
		Add<Speedy> (WheelItem (wheel.transform, "Speedy", "Speedy", "Veloz"), s => { s.gameController = controller; s.speedMultiplier = 1.3f; });
		// Hidden only after its three items are built, so every item is complete when the wheel is
		// hidden.
		Hidden (wheel);

		// power-up icons in PowerUpType order
		string[][] buffs = {
			new[] { "ExtraLife", "Extra Life", "Vida Extra" }, new[] { "Shield", "Shield", "Escudo" },
			new[] { "IronSkin", "Iron Skin", "Pele de Ferro" }, new[] { "Magnetic", "Magnet", "Ímã" },
			new[] { "LemonAid", "Lemon Aid", "Limonada" }, new[] { "FullMultiplier", "Full Multiplier", "Multiplicador Total" },
			new[] { "GhostShell", "Ghost Shell", "Casca Fantasma" }, new[] { "FatShot", "Fat Shot", "Tiro Gordo" },
		};
		Transform icons = Obj ("BuffIcons", t).transform;
		GameObject[] buffIcons = new GameObject[buffs.Length];
		// Each buffs row is object name, English caption, Portuguese caption. The icon at index i
		// therefore lines up with the i-th PowerUpType, for example 0 is ExtraLife and 7 is
		// FatShot, and all eight start hidden.
		for (int i = 0; i < buffs.Length; i++)
		{
			buffIcons[i] = Comp<UISprite> (buffs[i][0], icons).gameObject;
			Text ("Label", buffIcons[i].transform, buffs[i][1], buffs[i][2]);
			Hidden (buffIcons[i]);
		}

		Transform lives = Obj ("Lives", t).transform;
		// Four life icons that, unlike the buff icons, start visible.
		GameObject[] lifeIcons = new GameObject[4];
		for (int i = 0; i < lifeIcons.Length; i++)
			lifeIcons[i] = Comp<UISprite> ("Life" + (i + 1), lives).gameObject;

		// the power bar's leds, its lock, and the icon of the equipped special power
		Transform bar = Obj ("PowerBar", t).transform;
		// The ten leds start hidden; the objects are handed to HudController as leds, in order
		// Led1 to Led10.
		GameObject[] leds = new GameObject[10];
		for (int i = 0; i < leds.Length; i++)
			leds[i] = Hidden (Comp<UISprite> ("Led" + (i + 1), bar).gameObject);
		GameObject block = Obj ("Block", bar);
		GameObject powerButton = Obj ("SpecialPowerButton", bar);
		Transform powerIcons = Obj ("Powers", bar).transform;
		// The order Hadouken, Laser, Shockwave is the order HudController receives as
		// specialPowers; all three icons start hidden.
		GameObject[] specialPowers = {
			Hidden (Text ("Hadouken", powerIcons, "Hadouken", "Hadouken").gameObject),
			Hidden (Text ("Laser", powerIcons, "Laser", "Laser").gameObject),
			Hidden (Text ("Shockwave", powerIcons, "Shockwave", "Onda de Choque").gameObject),
		};
		GameObject doubleTap = Hidden (Text ("DoubleTapInfo", t, "Double tap to unleash your power!", "Toque duas vezes para soltar seu poder!").gameObject);

		// Built as a child of the HUD, so the pause panel also disappears whenever the HUD panel
		// is hidden.
		GameObject pausePanel = PausePanel (t);

		// Added last, once every object it is given exists.
		hud = Add<HudController> (t.gameObject, h => {
			h.gameController = controller;
			h.specialPowerButton = powerButton;
			h.specialPowers = specialPowers;
			h.pauseButton = pause;
			h.pauseMenu = pausePanel;
			h.coinsCounter = coinsCounter;
			h.scoreCounter = scoreCounter;
			h.score = score;
			h.coins = coins;
			h.challengeScore = challengeScore;
			h.challengerPortrait = portrait;
			h.challengerLabel = challenger;
			h.missionNotification = notification;
			h.singleUseWheel = wheel;
			h.buffIcons = buffIcons;
			h.lifeIcons = lifeIcons;
			h.leds = leds;
			h.powerBarBlock = block;
			h.multiplierLabel = multiplier;
			h.doubleTapInfo = doubleTap;
		});
		return t.gameObject;
	}

	// A wheel item: a button that sends Activate to itself (SingleUseWheelItem uses one up, the
	// item's effect applies, SingleUseReportMission reports "singleuse").
	static GameObject WheelItem (Transform wheel, string itemName, string en, string pt)
	{
		// A null target; the existing note says the button sends Activate to the item itself,
		// which carries SingleUseWheelItem and SingleUseReportMission.
		GameObject item = Button (itemName, wheel, null, "Activate", en, pt);
		UILabel number = Label ("Number", item.transform);
		// The item's Block child starts hidden and is passed as blockObj, next to the Number label
		// given as numberLabel.
		GameObject block = Hidden (Obj ("Block", item.transform));
		Add<SingleUseWheelItem> (item, w => { w.itemName = itemName; w.numberLabel = number; w.blockObj = block; });
		Add<SingleUseReportMission> (item, r => r.id = "singleuse");
		return item;
	}

	/// <summary>
	/// Builds the same missions layout as EndPanel's review: NoMissions and AllMissions labels,
	/// both hidden, and three mission rows.
	/// </summary>
	static GameObject PausePanel (Transform hudPanel)
	{
		Transform t = Obj ("PausePanel", hudPanel).transform;
		Text ("Title", t, "Paused", "Pausado");
		Button ("Resume", t, controllerObj, "PauseGame", "Resume", "Continuar");
		UICheckbox sound = Checkbox ("Sound", t, controllerObj, "SwitchSound");
		Text ("Label", sound.transform, "Sound", "Som");
		GameObject none = Hidden (Text ("NoMissions", t, "No missions", "Nenhuma missão").gameObject);
		GameObject all = Hidden (Text ("AllMissions", t, "All missions completed!", "Todas as missões completadas!").gameObject);
		GameObject[] rows = new GameObject[3];
		// Here each row is the MissionRow checkbox itself, placed directly under the pause panel.
		for (int i = 0; i < rows.Length; i++)
			rows[i] = MissionRow ("Mission" + (i + 1), t);
		Add<PausePanel> (t.gameObject, p => {
			p.guiController = gui;
			p.soundCheckbox = sound;
			p.noMissionsLabel = none;
			p.allMissionsLabel = all;
			p.missionCheckboxes = rows;
		});
		// Returned hidden, while the HUD that holds it is returned active.
		return Hidden (t.gameObject);
	}

	// A mission's checkbox with its description and progress.
	static GameObject MissionRow (string name, Transform parent)
	{
		// The row's object is the checkbox, with Label and ProgressLabel as its children.
		UICheckbox row = Comp<UICheckbox> (name, parent);
		Label ("Label", row.transform);
		Label ("ProgressLabel", row.transform);
		return row.gameObject;
	}

	static GameObject EndPanel (Transform root)
	{
		Transform t = Obj ("EndMenu", root).transform;

		// the missions review, with the reward popup of a level up
		Transform review = Obj ("EndMissionsMenu", t).transform;
		Animation reviewAnimation = review.gameObject.AddComponent<Animation> ();
		Text ("Title", review, "Missions", "Missões");
		GameObject none = Hidden (Text ("NoMissions", review, "No missions", "Nenhuma missão").gameObject);
		GameObject all = Hidden (Text ("AllMissions", review, "All missions completed!", "Todas as missões completadas!").gameObject);
		GameObject[] rows = new GameObject[3];
		for (int i = 0; i < rows.Length; i++)
			MissionRow ("Checkbox", (rows[i] = Obj ("Mission" + (i + 1), review)).transform);
		// This OK and the reward popup's OK both send their messages (LoadEndMenu, HideReward) to
		// the review object, where EndMissionsMenu is added.
		GameObject ok = Button ("OK", review, review.gameObject, "LoadEndMenu", "OK", "OK");
		Transform popup = Obj ("RewardPopup", review).transform;
		Text ("Title", popup, "Level up!", "Subiu de nível!");
		UILabel reward = Label ("Reward", popup);
		UILabel level = Label ("Level", popup);
		UILabel levelNumber = Label ("LevelNumber", popup);
		Button ("OK", popup, review.gameObject, "HideReward", "OK", "OK");
		Add<RewardPopup> (popup.gameObject, p => { p.rewardLabel = reward; p.gameController = controller; p.levelLabel = level; p.levelNumber = levelNumber; });
		// Hidden after RewardPopup is added; the same object is passed to EndMissionsMenu as
		// rewardPopup.
		Hidden (popup.gameObject);
		EndMissionsMenu missions = Add<EndMissionsMenu> (review.gameObject, m => {
			m.noMissionsLabel = none;
			m.allMissionsLabel = all;
			m.missionObjs = rows;
			m.okButton = ok;
			m.missionsAnimation = reviewAnimation;
			m.rewardPopup = popup.gameObject;
		});
		// Both parts of the end menu start hidden, and EndMenu gets both of them.
		Hidden (review.gameObject);

		// the run's results
		Transform results = Obj ("MainEndMenu", t).transform;
		Animation resultsAnimation = results.gameObject.AddComponent<Animation> ();
		UILabel score = Label ("Score", results);
		UILabel coins = Label ("Coins", results);
		UILabel rubies = Label ("Rubies", results);
		UILabel kills = Label ("Kills", results);
		GameObject badge = Obj ("StoreBadge", results);
		Label ("Label", badge.transform);
		GameObject best = Hidden (Text ("NewBest", results, "New best!", "Novo recorde!").gameObject);
		// Like the main menu's Missions button, this one sends ShowMissionsPopup to controllerObj;
		// it is also passed to MainEndMenu as missionsButton.
		GameObject missionsButton = Button ("Missions", results, controllerObj, "ShowMissionsPopup", "Missions", "Missões");
		Button ("Retry", results, controllerObj, "Retry", "Retry", "Jogar de novo");
		Button ("Back", results, controllerObj, "BackToMenu", "Menu", "Menu");
		Button ("Store", results, results.gameObject, "LoadStore", "Store", "Loja");
		Add<PlayHavenContent> (results.gameObject);
		Add<MainEndMenu> (results.gameObject, m => {
			m.gameController = controller;
			m.scoreLabel = score;
			m.coinsLabel = coins;
			m.rubiesLabel = rubies;
			m.killsLabel = kills;
			m.storeNotification = badge;
			m.newBestNotification = best;
			m.panelAnimation = resultsAnimation;
			m.missionsButton = missionsButton;
		});
		Hidden (results.gameObject);

		// EndMenu is created after EndMissionsMenu, so that menu's endMenu link is set on the next
		// line rather than in its init.
		EndMenu end = Add<EndMenu> (t.gameObject, e => { e.MainEndHub = results.gameObject; e.EndMissionsMenu = review.gameObject; });
		missions.endMenu = end;
		return t.gameObject;
	}

	static GameObject CreditsPanel (Transform root)
	{
		Transform t = Obj ("Credits", root).transform;
		Text ("Title", t, "Credits", "Créditos");
		// The link buttons and the popup's OK send their messages to the Credits object, where
		// CreditsMenu is added. Back sends GoBackToMenu to controllerObj.
		Button ("Twitter", t, t.gameObject, "GoToTwitter", "Twitter", "Twitter");
		Button ("Facebook", t, t.gameObject, "GoToFacebook", "Facebook", "Facebook");
		Button ("Webpage", t, t.gameObject, "GoToWebpage", "Website", "Site");
		Button ("MoreGames", t, t.gameObject, "MoreGames", "More games", "Mais jogos");
		Button ("Back", t, controllerObj, "GoBackToMenu", "Back", "Voltar");
		Transform popup = Obj ("SystemPopup", t).transform;
		Button ("OK", popup, t.gameObject, "HideSystemPopup", "OK", "OK");
		// Hidden runs inside the init, so the popup is already inactive when it is assigned to
		// systemPopup.
		Add<CreditsMenu> (t.gameObject, c => c.systemPopup = Hidden (popup.gameObject));
		return t.gameObject;
	}

	static GameObject StatsPanel (Transform root)
	{
		Transform t = Obj ("Stats", root).transform;
		Text ("Title", t, "Stats", "Estatísticas");
		Transform popup = Obj ("ErasePopup", t).transform;
		Text ("Message", popup, "Erase all your progress?", "Apagar todo o seu progresso?");
		Button ("Yes", popup, t.gameObject, "RequestEraseData", "Yes", "Sim");
		Button ("No", popup, t.gameObject, "CancelErase", "No", "Não");
		// The seven labels are created inside the init, as children of the Stats object, and
		// assigned as they are made.
		Add<Stats> (t.gameObject, s => {
			s.erasePopup = Hidden (popup.gameObject);
			s.bestScore = Label ("BestScore", t);
			s.fortuneCollected = Label ("Fortune", t);
			s.enemiesDefeated = Label ("Enemies", t);
			s.journeyTime = Label ("JourneyTime", t);
			s.gamesPlayed = Label ("GamesPlayed", t);
			s.levelLabel = Label ("Level", t);
			s.levelNumber = Label ("LevelNumber", t);
		});
		// Erase sends ErasePopup to the Stats object. The popup then answers with RequestEraseData
		// for Yes or CancelErase for No.
		Button ("Erase", t, t.gameObject, "ErasePopup", "Erase data", "Apagar dados");
		Button ("Back", t, controllerObj, "GoBackToMenu", "Back", "Voltar");
		return t.gameObject;
	}

	// Every mission of [Missions] with its state (MissionsMenu: one row each).
	static GameObject MissionsPopup (Transform root)
	{
		Transform t = Obj ("MissionsPopup", root).transform;
		Text ("Title", t, "Missions", "Missões");
		Transform list = Obj ("List", t).transform;
		// Requires an object tagged GameSettings with a [Missions] child to exist before the
		// build. FindWithTag returns null when there is no such object, and the chain then throws.
		MissionsManager missions = GameObject.FindWithTag ("GameSettings").transform.Find ("[Missions]").GetComponent<MissionsManager> ();
		// One row per entry in allMissions, named Mission1 to MissionN, each with Description,
		// Checkbox and ProgressLabel children in that order. An empty allMissions leaves List
		// empty.
		for (int i = 0; i < missions.allMissions.Length; i++)
		{
			Transform row = Obj ("Mission" + (i + 1), list).transform;
			Label ("Description", row);
			Comp<UICheckbox> ("Checkbox", row);
			Label ("ProgressLabel", row);
		}
		// Close sends HideMissionsPopup to controllerObj, the same object that receives
		// ShowMissionsPopup from the main menu and from the results screen.
		Button ("Close", t, controllerObj, "HideMissionsPopup", "Close", "Fechar");
		Add<MissionsMenu> (t.gameObject, m => m.missionsParent = list);
		return Hidden (t.gameObject);
	}
}
