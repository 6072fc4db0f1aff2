// The game scene's ship: controls, models, collision, guns with their pooled shots, special powers,
// power-ups and companions, as the scripts on it use them.
using UnityEngine;

public static partial class GameScene
{
	/// <summary>
	/// Set by BuildShip to the DisguiseEffect on the Disguise vanity model.
	/// </summary>
	static DisguiseEffect disguise;

	/// <summary>
	/// Reads cam, hud, controller, gameCamera and instaLemonaid, so those must be set before this
	/// runs; otherwise the components get null links.
	/// </summary>
	static void BuildShip ()
	{
		// Off screen (bottom left) until PlayerControl flies it in to InitAnimPos.
		GameObject go = Obj ("Ship", cam, -14, -12, 20);
		go.tag = "MainPlayer";
		ship = go.transform;
		Body (go);
		player = Add<PlayerControl> (go);
		shipAnimation = Add<PlayerAnimation> (go);
		weapons = Add<WeaponsManager> (go);
		powerups = Add<PowerupsManager> (go);
		powers = Add<SpecialPowersManager> (go, p => p.hud = hud);
		playerHealth = Add<PlayerHealth> (go, h => { h.maxLifes = 4; h.currentLifes = 3; h.gameController = controller; h.hud = hud; });
		powerBar = Add<PowerBar> (go, b => { b.consuptionPercent = 1; b.consuptionSpeed = 0.5f; b.hud = hud; b.specialPowersManager = powers; });
		// PlayerHealth is added before the PowerBar exists, so its link is set only now.
		playerHealth.powerBar = powerBar;
		powers.powerBar = powerBar;
		hud.playerHP = playerHealth;
		hud.powerBar = powerBar;
		instaLemonaid.weaponsManager = weapons;

		// Models: one per Shitakes (the special powers' mutations, iron skin), then the vanities.
		GameObject graphic = Obj ("Graphic", ship);
		string[] shitakes = { "NormalShitake", "FlameShitake", "BounceShitake", "RockShitake", "IronShitake" };
		GameObject[] models = new GameObject[shitakes.Length];
		for (int i = 0; i < models.Length; i++)
		{
			models[i] = Obj (shitakes[i], graphic.transform);
			models[i].AddComponent<Animation> ();
		}
		// Only the NormalShitake model gets the mesh, and that mesh is the one GhostShell gets in
		// BuildPowerups.
		SkinnedMeshRenderer mesh = models[0].AddComponent<SkinnedMeshRenderer> ();
		mesh.material = Mat ("Shitake");
		string[] vanities = { "Disco", "Disguise", "Pumpkin", "Nyan", "Goldeneye" };
		GameObject[] vanityModels = new GameObject[vanities.Length];
		for (int i = 0; i < vanityModels.Length; i++)
		{
			vanityModels[i] = Obj (vanities[i], graphic.transform);
			vanityModels[i].AddComponent<Animation> ();
		}

		GameObject col = Obj ("Collision", ship);
		Sphere (col, 0.8f, PlayerLayer);
		playerCollision = Add<PlayerCollision> (col, c => { c.gameController = controller; c.playerGraphic = graphic; });

		GameObject grab = Obj ("GrabArea", ship);
		GameObject grabGraphic = Obj ("GrabGraphic", ship);
		shootingPos = Obj ("ShootingPos", ship, 1.5f, 0, 0).transform;
		powerFXPos = Obj ("PowerFXPos", ship, 1, 0, 0).transform;

		// A slab 2 wide and 40 high and deep on the camera at x -11, behind InitAnimPos (-5) and
		// inside XLimit 7.
		GameObject death = Hidden (Obj ("DeathTrigger", cam, -11, 0, 20));
		Box (death, new Vector3 (2, 40, 40), WorldLayer);
		PlayerDeathTrigger deathTrigger = Add<PlayerDeathTrigger> (death, t => t.playerHealth = playerHealth);
		// PlayerCollision takes the trigger's GameObject, while PlayerControl takes its component.
		playerCollision.deathTrigger = death;

		player.gameCamera = gameCamera;
		player.collisionControl = playerCollision;
		player.initAnimPos = Obj ("InitAnimPos", cam, -5, 0, 20).transform;
		player.deathPos = Obj ("DeathPos", cam, -14, -4, 20).transform;
		player.grabAreaPoint = grab.transform;
		player.grabRange = 2;
		player.XLimit = 7;
		player.YLimit = 4.5f;
		player.deathTrigger = deathTrigger;
		player.grabGraphic = grabGraphic;

		shipAnimation.graphicObj = graphic;
		shipAnimation.shitakeModels = models;
		shipAnimation.shitakeMutationFx = new[] { Prefab ("MutationFX") };
		shipAnimation.vanityModels = vanityModels;
		shipAnimation.collision = playerCollision;

		// Guns in WeaponType order, each with its pool of shots (an empty list, as a saved scene has it, until Start fills it).
		GameObject guns = Obj ("Guns", ship);
		// Pool sizes 12, 16 and 18.
		GameObject normal = Gun ("NormalShotGun", guns.transform, 12);
		Add<NormalShotGun> (normal, g => { g.shots = new Transform[0]; g.fireRate = 0.15f; g.shotDamage = 1; g.shotSpeed = 30; g.playerShot = true; });
		GameObject twin = Gun ("DoubleShotGun", guns.transform, 16);
		Add<DoubleShotGun> (twin, g => { g.shots = new Transform[0]; g.fireRate = 0.15f; g.shotDamage = 1; g.shotSpeed = 30; g.spread = 0.4f; g.playerShot = true; });
		GameObject spread = Gun ("SpreadShotGun", guns.transform, 18);
		Add<SpreadShotGun> (spread, g => { g.shots = new Transform[0]; g.fireRate = 0.18f; g.shotDamage = 1; g.shotSpeed = 30; g.spreadAngle = 12; g.playerShot = true; });
		weapons.guns = new[] { normal, twin, spread };

		// Vanity effects
		Add<DiscoEffect> (vanityModels[0], e => e.pManager = powerups);
		disguise = Add<DisguiseEffect> (vanityModels[1]);
		Add<PumpkinEffect> (vanityModels[2], e => e.playerGuns = guns);
		Add<NyanEffect> (vanityModels[3]);

		// These read shootingPos, powerFXPos, player, powers, powerups and playerCollision, so
		// they run after those are set.
		BuildPowers ();
		BuildPowerups (mesh);
		BuildCompanions ();
	}

	// A gun (GunConfig at the ship's shooting position) with its shots (NormalShot, flying along +x).
	static GameObject Gun (string name, Transform parent, int shots)
	{
		GameObject gun = Obj (name, parent);
		// Player guns use foley 1; the powers and the sentry pass -1.
		Add<GunConfig> (gun, c => { c.playerAnimation = shipAnimation; c.shootingPosition = shootingPos; c.fireFxPos = shootingPos; c.foleyIndex = 1; });
		for (int i = 0; i < shots; i++)
			Add<NormalShot> (Shot ("Shot" + (i + 1), gun.transform, 0.3f, 90, ShotsLayer, true));
		return gun;
	}

	// A pooled shot: ShotConfig and a trigger, turned by yaw (90: +x, -90: -x).
	static GameObject Shot (string name, Transform parent, float radius, float yaw, int layer, bool body)
	{
		GameObject shot = Obj (name, parent);
		shot.transform.localEulerAngles = new Vector3 (0, yaw, 0);
		Add<ShotConfig> (shot);
		Sphere (shot, radius, layer);
		if (body)
			Body (shot);
		return shot;
	}

	// Special powers in SpecialPowerType order: the Hadouken throws flames (HadoukenPower, FlameShot)
	// at its levels' range, size and time, the Laser shots that bounce (BounceShot) twice off what
	// they hit; the Shockwave petrifies what is near.
	static void BuildPowers ()
	{
		// Levels index range, scale and time, so each array needs one entry per special power
		// level (three here).
		GameObject hadouken = Power<FlameShot> ("Hadouken", 4, 0.3f, 5, 25, new float[] { 14, 17, 20 }, new float[] { 1, 1.3f, 1.6f }, new float[] { 2, 3, 4 });
		// BounceShot moves a shot by shotSpeed plus the camera's speed (10) each physics frame: 0.8 units
		GameObject laser = Power<BounceShot> ("Laser", 6, 0.2f, 3, -9.2f, new float[] { 20, 22, 24 }, new float[] { 0.6f, 0.7f, 0.8f }, new float[] { 2, 2.5f, 3 });
		// true includes shots that are inactive, which pooled shots are while parked.
		foreach (ShotConfig shot in laser.GetComponentsInChildren<ShotConfig> (true))
			shot.bounces = 2;

		// parked far from the play, as its shock sphere rests under it
		GameObject shock = Obj ("Shockwave", null, 0, -500, 0);
		GameObject sphere = Obj ("ShockSphere", shock.transform);
		Sphere (sphere, 1, ShotsLayer);
		Body (sphere);
		Add<ShockShield> (sphere, s => s.shockLoop = Prefabs ("ShockLoop", 3));
		Add<PowerFX> (shock, f => { f.gameCamera = gameCamera; f.duration = 0.5f; });
		Add<ShockWavePower> (shock, w => {
			w.playerTransform = ship;
			w.shockSphere = sphere.transform;
			w.affectedLayers = Mask (EnemiesLayer);
			w.range = new float[] { 6, 8, 10 };
			w.time = new float[] { 2, 3, 4 };
			w.sphereScale = new float[] { 4, 5, 6 };
			w.gameCamera = gameCamera;
			w.animationController = shipAnimation;
			// The ship itself is the shooting point, not shootingPos.
			w.shootingPoint = ship;
			w.powersManager = powers;
			w.playerControl = player;
			w.chargeFX = Prefab ("ShockChargeFX");
			w.powerFX = Prefab ("ShockFX");
			w.powerFXPosition = powerFXPos;
		});
		powers.specialPowers = new[] { hadouken, laser, shock };
	}

	/// <summary>
	/// One builder for Hadouken and Laser: T picks the shot kind. The FX prefab names come from the
	/// power's name, and the three shooting FX are picked by level.
	/// </summary>
	static GameObject Power<T> (string name, int shots, float fireRate, float damage, float speed, float[] range, float[] scale, float[] time) where T : Component
	{
		GameObject power = Obj (name, ship);
		Add<GunConfig> (power, c => { c.shootingPosition = shootingPos; c.fireFxPos = powerFXPos; c.foleyIndex = -1; });
		Add<PowerFX> (power, f => { f.gameCamera = gameCamera; f.duration = 0.5f; });
		for (int i = 0; i < shots; i++)
			Add<T> (Shot ("Shot" + (i + 1), power.transform, 0.6f, 90, ShotsLayer, true));
		Add<HadoukenPower> (power, h => {
			h.animationController = shipAnimation;
			h.powersManager = powers;
			h.playerControl = player;
			h.fireRate = fireRate;
			h.shotDamage = damage;
			h.shotSpeed = speed;
			// passThrough lets a shot keep going after a hit.
			h.passThrough = true;
			h.playerShot = true;
			h.flameRange = range;
			h.flameScaleAmount = scale;
			h.flameTime = time;
			h.chargeFX = Prefab (name + "ChargeFX");
			h.shootingFX = Prefabs (name + "FX", 3);
			h.powerFXPosition = powerFXPos;
		});
		return power;
	}

	// Power-ups in PowerUpType order, parked far from the play (the shield rests under its object);
	// the timed ones show their HUD icon (ShowHudIcon, the icon of the same index).
	static void BuildPowerups (SkinnedMeshRenderer mesh)
	{
		// Parked at y -600, apart from the Shockwave at -500.
		Transform root = Obj ("PowerUps", null, 0, -600, 0).transform;
		GameObject extraLife = Obj ("ExtraLife", root);
		Add<ExtraLife> (extraLife, e => e.playerHealth = playerHealth);

		GameObject shield = Obj ("Shield", root);
		Transform bubble = Obj ("ShieldBubble", shield.transform).transform;
		Transform cracked = Obj ("ShieldCracked", shield.transform).transform;
		Add<Shield> (shield, s => {
			s.playerTransform = ship;
			s.playerCollision = playerCollision;
			s.shieldObj = bubble;
			s.shatteredShieldObj = cracked;
			s.shieldHP = 2;
			s.shieldDeatchDelay = 0.2f;
		});

		GameObject iron = Obj ("IronSkin", root);
		// PowerupsManager.buffed stretches durations by 1.5: 8 s becomes 12 s.
		Add<IronSkin> (iron, s => { s.collisionControl = playerCollision; s.pUpManager = powerups; s.animationControl = shipAnimation; s.duration = 8; });

		GameObject magnetic = Obj ("Magnetic", root);
		Add<Magnetic> (magnetic, m => {
			m.pUpManager = powerups;
			m.playerTransform = ship;
			m.attractionRange = 8;
			m.coinLayer = Mask (PickupsLayer);
			m.duration = 10;
			m.magneticFX = Prefab ("MagneticFX");
		});

		GameObject lemon = Obj ("LemonAid", root);
		Add<LemonAid> (lemon, l => l.weaponManager = weapons);

		GameObject multiplier = Obj ("FullMultiplier", root);
		Add<FullMultiplier> (multiplier, f => f.gameController = controller);

		GameObject ghost = Obj ("GhostShell", root);
		Add<GhostShell> (ghost, g => { g.playerCollision = playerCollision; g.playerMesh = mesh; g.ghostMaterial = Mat ("Ghost"); g.duration = 8; });

		GameObject fat = Obj ("FatShot", root);
		Add<FatShot> (fat, f => { f.playerControl = player; f.duration = 8; });

		powerups.powerUps = new[] { extraLife, shield, iron, magnetic, lemon, multiplier, ghost, fat };
		// Only Shield, IronSkin, Magnetic, GhostShell and FatShot get an icon; iconID is the
		// power-up's index in the array above.
		foreach (int i in new[] { 1, 2, 3, 6, 7 })
			Add<ShowHudIcon> (powerups.powerUps[i], s => { s.iconID = i; s.hud = hud; });
	}

	// Companions in [Companions] order, beside the ship until the one equipped joins a run.
	static void BuildCompanions ()
	{
		// close by: the coins it pulls in circle it, and must meet the ship
		GameObject magnet = Obj ("MagnetCompanion", ship, -0.5f, 0.5f, 0);
		Add<MangetCompanion> (magnet, m => { m.attractionRange = 6; m.coinLayer = Mask (PickupsLayer); });

		GameObject sentry = Obj ("SentryCompanion", ship, -1.5f, -1.5f, 0);
		Transform graphic = Obj ("Graphic", sentry.transform).transform;
		// Turned to +x; it is also the shooting position, so shots leave along its facing.
		graphic.localEulerAngles = new Vector3 (0, 90, 0);
		GameObject gun = Obj ("SentryGun", sentry.transform);
		Add<GunConfig> (gun, c => { c.shootingPosition = graphic; c.fireFxPos = graphic; c.foleyIndex = -1; });
		// it fires at each step while a target is locked: its few shots, back when they hit, pace it
		for (int i = 0; i < 3; i++)
			Add<NormalShot> (Shot ("Shot" + (i + 1), gun.transform, 0.2f, 90, ShotsLayer, true));
		// An enemy gun type marked as a player shot, with getRotation set.
		Add<EnemyNormalShotGun> (gun, g => { g.shotDamage = 0.5f; g.shotSpeed = 40; g.playerShot = true; g.getRotation = true; });
		Add<SentryCompanion> (sentry, s => {
			s.range = 15;
			s.fireDelay = 0.3f;
			s.affectedLayer = Mask (EnemiesLayer);
			s.rechargeDelay = 1;
			s.sentryWeapon = gun;
			s.graphic = graphic;
			s.playerTransform = ship;
		});

		// Both start hidden.
		controller.companions = new[] { Hidden (magnet), Hidden (sentry) };
	}
}
