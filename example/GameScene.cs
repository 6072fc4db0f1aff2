// The game scene (2), built in code as the Unity editor had saved it: the GameController with its
// GUI, the camera and the world loop, the ship and the challenge packs. Art and sound are blank
// placeholders. World units: the camera looks along +z, the game plays at z = 20 in front of it.
using UnityEngine;

public static partial class GameScene
{
	// Layers of the project's collision matrix
	const int PlayerLayer = 8, ShotsLayer = 9, EnemiesLayer = 10, PickupsLayer = 11, WorldLayer = 12, LimitsLayer = 13, EnemyShotsLayer = 14;

	// The world loop: the tunnel starts the challenges at TunnelStart, waits at TunnelEnd, and the
	// camera comes back from there (GameCamera.Reset) keeping the distance.
	const float TunnelStart = 150, TunnelEnd = 1150;

	// Packs wait here, behind the camera, until GameController places one ahead.
	const float ParkingX = -1000;

	static GameObject controllerObj, prefabs, challengesRoot;
	static GameController controller;
	static GUIController gui;
	static GameCamera gameCamera;
	static Transform cam, ship, shootingPos, powerFXPos, collector;
	static PlayerControl player;
	static PlayerAnimation shipAnimation;
	static PlayerCollision playerCollision;
	static PlayerHealth playerHealth;
	static PowerBar powerBar;
	static WeaponsManager weapons;
	static PowerupsManager powerups;
	static SpecialPowersManager powers;
	static HudController hud;
	static UISprite flash;

	public static void Build ()
	{
		CollisionMatrix ();
		prefabs = Obj ("[Prefabs]");

		// Created first so that its Start loads the main menu before the panels start.
		controllerObj = Obj ("GameController");
		controllerObj.tag = "GameController";
		controller = Add<GameController> (controllerObj, g => {
			g.challengesChances = new float[] { 40, 30, 15, 5, 10 };
			g.crystalIndex = 3;
			g.difficultyDistances = new float[] { 300, 800, 1600, 3000 };
			g.gameSpeeds = new float[] { 10, 12, 14 };
			g.maxMultipliers = new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
			g.gameMusics = new[] { 1, 2, 3 };
		});
		gui = Add<GUIController> (controllerObj);

		BuildCamera ();
		BuildGUI ();
		BuildShip ();
		BuildChallenges ();
		BuildWorld ();

		controller.hud = hud;
		controller.gameCamera = gameCamera;
		controller.player = player;
		controller.specialPowersManager = powers;
		controller.doubleCoin = Add<DoubleCoin> (controllerObj, d => { d.gameController = controller; d.goldeneyePath = "/[Vanity]/Goldeneye"; });

		// ChallengeRewardManager with its rewards (rubies, coins), paid into the persistent [Store]
		GameObject rewards = Obj ("ChallengeRewards");
		int[][] r = { new[] { 5, 0 }, new[] { 0, 500 }, new[] { 2, 250 }, new[] { 10, 0 } };
		for (int i = 0; i < r.Length; i++)
			Comp<RewardConfig> ("Reward" + (i + 1), rewards.transform, c => { c.rubies = r[i][0]; c.coins = r[i][1]; });
		Add<ChallengeRewardManager> (rewards, m => m.store = GameObject.FindWithTag ("GameSettings").transform.Find ("[Store]").GetComponent<StoreManager> ());

		prefabs.SetActive (false);
	}

	// Which layers meet: the ship meets enemies, their shots, pickups and the world triggers; its
	// shots meet enemies and the screen limits; the limits collect enemies and enemy shots (a pickup
	// meeting them would count as collected).
	static void CollisionMatrix ()
	{
		int[][] meet = {
			new[] { PlayerLayer, EnemiesLayer }, new[] { PlayerLayer, PickupsLayer }, new[] { PlayerLayer, WorldLayer },
			new[] { PlayerLayer, EnemyShotsLayer }, new[] { ShotsLayer, EnemiesLayer }, new[] { ShotsLayer, LimitsLayer },
			new[] { EnemiesLayer, LimitsLayer }, new[] { EnemyShotsLayer, LimitsLayer },
		};
		for (int a = PlayerLayer; a <= EnemyShotsLayer; a++)
			for (int b = PlayerLayer; b <= EnemyShotsLayer; b++)
			{
				bool meets = false;
				foreach (int[] m in meet)
					meets |= (m[0] == a && m[1] == b) || (m[0] == b && m[1] == a);
				Physics.IgnoreLayerCollision (a, b, !meets);
			}
	}

	#region camera and world

	// The game camera, with what travels with it: the challenge position and, anchored to the
	// screen edges, the enemies collector (left) and the safe zones where shots end.
	static void BuildCamera ()
	{
		GameObject go = Obj ("_GameCamera");
		go.tag = "MainCamera";
		cam = go.transform;
		Add<Camera> (go, c => c.fieldOfView = 30);
		gameCamera = Add<GameCamera> (go, c => { c.gameController = controller; c.gameZPosition = 20; });

		controller.challengePosition = Obj ("ChallengePosition", cam, 12, 0, 0).transform;

		GameObject left = Anchor ("LeftAnchor", CameraAnchor.CameraPositions.Left);
		GameObject collect = Obj ("EnemiesCollector", left.transform, -3, 0, 0);
		Box (collect, new Vector3 (2, 40, 40), LimitsLayer);
		Body (collect);
		Add<EnemiesCollector> (collect);
		collector = collect.transform;

		SafeZone (Anchor ("RightAnchor", CameraAnchor.CameraPositions.Right), 12, 0, new Vector3 (20, 40, 40));
		SafeZone (Anchor ("TopAnchor", CameraAnchor.CameraPositions.Top), 0, 6, new Vector3 (60, 10, 40));
		SafeZone (Anchor ("BottomAnchor", CameraAnchor.CameraPositions.Bottom), 0, -6, new Vector3 (60, 10, 40));
	}

	static GameObject Anchor (string name, CameraAnchor.CameraPositions position)
	{
		return Comp<CameraAnchor> (name, cam, a => a.camPosition = position).gameObject;
	}

	// Shots that leave the screen end here.
	static void SafeZone (GameObject anchor, float x, float y, Vector3 size)
	{
		GameObject zone = Obj ("SafeZone", anchor.transform, x, y, 0);
		zone.tag = "SafeZone";
		Box (zone, size, LimitsLayer);
	}

	// The intro scene the run starts from (InitialSequence), the game background, the tunnel and
	// the triggers of the world loop.
	static void BuildWorld ()
	{
		GameObject init = Obj ("InitScene", null, 0, 0, 0);
		GameObject sceneBG = Obj ("SceneBG", init.transform, 0, 0, 40);
		GameObject orb = Obj ("Orb", init.transform, 3, 1, 20);
		Add<RotateInPlace> (orb, r => { r.y = 30; r.onStart = true; });
		GameObject shatter = Hidden (Obj ("OrbShatter", init.transform, 3, 1, 20));
		GameObject initFX = Hidden (Obj ("InitFX", init.transform, 0, 0, 20));
		// the ship's model for each vanity (none, then the [Vanity] order)
		string[] models = { "Shitake", "Disco", "Disguise", "Pumpkin", "Nyan", "Goldeneye" };
		GameObject[] sceneShitakes = new GameObject[models.Length];
		for (int i = 0; i < models.Length; i++)
		{
			sceneShitakes[i] = Obj (models[i], init.transform, -2, -1, 20);
			sceneShitakes[i].AddComponent<Animation> ();
		}
		// the companion equipped in the store waits beside it
		controller.sceneCompanions = new[] {
			Hidden (Obj ("MagnetBuddy", init.transform, -3, 0, 20)),
			Hidden (Obj ("SentryBuddy", init.transform, -3, -2, 20)),
		};

		GameObject gameBG = Hidden (Obj ("GameBG"));
		Add<OptimizationControl> (Obj ("Nebula", gameBG.transform, 0, 0, 60));
		Add<OptimizationControl> (Obj ("SpaceDust", gameBG.transform, 0, 0, 30));
		// hidden until InitialSequence shows them, so that their RotateInPlace starts after GameController.CheckFPS
		GameObject bgBots = Hidden (Obj ("BGBots", null, 0, 0, 50));
		for (int i = 0; i < 3; i++)
			Add<RotateInPlace> (Obj ("BGBot" + (i + 1), bgBots.transform, 6 * i - 6, 4, 0), r => { r.z = 20; r.random = true; r.onStart = true; });

		Add<InitialSequence> (controllerObj, s => {
			s.initScene = init;
			s.gameController = controller;
			s.gameCamera = gameCamera;
			s.sceneBG = sceneBG;
			s.gameBG = gameBG;
			s.sceneFlash = flash;
			s.orbShatter = shatter;
			s.orb = orb;
			s.initFX = initFX;
			s.sceneShitakes = sceneShitakes;
			s.BGBots = bgBots;
		});

		// The tunnel, and the end of the world where it waits for the camera.
		GameObject end = Obj ("TunnelEnd", null, TunnelEnd, 0, 0);
		gameCamera.tunnel = Add<TransitionTunnel> (Obj ("Tunnel", null, TunnelStart, 0, 0), t => {
			t.gameController = controller;
			t.gameCamera = cam;
			t.endPosition = end.transform;
		});

		// No more enemy packs near the end, no pack past ChallengesEndPoint; the ship reaching the
		// end sends the camera back (RepositionTrigger -> GameCamera.Reset) and the used packs to where they wait.
		GameObject endEnemies = Obj ("EndEnemies", null, TunnelEnd - 150, 0, 20);
		Box (endEnemies, new Vector3 (2, 40, 40), WorldLayer);
		Add<EndEnemies> (endEnemies, e => e.gameController = controller);
		controller.challengesEndPoint = Obj ("ChallengesEndPoint", null, TunnelEnd - 40, 0, 0).transform;
		GameObject reposition = Obj ("WorldReset", null, TunnelEnd + 80, 0, 20);
		Box (reposition, new Vector3 (200, 40, 40), WorldLayer);
		Add<RepositionTrigger> (reposition, t => t.resetObjects = new[] { cam.gameObject, challengesRoot });
	}

	#endregion

	#region helpers

	// example/Build.cs's helpers (this class's Build hides their class's name)
	static GameObject Obj (string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		return global::Build.Obj (name, parent, x, y, z);
	}

	static T Comp<T> (string name, Transform parent = null, System.Action<T> init = null) where T : Component
	{
		return global::Build.Comp (name, parent, init);
	}

	static T Add<T> (GameObject go, System.Action<T> init = null) where T : Component
	{
		return global::Build.Add (go, init);
	}

	static UILabel Label (string name, Transform parent, string text = "")
	{
		return global::Build.Label (name, parent, text);
	}

	static UICheckbox Checkbox (string name, Transform parent, GameObject receiver, string functionName)
	{
		return global::Build.Checkbox (name, parent, receiver, functionName);
	}

	static GameObject Hidden (GameObject go)
	{
		go.SetActive (false);
		return go;
	}

	// A label whose text LocalizedLabel picks by the game's language (English, Portuguese).
	static UILabel Text (string name, Transform parent, string en, string pt)
	{
		UILabel label = Label (name, parent, en);
		Add<LocalizedLabel> (label.gameObject, l => l.labelText = new[] { en, pt });
		return label;
	}

	// An NGUI button with its caption.
	static GameObject Button (string name, Transform parent, GameObject target, string function, string en, string pt)
	{
		GameObject button = global::Build.Button (name, parent, target, function);
		Text ("Label", button.transform, en, pt);
		return button;
	}

	static SphereCollider Sphere (GameObject go, float radius, int layer)
	{
		go.layer = layer;
		SphereCollider c = go.GetComponent<SphereCollider> ();
		if (c == null)
			c = go.AddComponent<SphereCollider> ();
		c.radius = radius;
		c.isTrigger = true;
		return c;
	}

	static BoxCollider Box (GameObject go, Vector3 size, int layer)
	{
		go.layer = layer;
		BoxCollider c = go.AddComponent<BoxCollider> ();
		c.size = size;
		c.isTrigger = true;
		return c;
	}

	static void Body (GameObject go)
	{
		Rigidbody body = go.AddComponent<Rigidbody> ();
		body.isKinematic = true;
		body.useGravity = false;
	}

	// An effect prefab, instanced by CFX_SpawnSystem.
	static GameObject Prefab (string name)
	{
		return Obj (name, prefabs.transform);
	}

	static GameObject[] Prefabs (string name, int count)
	{
		GameObject[] fx = new GameObject[count];
		for (int i = 0; i < count; i++)
			fx[i] = Prefab (name + (i + 1));
		return fx;
	}

	static Material Mat (string name)
	{
		Material m = new Material (Shader.Find ("Diffuse"));
		m.name = name;
		return m;
	}

	static LayerMask Mask (int layer)
	{
		return 1 << layer;
	}

	#endregion
}
