// The game scene's challenge packs, in GameController.challengesContainers (by chance) and the
// tutorial's. A pack waits behind the camera until ArcadePack places it at the challenge position
// (the camera's plane, 12 units ahead); its pieces play at z = 20, and the pieces a controller moves
// under the camera (DeathClaw, LaserFreak, CargoShip, Spins) keep their positions there.
using UnityEngine;

public static partial class GameScene
{
	static Material coinMaterial, doubleCoinMaterial;

	static void BuildChallenges ()
	{
		challengesRoot = Obj ("Challenges", null, ParkingX, 0, 0);
		Transform root = challengesRoot.transform;
		coinMaterial = Mat ("Coin");
		doubleCoinMaterial = Mat ("DoubleCoin");

		// challengesChances: 40 coins, 30 enemies, 15 power-ups, 5 crystal (crystalIndex 3), 10 obstacles
		Transform coins = Obj ("Coins", root).transform;
		CoinPack (coins, "CoinLine", 10, 0, 0);
		CoinPack (coins, "CoinsHigh", 8, 3, 0);
		CoinPack (coins, "CoinsLow", 8, -3, 0);
		CoinPack (coins, "CoinWave", 12, 0, 2.5f);

		Transform enemies = Obj ("Enemies", root).transform;
		BotsPack (enemies, "Bots", new[] { 0f, 2, -2 }, 1, 2, 3);
		DeathClawPack (enemies);
		LaserFreakPack (enemies);
		SpinsPack (enemies);

		Transform pickups = Obj ("PowerUps", root).transform;
		Add<Powerup> (Pickup (PickupPack (pickups, "Powerup"), "Powerup"), p => p.pUpManager = powerups);
		Add<RandomDrop> (Pickup (PickupPack (pickups, "RandomDrop"), "RandomDrop"), p => { p.weaponManager = weapons; p.pUpManager = powerups; });
		CargoShipPack (pickups);

		Transform crystals = Obj ("Crystals", root).transform;
		Transform crystal = Pack (crystals, "PowerCrystal", 8, false, 1, 2, 3);
		Add<PowerCrystal> (Pickup (crystal, "Crystal"), p => p.specialPowerManager = powers);

		Transform obstacles = Obj ("Obstacles", root).transform;
		ObstaclePack (obstacles);

		controller.challengesContainers = new[] { coins, enemies, pickups, crystals, obstacles };

		// A first run (GameSettings.isTutorial) plays these first: coins, two bots, a power-up.
		Transform tutorial = Obj ("Tutorial", root).transform;
		Transform tutorialPowerup = PickupPack (tutorial, "TutorialPowerup");
		Add<Powerup> (Pickup (tutorialPowerup, "Powerup"), p => p.pUpManager = powerups);
		controller.tutorialChallenges = new[] {
			CoinPack (tutorial, "TutorialCoins", 8, 0, 0),
			BotsPack (tutorial, "TutorialBots", new[] { 0f, 0 }, 1, 2, 3),
			tutorialPowerup,
		};

		disguise.enemies = challengesRoot;
	}

	// A pack of the given length (its EndPos), whose controller is added after its pieces.
	static Transform Pack (Transform container, string name, float length, bool enemyPack, params int[] difficulties)
	{
		GameObject pack = Obj (name, container);
		Obj ("EndPos", pack.transform, length, 0, 20);
		Add<ArcadePack> (pack, a => { a.enemyPack = enemyPack; a.compatibleDifficulties = difficulties; });
		Add<ResetHandler> (pack);   // the world loop sends it back here
		return pack.transform;
	}

	// Coins every 1.2 units, at height y, waving by amplitude.
	static Transform CoinPack (Transform container, string name, int count, float y, float amplitude)
	{
		Transform pack = Pack (container, name, count * 1.2f + 2, false, 1, 2, 3);
		for (int i = 0; i < count; i++)
			Coin (pack, i * 1.2f, y + amplitude * Mathf.Sin (i * 0.6f));
		Add<CoinPack> (pack.gameObject);
		// passing coins reports the distance flown to the distance missions
		Add<ReportMission> (pack.gameObject, r => r.missionType = "distanceMission");
		return pack;
	}

	static void Coin (Transform pack, float x, float y)
	{
		GameObject coin = Obj ("Coin", pack, x, y, 20);
		GameObject graphic = Obj ("Coin_Graphic", coin.transform);
		graphic.AddComponent<Animation> ();
		graphic.AddComponent<MeshRenderer> ();
		Sphere (coin, 0.5f, PickupsLayer);
		Add<ResetHandler> (coin);
		Add<Collectable> (coin, c => c.playerFxTransform = ship);
		Add<Coin> (coin, c => { c.gameController = controller; c.coinValue = 1; c.normalCoinMaterial = coinMaterial; c.doubleCoinMaterial = doubleCoinMaterial; });
	}

	// A line of coins with a pickup after them (the pickup's script is added by the caller).
	static Transform PickupPack (Transform container, string name)
	{
		Transform pack = Pack (container, name, 12, false, 1, 2, 3);
		for (int i = 0; i < 3; i++)
		{
			Coin (pack, i * 1.2f, 0);
			Coin (pack, 7 + i * 1.2f, 0);
		}
		Add<CoinPack> (pack.gameObject);
		return pack;
	}

	// A pickup on the ship's line; once collected ResetHandler takes it back where the pack waited.
	static GameObject Pickup (Transform pack, string name)
	{
		GameObject pickup = Obj (name, pack, 5, 0, 20);
		Sphere (pickup, 0.7f, PickupsLayer);
		Add<ResetHandler> (pickup);
		Add<Collectable> (pickup, c => c.playerFxTransform = ship);
		return pickup;
	}

	// An enemy (Health, named as GameController.IncreaseKills counts it) facing the ship, with its
	// graphic and one collider; ResetHandler puts it back in its pack when it dies or is collected.
	static Health Enemy (string name, Transform pack, float x, float y, float hp, string tag = "Destructable", float size = 1.4f)
	{
		GameObject enemy = Obj (name, pack, x, y, 20);
		enemy.transform.localEulerAngles = new Vector3 (0, -90, 0);
		Obj ("Graphic", enemy.transform).AddComponent<Animation> ();
		Transform collision = Obj ("Collision", enemy.transform).transform;
		GameObject collider = Obj ("Collider", collision);
		collider.tag = tag;
		Box (collider, new Vector3 (size, size, size), EnemiesLayer);
		Add<ResetHandler> (enemy);
		return Add<Health> (enemy, h => {
			h.deathMessageObj = pack.gameObject;
			h.maxHealth = hp;
			h.powerPercent = 8;
			h.collisionContainer = collision;
			h.deathSoundID = 7;
		});
	}

	// Bots (BotGroup, GroupBot) flying straight at the ship from the given heights.
	static Transform BotsPack (Transform container, string name, float[] heights, params int[] difficulties)
	{
		Transform pack = Pack (container, name, 10, true, difficulties);
		Transform target = Obj ("Target", pack, -40, 0, 20).transform;
		GroupBot[] bots = new GroupBot[heights.Length];
		for (int i = 0; i < bots.Length; i++)
			bots[i] = Add<GroupBot> (Enemy ("Bot", pack, 2 + 3 * i, heights[i], 2).gameObject, b => { b.movementSpeed = 2; b.target = target; b.damping = 0.3f; });
		BotGroup group = Add<BotGroup> (pack.gameObject, g => { g.gameController = controller; g.bots = bots; });
		foreach (GroupBot bot in bots)
			bot.groupObj = group;
		return pack;
	}

	static void DeathClawPack (Transform container)
	{
		Transform pack = Pack (container, "DeathClaw", 10, true, 1, 2, 3);
		Health claw = Enemy ("Death_Claw", pack, 14, 0, 3);
		Add<DeathClaw> (pack.gameObject, d => {
			d.gameCamera = cam;
			d.playerTransform = ship;
			d.gameController = controller;
			d.deathClaw = claw.gameObject;
			d.chaseSpeed = 1;
			d.maxChaseSpeed = 7;
			d.maxDeathCount = 1;
		});
	}

	// The Laser Freak comes in to AttackPos, charges, and sweeps down (MovePos) firing its LaserGun's
	// beams at the ship, then leaves (OutPos).
	static void LaserFreakPack (Transform container)
	{
		Transform pack = Pack (container, "LaserFreak", 10, true, 2, 3);
		Health freak = Enemy ("LaserFreak", pack, 14, 3, 3);
		Transform attack = Obj ("AttackPos", pack, 5, 0, 20).transform;
		Transform move = Obj ("MovePos", pack, 0, -6, 20).transform;
		Transform exit = Obj ("OutPos", pack, 0, -12, 20).transform;
		GameObject gun = Obj ("LaserGun", pack);
		Add<GunConfig> (gun, c => c.foleyIndex = -1);
		for (int i = 0; i < 8; i++)
		{
			GameObject beam = Shot ("Beam" + (i + 1), gun.transform, 0.4f, -90, EnemyShotsLayer, false);
			beam.tag = "Evil";
			Add<NormalShot> (beam);
		}
		Add<LaserGun> (gun, l => { l.fireRate = 0.1f; l.shotDamage = 1; l.shotSpeed = 25; l.shotScaleAmount = 1; });
		Add<LaserFreak> (pack.gameObject, l => {
			l.gameController = controller;
			l.gameCamera = cam;
			l.playerTransform = ship;
			l.attackPosition = attack;
			l.movePosition = move;
			l.outPosition = exit;
			l.laserFreak = freak.gameObject;
			l.laserGun = gun;
			l.moveTime = 2;
			l.chaseTime = 1;
			l.delayBetweenChases = 0.5f;
			l.shootingDelay = 1;
			l.chargeFX = Prefab ("LaserChargeFX");
			l.shootingFX = Prefab ("LaserFX");
		});
	}

	// Four spinning bots turning around each other while they close in. Spins takes their places
	// around the challenge position, 12 units on, as the centre it closes in from.
	static void SpinsPack (Transform container)
	{
		Transform pack = Pack (container, "Spins", 10, true, 2, 3);
		Health[] spins = {
			Enemy ("Spin", pack, 6, 2, 2), Enemy ("Spin", pack, 6, -2, 2), Enemy ("Spin", pack, 8, 0, 2), Enemy ("Spin", pack, 4, 0, 2),
		};
		foreach (Health spin in spins)
			spin.gameObject.AddComponent<Animation> ();
		Add<Spins> (pack.gameObject, s => {
			s.gameController = controller;
			s.cameraTransform = cam;
			s.top_spin = spins[0].transform;
			s.bottom_spin = spins[1].transform;
			s.right_spin = spins[2].transform;
			s.left_spin = spins[3].transform;
			s.spinTime = 0.3f;
			s.delayBetweenSpins = 0.3f;
			s.moveDistance = 3;
			s.enterScreenDistance = 8;
		});
	}

	// The cargo ship runs between its lanes; shot down it gives a power-up or a gun upgrade.
	static void CargoShipPack (Transform container)
	{
		Transform pack = Pack (container, "CargoShip", 10, true, 1, 2, 3);
		Health cargo = Enemy ("CargoShip", pack, 14, 0, 4);
		GameObject powerUpGraphic = Hidden (Obj ("PowerUpGraphic", cargo.transform));
		GameObject upgradeGraphic = Hidden (Obj ("UpgradeGraphic", cargo.transform));
		MeshRenderer mesh = Obj ("Mesh", cargo.transform).AddComponent<MeshRenderer> ();
		Transform[] lanes = new Transform[3];
		for (int i = 0; i < lanes.Length; i++)
			lanes[i] = Obj ("Lane" + i, pack, 5, 3 - 3 * i, 20).transform;
		Add<CargoShip> (pack.gameObject, c => {
			c.gameController = controller;
			c.gameCamera = cam;
			c.playerControl = player;
			c.pUpManager = powerups;
			c.weaponsManager = weapons;
			c.cargoShip = cargo.gameObject;
			c.powerUpGraphic = powerUpGraphic;
			c.upgradeGraphic = upgradeGraphic;
			c.powerUpMaterial = Mat ("CargoPowerUp");
			c.upgradeMaterial = Mat ("CargoUpgrade");
			c.cargoMesh = mesh;
			c.cargoHP = cargo;
			c.enemyLanes = lanes;
			c.playerLanes = lanes;
			c.refreshRate = 0.5f;
			c.runTime = 0.8f;
			c.delayBetweenEscapes = 1;
			c.timesToRun = 3;
		});
	}

	// A spinning asteroid on the ship's line that shots cannot break: fly around it.
	static void ObstaclePack (Transform container)
	{
		Transform pack = Pack (container, "Asteroid", 8, false, 1, 2, 3);
		Health rock = Enemy ("Asteroid", pack, 4, 0, 1, "NonDestructableLethal", 2);
		rock.IDDQD = true;
		Add<RotateInPlace> (rock.gameObject, r => r.z = 40);
		Add<Obstacle> (pack.gameObject, o => {
			o.gameController = controller;
			o.obstacleObj = rock.gameObject;
			o.trashCollector = collector.gameObject;
			o.maxDeathCount = 1;
		});
	}
}
