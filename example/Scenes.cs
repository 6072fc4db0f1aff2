// The intro (0), loading (1) and store (3) scenes, built in code as the Unity editor had saved
// them; the game scene (2) is GameScene.Build. Art and sound are blank placeholders.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Indexed by scene number: Register and Show both rely on position i being scene i.
	/// </summary>
	public static readonly string[] Names = { "Intro", "Loading", "Game", "Store" };

	public static void Register ()
	{
		// Each index is bound to its builder; the game scene's builder lives in GameScene.
		Host.RegisterScene (0, Names[0], BuildIntro);
		Host.RegisterScene (1, Names[1], BuildLoading);
		Host.RegisterScene (2, Names[2], GameScene.Build);
		Host.RegisterScene (3, Names[3], BuildStore);
	}

	static void MainCamera ()
	{
		// The "MainCamera" tag is what makes Camera.main, used by the `where` command, find this
		// camera.
		Build.Comp<Camera> ("Main Camera", null, c => c.gameObject.tag = "MainCamera");
	}

	// A label whose text LocalizedLabel picks by the game's language (English, Portuguese).
	static UILabel Text (string name, Transform parent, string en, string pt)
	{
		UILabel label = Build.Label (name, parent, en);
		// The label starts with the English text; LocalizedLabel gets both texts in the order
		// English, Portuguese.
		Build.Add<LocalizedLabel> (label.gameObject, l => l.labelText = new[] { en, pt });
		return label;
	}

	// An NGUI button with its caption.
	static GameObject Button (string name, Transform parent, GameObject target, string functionName, string en, string pt)
	{
		// Build.Button wires the target and function; the caption is a child called "Label".
		GameObject button = Build.Button (name, parent, target, functionName);
		Text ("Label", button.transform, en, pt);
		return button;
	}

	#region scene 0: intro

	public static void BuildIntro ()
	{
		// GameSettings is built only in scene 0, so later scenes find it only if it persists.
		BuildGameSettings ();
		MainCamera ();
		Transform ui = Build.Obj ("UI Root").transform;
		// Logo and Black start fully transparent, with alpha 0, and Intro receives both.
		UISprite logo = Build.Comp<UISprite> ("Logo", ui, s => s.color = new Color (1, 1, 1, 0));
		UISprite black = Build.Comp<UISprite> ("Black", ui, s => s.color = new Color (0, 0, 0, 0));
		Build.Comp<Intro> ("Intro", null, i => { i.logo = logo; i.blackSprite = black; });
	}

	// The persistent GameSettings with [Missions] and [Store] under it. The missions come before
	// MissionsManager, so that their Start runs before it moves them.
	public static void BuildGameSettings ()
	{
		GameObject settings = Build.Obj ("GameSettings");
		// BuildStore finds this object by this tag.
		settings.tag = "GameSettings";
		BuildMissions (settings.transform);
		// Missions and store items exist before the GameSettings component is added.
		BuildStoreItems (settings.transform);
		Build.Add<GameSettings> (settings, s => {
			// English and Portuguese level names are parallel arrays: index i in one is the same
			// level in the other, 11 each.
			s.levelLabels = new[] { "Spore", "Sprout", "Button", "Cap", "Morel", "Chanterelle", "Porcini",
				"Truffle", "Shiitake Pilot", "Sky Shroom", "Mushroom Legend" };
			s.levelLabelsPT = new[] { "Esporo", "Broto", "Botão", "Chapéu", "Morchela", "Cantarelo", "Porcini",
				"Trufa", "Piloto Shitake", "Cogumelo do Céu", "Lenda Cogumelo" };
		});
	}

	#endregion

	#region missions

	// Mission groups: MissionsManager draws the first mission of three different groups at a time.
	// Each row: name, report type, amount (for "lostMission": from, to), one run only, English, Portuguese.
	static readonly object[][][] missionGroups = {
		new[] {
			M ("Coins1", "coins", 25, 0, false, "Collect 25 coins", "Colete 25 moedas"),
			M ("Coins2", "coins", 100, 0, true, "Collect 100 coins in one flight", "Colete 100 moedas em um só voo"),
			M ("Coins3", "coins", 500, 0, false, "Collect 500 coins", "Colete 500 moedas"),
			M ("Coins4", "coins", 300, 0, true, "Collect 300 coins in one flight", "Colete 300 moedas em um só voo"),
			M ("Coins5", "coins", 2000, 0, false, "Collect 2,000 coins", "Colete 2.000 moedas"),
			M ("Coins6", "coins", 5000, 0, false, "Collect 5,000 coins", "Colete 5.000 moedas"),
		},
		new[] {
			M ("Kills1", "killing", 10, 0, false, "Destroy 10 enemies", "Destrua 10 inimigos"),
			M ("Kills2", "botKill", 15, 0, false, "Destroy 15 bots", "Destrua 15 robôs"),
			M ("Kills3", "deathClawKill", 3, 0, false, "Destroy 3 Death Claws", "Destrua 3 Garras da Morte"),
			M ("Kills4", "killing", 50, 0, true, "Destroy 50 enemies in one flight", "Destrua 50 inimigos em um só voo"),
			M ("Kills5", "laserKill", 5, 0, false, "Destroy 5 Laser Freaks", "Destrua 5 Laser Freaks"),
			M ("Kills6", "killing", 500, 0, false, "Destroy 500 enemies", "Destrua 500 inimigos"),
		},
		new[] {
			M ("Distance1", "distanceMission", 300, 0, false, "Fly 300 m in one flight", "Voe 300 m em um só voo"),
			M ("Distance2", "lostMission", 100, 200, false, "Fall between 100 m and 200 m", "Caia entre 100 m e 200 m"),
			M ("Distance3", "distanceMission", 1000, 0, false, "Fly 1,000 m in one flight", "Voe 1.000 m em um só voo"),
			M ("Distance4", "lostMission", 500, 600, false, "Fall between 500 m and 600 m", "Caia entre 500 m e 600 m"),
			M ("Distance5", "distanceMission", 2500, 0, false, "Fly 2,500 m in one flight", "Voe 2.500 m em um só voo"),
			M ("Distance6", "distanceMission", 5000, 0, false, "Fly 5,000 m in one flight", "Voe 5.000 m em um só voo"),
		},
		new[] {
			M ("PowerUps1", "supershield", 1, 0, false, "Use the Shield", "Use o Escudo"),
			M ("PowerUps2", "gotHit", 3, 0, false, "Get hit 3 times", "Seja atingido 3 vezes"),
			M ("PowerUps3", "magnetic", 2, 0, false, "Use the Magnet 2 times", "Use o Ímã 2 vezes"),
			M ("PowerUps4", "ironskin", 2, 0, false, "Use Iron Skin 2 times", "Use a Pele de Ferro 2 vezes"),
			M ("PowerUps5", "lemonaid", 3, 0, false, "Drink 3 Lemon Aids", "Beba 3 Limonadas"),
			M ("PowerUps6", "instamultiplier", 3, 0, false, "Get the Full Multiplier 3 times", "Pegue o Multiplicador Total 3 vezes"),
		},
		new[] {
			M ("Powers1", "hadouken", 1, 0, false, "Fire the Hadouken", "Dispare o Hadouken"),
			M ("Powers2", "gotHit", 10, 0, false, "Get hit 10 times", "Seja atingido 10 vezes"),
			M ("Powers3", "laser", 3, 0, false, "Fire the Laser 3 times", "Dispare o Laser 3 vezes"),
			M ("Powers4", "shockwave", 3, 0, false, "Fire the Shockwave 3 times", "Dispare a Onda de Choque 3 vezes"),
			M ("Powers5", "singleuse", 3, 0, false, "Use 3 single-use items", "Use 3 itens de uso único"),
			M ("Powers6", "hadouken", 10, 0, false, "Fire the Hadouken 10 times", "Dispare o Hadouken 10 vezes"),
		},
	};
	/// <summary>
	/// Parallel to missionGroups: groupNames[g] names group g, so it needs at least as many
	/// entries.
	/// </summary>
	static readonly string[] groupNames = { "Coins", "Enemies", "Distance", "PowerUps", "Powers" };

	/// <summary>
	/// Packs a row in the positional order BuildMissions unboxes it. The amount and the upper bound
	/// must stay ints, because (int) on a boxed float throws InvalidCastException.
	/// </summary>
	static object[] M (string name, string type, int amount, int to, bool oneShot, string en, string pt)
	{
		return new object[] { name, type, amount, to, oneShot, en, pt };
	}

	static void BuildMissions (Transform settings)
	{
		// Builds [Missions] with Active, Completed and Groups, each mission sitting under its
		// group object inside Groups.
		GameObject root = Build.Obj ("[Missions]", settings);
		Transform active = Build.Obj ("Active", root.transform).transform;
		Transform completed = Build.Obj ("Completed", root.transform).transform;
		Transform groups = Build.Obj ("Groups", root.transform).transform;
		// The parent transforms, in table order, are what MissionsManager gets as missionsParents.
		Transform[] parents = new Transform[missionGroups.Length];
		for (int g = 0; g < missionGroups.Length; g++)
		{
			parents[g] = Build.Obj (groupNames[g], groups).transform;
			foreach (object[] m in missionGroups[g])
				Mission (parents[g], (string)m[0], (string)m[1], (int)m[2], (int)m[3], (bool)m[4], (string)m[5], (string)m[6]);
		}
		Build.Add<MissionsManager> (root, mm => {
			mm.activeMissions = active;
			mm.completedMissions = completed;
			mm.missionsParents = parents;
		});
	}

	// One mission: the script that counts its report type, and its MissionConfig.
	static void Mission (Transform group, string name, string type, int amount, int to, bool oneShot, string en, string pt)
	{
		GameObject go = Build.Obj (name, group);
		// Four report types get their own component. Every other type, such as "botKill",
		// "hadouken" or "supershield", becomes a KillingMission that stores the type string:
		// "laser" with amount 3 counts 3 laser reports.
		switch (type)
		{
		case "coins":
			Build.Add<CollectCoinMission> (go, c => c.necessaryCoins = amount);
			break;
		case "distanceMission":
			Build.Add<DistanceMission> (go, d => d.necessaryDistance = amount);
			break;
		case "lostMission":
			// Only lostMission reads the upper bound: Distance2 gets minDistance 100, maxDistance
			// 200.
			Build.Add<DeathMission> (go, d => { d.minDistance = amount; d.maxDistance = to; });
			break;
		case "gotHit":
			Build.Add<HitMission> (go, h => h.necessaryHits = amount);
			break;
		default:
			Build.Add<KillingMission> (go, k => { k.type = type; k.necessaryKills = amount; });
			break;
		}
		// No MissionConfig is added here, so it must come with the mission component just added.
		MissionConfig config = go.GetComponent<MissionConfig> ();
		config.oneShot = oneShot;
		config.description = new[] { en, pt };
	}

	#endregion

	#region store items

	// [Store]: StoreManager over its item groups, in the orders the game reads them.
	static void BuildStoreItems (Transform settings)
	{
		GameObject root = Build.Obj ("[Store]", settings);
		// The manager is created first because every Item call stores a reference to it.
		StoreManager store = Build.Add<StoreManager> (root);

		Transform powers = Build.Obj ("[SpecialPowers]", root.transform).transform;
		// Special powers carry three coin and three ruby prices, one per level, matching maxLevels
		// 3.
		StoreItem hadouken = Item (store, powers, "Hadouken", "Hadouken", "Hadouken",
			"Hurl a blazing plasma ball that burns through enemies.",
			"Lance uma bola de plasma flamejante que atravessa os inimigos.", new float[] { 500, 1000, 2500 }, new float[] { 5, 10, 25 });
		StoreItem laser = Item (store, powers, "Laser", "Laser", "Laser",
			"A bouncing laser beam that sweeps the sky.",
			"Um raio laser ricocheteante que varre o céu.", new float[] { 1500, 3000, 6000 }, new float[] { 15, 30, 60 });
		StoreItem shockwave = Item (store, powers, "Shockwave", "Shockwave", "Onda de Choque",
			"Turn to rock and blast every enemy around you.",
			"Vire pedra e exploda todos os inimigos ao seu redor.", new float[] { 2000, 4000, 8000 }, new float[] { 20, 40, 80 });
		// The order of this array is the order StoreManager lists special powers.
		store.specialPowers = new[] { hadouken, laser, shockwave };
		foreach (StoreItem p in store.specialPowers)
		{
			p.isEquippable = true;
			p.hasLevel = true;
			p.maxLevels = 3;
		}
		// The ship starts with the first level of the Hadouken, equipped.
		hadouken.state = StoreItemState.BOUGHT;
		hadouken.currentLevel = 1;
		hadouken.equiped = true;

		Transform vanity = Build.Obj ("[Vanity]", root.transform).transform;
		// Vanities have one price each; Goldeneye has empty price arrays and is sold for real
		// money.
		store.vanities = new[] {
			Item (store, vanity, "Disco", "Disco Shitake", "Shitake Disco", "Party lights follow you everywhere.",
				"Luzes de festa seguem você por toda parte.", new float[] { 1000 }, new float[] { 10 }),
			Item (store, vanity, "Disguise", "Disguise", "Disfarce", "Glasses and a moustache. Nobody will know it's you.",
				"Óculos e bigode. Ninguém vai saber que é você.", new float[] { 1500 }, new float[] { 15 }),
			Item (store, vanity, "Pumpkin", "Pumpkin", "Abóbora", "A spooky pumpkin head.",
				"Uma cabeça de abóbora assustadora.", new float[] { 2000 }, new float[] { 20 }),
			Item (store, vanity, "Nyan", "Nyan Shitake", "Shitake Nyan", "Leave a rainbow trail behind you.",
				"Deixe um rastro de arco-íris.", new float[] { 3000 }, new float[] { 30 }),
			Item (store, vanity, "Goldeneye", "Goldeneye", "Olho de Ouro", "A golden look that doubles every coin you collect.",
				"Um visual dourado que dobra cada moeda coletada.", new float[0], new float[0]),
		};
		foreach (StoreItem v in store.vanities)
			v.isEquippable = true;
		// Index 4 is Goldeneye, so reordering this array moves its money price and product ID onto
		// another item.
		store.vanities[4].RLMoneyPrice = 0.99f;
		store.vanities[4].productID = "vanity_goldeneye";

		GameObject companions = Build.Obj ("[Companions]", root.transform);
		StoreItem magnet = Item (store, companions.transform, "Magnet", "Magnet Buddy", "Amigo Ímã",
			"A little friend that pulls the coins to you.", "Um amiguinho que puxa as moedas para você.", new float[] { 1200 }, new float[] { 12 });
		StoreItem sentry = Item (store, companions.transform, "Sentry", "Sentry", "Sentinela",
			"A loyal drone that shoots the enemies ahead.", "Um drone fiel que atira nos inimigos à frente.", new float[] { 2000 }, new float[] { 20 });
		// A chained assignment sets both companions equippable.
		magnet.isEquippable = sentry.isEquippable = true;
		store.companionItems = Build.Add<CompanionItems> (companions, c => c.companions = new[] { magnet.transform, sentry.transform });

		// Utilities unlock the power-ups found in flight; the ship starts with Extra Life and Shield.
		GameObject utilities = Build.Obj ("[Utilities]", root.transform);
		// Each row holds the name, English title, Portuguese title, English effect and Portuguese
		// effect. The effect is spliced into the description, so Magnetic reads "Find the Magnet
		// power-up in flight: pulls every coin nearby."
		string[][] u = {
			new[] { "ExtraLife", "Extra Life", "Vida Extra", "one more life", "uma vida a mais" },
			new[] { "Shield", "Shield", "Escudo", "a bubble that takes a hit for you", "uma bolha que leva um golpe por você" },
			new[] { "IronSkin", "Iron Skin", "Pele de Ferro", "smash through enemies unharmed", "atravesse os inimigos sem dano" },
			new[] { "Magnetic", "Magnet", "Ímã", "pulls every coin nearby", "atrai todas as moedas por perto" },
			new[] { "LemonAid", "Lemon Aid", "Limonada", "the spread gun, straight away", "a arma de tiro múltiplo na hora" },
			new[] { "FullMultiplier", "Full Multiplier", "Multiplicador Total", "your multiplier jumps to the top", "seu multiplicador vai ao máximo" },
			new[] { "GhostShell", "Ghost Shell", "Casca Fantasma", "fly through everything like a ghost", "atravesse tudo como um fantasma" },
			new[] { "FatShot", "Fat Shot", "Tiro Gordo", "bigger, heavier shots", "tiros maiores e mais pesados" },
		};
		Transform[] pups = new Transform[u.Length];
		for (int i = 0; i < u.Length; i++)
		{
			// Prices grow with the row: 250*i coins and 2*i rubies. ExtraLife (i=0) costs 0 and 0,
			// and FatShot (i=7) costs 1750 and 14.
			StoreItem item = Item (store, utilities.transform, u[i][0], u[i][1], u[i][2],
				"Find the " + u[i][1] + " power-up in flight: " + u[i][3] + ".",
				"Encontre o power-up " + u[i][2] + " no voo: " + u[i][4] + ".", new float[] { 250 * i }, new float[] { 2 * i });
			// This relies on Extra Life and Shield being the first two rows.
			if (i < 2)
				item.state = StoreItemState.BOUGHT;
			pups[i] = item.transform;
		}
		store.utilities = Build.Add<PowerupItems> (utilities, p => p.powerups = pups);

		GameObject singleUse = Build.Obj ("[SingleUse]", root.transform);
		StoreItem[] once = {
			Item (store, singleUse.transform, "InstaLemonaid", "Insta Lemon Aid", "Limonada Instantânea",
				"Start a flight with the spread gun.", "Comece um voo com a arma de tiro múltiplo.", new float[] { 40 }, new float[] { 1 }),
			Item (store, singleUse.transform, "FullMultiplierSingleUse", "Insta Multiplier", "Multiplicador Instantâneo",
				"Start a flight with the full multiplier.", "Comece um voo com o multiplicador no máximo.", new float[] { 60 }, new float[] { 1 }),
			Item (store, singleUse.transform, "Speedy", "Speedy", "Veloz",
				"Fly faster for a whole flight.", "Voe mais rápido por um voo inteiro.", new float[] { 50 }, new float[] { 1 }),
		};
		foreach (StoreItem s in once)
			s.canHaveMultiple = true;
		store.singleUseItems = Build.Add<SingleUseItems> (singleUse, s => s.singleUseItems = new[] { once[0].transform, once[1].transform, once[2].transform });

		// Real money: coins and rubies through Google Play.
		Transform cash = Build.Obj ("[Cash]", root.transform).transform;
		// Rows hold the product ID, price, English title, Portuguese title, English text and
		// Portuguese text. Prices need the f suffix, since (float) on a boxed double throws.
		object[][] c = {
			new object[] { "coin_099", 0.99f, "2,500 Coins", "2.500 Moedas", "A bag of coins.", "Um saco de moedas." },
			new object[] { "coin_299", 2.99f, "9,000 Coins", "9.000 Moedas", "A chest of coins.", "Um baú de moedas." },
			new object[] { "coin_499", 4.99f, "16,500 Coins", "16.500 Moedas", "A cart full of coins.", "Um carrinho cheio de moedas." },
			new object[] { "coins_999", 9.99f, "35,000 Coins", "35.000 Moedas", "A mountain of coins.", "Uma montanha de moedas." },
			new object[] { "ruby_199", 1.99f, "400 Rubies", "400 Rubis", "A handful of rubies.", "Um punhado de rubis." },
			new object[] { "ruby_399", 3.99f, "960 Rubies", "960 Rubis", "A pouch of rubies.", "Uma bolsa de rubis." },
			new object[] { "ruby_599", 5.99f, "1,500 Rubies", "1.500 Rubis", "A box of rubies.", "Uma caixa de rubis." },
			new object[] { "ruby_1499", 14.99f, "7,000 Rubies", "7.000 Rubis", "A treasure of rubies.", "Um tesouro de rubis." },
		};
		foreach (object[] p in c)
		{
			// Cash items get empty coin and ruby prices; the product ID is also the object name.
			StoreItem item = Item (store, cash, (string)p[0], (string)p[2], (string)p[3], (string)p[4], (string)p[5], new float[0], new float[0]);
			item.RLMoneyPrice = (float)p[1];
			item.productID = (string)p[0];
		}
	}

	static StoreItem Item (StoreManager store, Transform group, string name, string en, string pt, string enDesc, string ptDesc, float[] coins, float[] rubies)
	{
		// Creates a child object named after the item under its group. Title and description are
		// stored English first, Portuguese second. TPPrices are the coin prices.
		return Build.Comp<StoreItem> (name, group, i => {
			i.storeManager = store;
			i.title = new[] { en, pt };
			i.description = new[] { enDesc, ptDesc };
			i.TPPrices = coins;
			i.RubyPrices = rubies;
		});
	}

	#endregion

	#region scene 1: loading

	public static void BuildLoading ()
	{
		MainCamera ();
		Transform ui = Build.Obj ("UI Root").transform;
		// The logo, loading text and empty tip labels go under UI Root; LoadNewScreen fills the
		// tip labels.
		GameObject logo = Build.Obj ("GameLogo", ui);
		Text ("Loading", ui, "Loading...", "Carregando...");
		UILabel title = Build.Label ("TipTitle", ui);
		UILabel description = Build.Label ("TipDescription", ui);
		// English and Portuguese tips are separate managers, handed to LoadNewScreen as
		// tipsManager and tipsManagerPT.
		TIpsManager en = Tips ("Tips", new[] {
			"Grab the ship", "Touch your ship and drag it around: it fires as long as you hold it.",
			"Multiplier", "Every 11 enemies you destroy raise your score multiplier.",
			"Special powers", "Fill the power bar, then double tap to unleash your special power.",
			"Missions", "Complete three missions to level up and raise your top multiplier.",
			"Power-ups", "Buy utilities in the store to find more kinds of power-ups in flight.",
			"Goldeneye", "With the Goldeneye every coin you collect counts twice.",
		});
		TIpsManager pt = Tips ("TipsPT", new[] {
			"Segure a nave", "Toque na sua nave e arraste-a: ela atira enquanto você a segura.",
			"Multiplicador", "A cada 11 inimigos destruídos seu multiplicador de pontos aumenta.",
			"Poderes especiais", "Encha a barra de poder e toque duas vezes para soltar seu poder especial.",
			"Missões", "Complete três missões para subir de nível e aumentar seu multiplicador máximo.",
			"Power-ups", "Compre utilitários na loja para encontrar mais tipos de power-ups no voo.",
			"Olho de Ouro", "Com o Olho de Ouro cada moeda coletada vale o dobro.",
		});
		Build.Comp<LoadNewScreen> ("LoadNewScreen", null, l => {
			l.gameLogo = logo;
			l.tipsTitle = title;
			l.tipsDescription = description;
			l.tipsManager = en;
			l.tipsManagerPT = pt;
		});
	}

	// Tips as pairs: title, description.
	static TIpsManager Tips (string name, string[] pairs)
	{
		// Integer division drops an odd trailing title: twelve strings make six tips, thirteen
		// would still make six.
		string[] titles = new string[pairs.Length / 2];
		string[] descriptions = new string[pairs.Length / 2];
		for (int i = 0; i < titles.Length; i++)
		{
			titles[i] = pairs[2 * i];
			descriptions[i] = pairs[2 * i + 1];
		}
		// Tip managers sit at the scene root, not under UI Root.
		return Build.Comp<TIpsManager> (name, null, t => { t.titles = titles; t.descriptions = descriptions; });
	}

	#endregion

	#region scene 3: store

	public static void BuildStore ()
	{
		MainCamera ();
		GameObject gui = Build.Obj ("StoreGUI");
		StoreGUIController controller = Build.Add<StoreGUIController> (gui);
		// This requires the GameSettings object from scene 0 to still exist; otherwise FindWithTag
		// returns null and .transform throws. [Store] must be a direct child.
		Transform store = GameObject.FindWithTag ("GameSettings").transform.Find ("[Store]");

		// The main panel: money and the ways to the other panels, the cash store and back to the game.
		GameObject main = Panel (controller, "Main", "Store", "Loja", null, null);
		Button ("SpecialPowers_Btn", main.transform, gui, "LoadSpStore", "Special Powers", "Poderes Especiais");
		Button ("Vanity_Btn", main.transform, gui, "LoadVanityStore", "Vanity", "Visual");
		Button ("Companions_Btn", main.transform, gui, "LoadCompanionStore", "Companions", "Companheiros");
		Button ("Utilities_Btn", main.transform, gui, "LoadUtilsStore", "Utilities", "Utilitários");
		Button ("SingleUse_Btn", main.transform, gui, "LoadSingleUseStore", "Single Use", "Uso Único");
		Button ("Cash_Btn", main.transform, gui, "LoadCashStore", "Get Coins", "Obter Moedas");
		Button ("Back_Btn", main.transform, gui, "BackToGame", "Back", "Voltar");

		// In StorePanels order.
		controller.stores = new[] {
			main,
			Panel (controller, "SpecialPowers", "Special Powers", "Poderes Especiais", store, "[SpecialPowers]"),
			Panel (controller, "Vanity", "Vanity", "Visual", store, "[Vanity]"),
			Panel (controller, "Companions", "Companions", "Companheiros", store, "[Companions]"),
			Panel (controller, "Utilities", "Utilities", "Utilitários", store, "[Utilities]"),
			Panel (controller, "SingleUse", "Single Use", "Uso Único", store, "[SingleUse]"),
		};
		controller.activeStore = main;
		// Starting at 1 hides every panel but the main one, which stays the active store.
		for (int i = 1; i < controller.stores.Length; i++)
			controller.stores[i].SetActive (false);

		// The cash store opens over the panels, with a backdrop behind it.
		GameObject backdrop = Build.Obj ("CashBackdrop", gui.transform);
		// The [Cash] group gets no Back button from Panel, so its Close button is added here.
		GameObject cashStore = Panel (controller, "CashStore", "Coins & Rubies", "Moedas e Rubis", store, "[Cash]");
		Button ("Close_Btn", cashStore.transform, cashStore, "ClosePanel", "Close", "Fechar");
		Build.Add<CashStorePanel> (cashStore, p => {
			p.storeController = controller;
			// These finds work because Panel put labels named Coins and Rubies directly under the
			// panel.
			p.tpLabel = cashStore.transform.Find ("Coins").GetComponent<UILabel> ();
			p.rubyLabel = cashStore.transform.Find ("Rubies").GetComponent<UILabel> ();
			p.extraPanel = backdrop;
		});
		controller.cashStore = cashStore;
		cashStore.SetActive (false);
		// The cash store and its backdrop stay hidden until the cash store is opened.
		backdrop.SetActive (false);

		// Too little money: the cash popup offers the cash store.
		GameObject popup = Build.Obj ("CashPopUp", gui.transform);
		Text ("Message", popup.transform, "Not enough coins or rubies. Get more?", "Moedas ou rubis insuficientes. Quer mais?");
		// Yes and No target the popup itself, whose CashPopUp handles RequestStore and ClosePopUp.
		Button ("Yes_Btn", popup.transform, popup, "RequestStore", "Yes", "Sim");
		Button ("No_Btn", popup.transform, popup, "ClosePopUp", "No", "Não");
		Build.Add<CashPopUp> (popup, p => p.storeController = controller);
		controller.cashPopUp = popup;
		popup.SetActive (false);

		GameObject loading = Build.Obj ("LoadingPopup", gui.transform);
		Text ("Label", loading.transform, "Loading...", "Carregando...");
		controller.loadingPopup = loading;
		loading.SetActive (false);

		GameObject system = Build.Obj ("SystemPopup", gui.transform);
		controller.systemTitleLabel = Build.Label ("Title", system.transform);
		controller.systemDescriptionLabel = Build.Label ("Description", system.transform);
		Button ("Ok_Btn", system.transform, gui, "HideSystemPopup", "OK", "OK");
		controller.systemPopup = system;
		system.SetActive (false);
	}

	// A store panel (PreviewStorePanel) with its money labels and a tile for each item of a group.
	static GameObject Panel (StoreGUIController controller, string name, string en, string pt, Transform store, string group)
	{
		// Panels hang under the StoreGUI object and get one tile per child of the group, in child
		// order.
		GameObject panel = Build.Obj (name, controller.transform);
		Text ("Title", panel.transform, en, pt);
		UILabel coins = Build.Label ("Coins", panel.transform);
		UILabel rubies = Build.Label ("Rubies", panel.transform);
		// The main panel keeps an empty array, so itemManagers is never null.
		StoreItemManager[] tiles = new StoreItemManager[0];
		if (group != null)
		{
			if (group != "[Cash]")
				Button ("Back_Btn", panel.transform, controller.gameObject, "LoadMainStore", "Back", "Voltar");
			Transform items = store.Find (group);
			// Every child of the group must carry a StoreItem, as Item builds them.
			tiles = new StoreItemManager[items.childCount];
			for (int i = 0; i < tiles.Length; i++)
				tiles[i] = Tile (panel, group, items.GetChild (i).GetComponent<StoreItem> ());
		}
		Build.Add<PreviewStorePanel> (panel, p => {
			p.storeGUIController = controller;
			p.itemManagers = tiles;
			p.tpLabel = coins;
			p.rubyLabel = rubies;
			p.itemCheckboxes = new UICheckbox[0];
		});
		return panel;
	}

	// A tile for one item: title, description and the buttons and marks its kind of item uses.
	static StoreItemManager Tile (GameObject panel, string group, StoreItem item)
	{
		Transform t = Build.Obj (item.name, panel.transform).transform;
		Build.Label ("Title", t);
		Build.Label ("Description", t);
		GameObject coinsButton = null, rubyButton = null, moneyButton = null, equip = null, equipped = null;
		GameObject upgrade = null, maxed = null, purchased = null, owned = null;
		GameObject[] levels = new GameObject[0];
		// A real-money price replaces the coin and ruby buttons, as for Goldeneye and every cash
		// pack.
		if (item.RLMoneyPrice > 0)
			moneyButton = BuyButton ("Money_Btn", t);
		else
		{
			coinsButton = BuyButton ("Coins_Btn", t);
			rubyButton = BuyButton ("Ruby_Btn", t);
		}
		if (item.isEquippable)
		{
			equip = Button ("Equip_Btn", t, null, "Equip", "Equip", "Equipar");
			equipped = Mark ("Equipped", t, "Equipped", "Equipado");
		}
		// Hadouken gets an Upgrade button that calls Buy on the item itself, plus checkboxes
		// Level1 to Level3.
		if (item.hasLevel)
		{
			upgrade = Button ("Upgrade_Btn", t, item.gameObject, "Buy", "Upgrade", "Melhorar");
			levels = new GameObject[item.maxLevels];
			for (int i = 0; i < levels.Length; i++)
				levels[i] = Build.Comp<UICheckbox> ("Level" + (i + 1), t).gameObject;
		}
		if (item.hasLevel || item.canHaveMultiple)
			maxed = Mark ("Maxed", t, "Maxed", "Máximo");
		if (item.canHaveMultiple)
			owned = Build.Label ("Owned", t).gameObject;
		// The Purchased mark goes only to plain items: no levels, not equippable, not multiple,
		// not sold for money.
		if (!item.hasLevel && !item.isEquippable && !item.canHaveMultiple && item.RLMoneyPrice <= 0)
			purchased = Mark ("Purchased", t, "Purchased", "Comprado");
		// Every button and mark starts hidden; items that lack a given part leave it null, and it
		// is skipped.
		foreach (GameObject go in new[] { coinsButton, rubyButton, moneyButton, equip, equipped, upgrade, maxed, purchased, owned })
			if (go != null)
				go.SetActive (false);

		return Build.Add<StoreItemManager> (t.gameObject, m => {
			m.relativeStoreController = panel;
			// The path runs from [Store] down, for example "/[SpecialPowers]/Hadouken".
			m.storeItemPath = "/" + group + "/" + item.name;
			m.tpPurchaseButton = coinsButton;
			m.rubyPurchaseButton = rubyButton;
			m.moneyPurchaseBUtton = moneyButton;
			m.equipButton = equip;
			m.equippedSprite = equipped;
			m.upgradeButton = upgrade;
			m.maxedSprite = maxed;
			m.purchasedSprite = purchased;
			m.QuantityLabel = owned;
			m.upgradeTiles = levels;
		});
	}

	// A purchase button: its target (the item) is set by StoreItemManager; it shows the price.
	static GameObject BuyButton (string name, Transform tile)
	{
		GameObject button = Build.Button (name, tile, null, "Buy");
		// The price text goes in a child label named PriceLabel.
		Build.Label ("PriceLabel", button.transform);
		return button;
	}

	// A sprite mark (maxed, equipped, purchased) with its caption.
	static GameObject Mark (string name, Transform tile, string en, string pt)
	{
		// Each mark is a UISprite with a localized caption child called Label.
		GameObject mark = Build.Comp<UISprite> (name, tile).gameObject;
		Text ("Label", mark.transform, en, pt);
		return mark;
	}

	#endregion
}
