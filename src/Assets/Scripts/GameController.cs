/*
 * Runs one play session. Start pulls missions and the store from the tagged GameSettings object,
 * resets the run counters and then either shows the main menu or, after Retry, restarts straight
 * into play. StartGame turns on the camera, HUD, player and companion. From then on FixedUpdate
 * turns camera x into distance, score and difficulty, and loads a new challenge pack whenever the
 * camera passes challengeDistance. Packs are drawn per container by weighted chance, then filtered
 * by fit, screen position, enemy permission and difficulty. EndGame adds the run's totals to
 * GameSettings and the store, saves and shows the end screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{	
	/// <summary>
	/// One-based level: FixedUpdate reads difficultyDistances[difficulty - 1], and packs are kept
	/// only if their compatibleDifficulties list this value.
	/// </summary>
	public int difficulty = 1;
	
	public bool debugMode;
    
	GameSettings gameSettings;
	MissionsManager missions;
	StoreManager store;
	GUIController gui;
	public HudController hud;
	public GameCamera gameCamera;
    public PlayerControl player;
	public SpecialPowersManager specialPowersManager;
	
	public Transform challengePosition;
	public Transform challengesEndPoint;
	
	public GameObject[] companions;
	public GameObject[] sceneCompanions;
	
	/// <summary>
	/// Index into companions and sceneCompanions of the equipped companion, or -1 for none; Start
	/// and StartGame skip activation when it is negative.
	/// </summary>
	int activeCompanion = -1;
	
	/// <summary>
	/// Set once a Return press has toggled pause, so OnGUI does not toggle it back in the same
	/// frame; OnGUI clears it at its end.
	/// </summary>
	public bool pauseCalled;
	public bool paused;
	
	public int coinsCollected;
	public int rubiesCollected;
	[HideInInspector]public bool doubleCoins;
	public int kills;
	
	[HideInInspector]public bool headStartON;
	
	private bool gameEnded;
	
	private int distanceBase;
    public int distanceRan;
	
	public int score;
	
	public int scoreMultiplier;
	public int multiplierKillCount;
	public int [] maxMultipliers;
	
	//MAIN OBJECT HOLDING ALL CHALLENGES
	public Transform[] challengesContainers;
	
	bool isTutorial;
	int activeTutorialChallenge;
	public Transform[] tutorialChallenges;

	/// <summary>
	/// Percent weight for each entry of challengesContainers, by the same index; Start logs an
	/// error unless the weights add to 100.
	/// </summary>
	public float[] challengesChances;
	private float[] challengesChancesRanges;

	public int crystalIndex;

	Transform activePath;
	[HideInInspector]public Transform activePack;
	[HideInInspector]public Transform lastActivePack;

	private float challengeDistance;
	private bool challengeOn;
	private bool canLoadChallenges;
	/// <summary>
	/// Enemy packs are left out of the pick while this is false; only ActivateChallenges(true) sets
	/// it.
	/// </summary>
	private bool canLoadEnemies;
	private bool transitioning;
	/// <summary>
	/// True while the current pack is an enemy pack, which stops FixedUpdate from triggering the
	/// next load by distance.
	/// </summary>
	private bool enemyPack;
	
	public float[] difficultyDistances;
	public float[] gameSpeeds;
	public int activeGameSpeed;

	int debugCounter;

	private bool gameCenterStarted;
	
	public GameObject challengeCompletePopup;
	
	public float gameTime = 0f;
	
	public DoubleCoin doubleCoin;
	
	public int[] gameMusics;
	
	void Awake () 
    {
        paused = true;
    }



    /// <summary>
    /// Waits 0.5 s, then averages timeScale/deltaTime over about 0.5 s of frames. An average of 30
    /// fps or less marks the machine as low end and sets quality level 0; anything higher sets
    /// level 2.
    /// </summary>
    IEnumerator CheckFPS ()
    {	
    	yield return new WaitForSeconds (0.5f);
    	
    	 float accum = 0;
    float frames = 0;

float _fps;
float timeleft = 0.5f;

    while (timeleft > 0) {
    timeleft -= Time.deltaTime;
    accum += Time.timeScale / Time.deltaTime;
    ++frames;
    yield return null;
    }

        _fps = accum/frames;

    Debug.Log ("FPS: " + _fps);

		if (_fps <= 30) {
			gameSettings.lowEndMachine = true;
			QualitySettings.SetQualityLevel (0);
		} else {
			gameSettings.lowEndMachine = false;
			QualitySettings.SetQualityLevel (2);
		}
    }
    
	void Start () 
	{	
		StartCoroutine (CheckFPS());

		if(debugMode)
			AudioManager.Init();

		AudioManager.PlayLoopFoley(25);

		AudioManager.PlayMusic(0);

		gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();		
		
		if(!gameCenterStarted)
		{
			gameCenterStarted = true;
		}
		
		missions = gameSettings.transform.Find("[Missions]").GetComponent<MissionsManager>();
		missions.hudController = hud;
		
		store = gameSettings.transform.Find("[Store]").GetComponent<StoreManager>();
		activeCompanion = store.companionItems.GetEquippedCompanion();
		if(activeCompanion >= 0)	sceneCompanions[activeCompanion].SetActive(true);
		gui = GetComponent<GUIController>();

		float totalChance = 0;
		foreach(float chance in challengesChances)
		{
			totalChance += chance;	
		}
		if(totalChance!=100)	Debug.LogError("Chances must add 100% !");
		distanceBase= 0 ;
		score= 0;
		scoreMultiplier = 1;
		coinsCollected=0;
		kills=0;
		activeGameSpeed = 0;
		headStartON =false;
		gameEnded = true;
		
		gameTime = 0;

		if(gameSettings.isTutorial > 0)
		{
			isTutorial = true;		
		}
		else
		{
			isTutorial = false;
		}
		activeTutorialChallenge = 0;
		
		CreateChances();
		
		missions.ClearOneShotMissions();
		
		// Retry and BackToMenu both reload this same level; the retry flag set before the reload
		// decides here whether play restarts at once or the main menu appears.
		if(gameSettings.WillRetry())
        {            
            RestartGame();
        }
        else
        {
        	gui.LoadGUI(GUIPanels.MAIN);	
        } 
        
					
	}
	
	public void StartGame () 
	{
		doubleCoin.CheckForGolden();
		
		gameCamera.ActivateGameCamera(gameSpeeds[activeGameSpeed]);
			
		gui.LoadGUI(GUIPanels.HUD);
		
		hud.ShowNormalHUD();
		
		player.ActivatePlayer();
		
		if(activeCompanion >= 0)
		{
			companions[activeCompanion].SetActive(true);
			companions[activeCompanion].SendMessage("Activate");
		}
		
		paused = false;
		gameEnded = false;

		StartCoroutine ("ListenForPause");
	}
	
	IEnumerator ListenForPause ()
	{
		
		while (true)
		{

			if (Input.GetKeyDown (KeyCode.Return))	{ PauseGame(); pauseCalled = true; }


			// WaitForSeconds runs on scaled time, so once PauseGame sets timeScale to 0 this loop
			// stops resuming; unpausing with Return is then handled in OnGUI.
			yield return new WaitForSeconds(0.002f);
		}
	}

	void OnApplicationFocus( bool _focus )
	{
		if(!_focus && !paused && !debugMode)
		{
			PauseGame();
		}
	}
	public void StartFromController()
	{
		GetComponent<InitialSequence>().StartScene(false);
	}
	
	private void RestartGame()
	{					
		GetComponent<InitialSequence>().StartScene(true);
	}
	public void EndGame () 
	{
		if(gameSettings.isTutorial > 0)
			gameSettings.isTutorial = 0;

		Screen.showCursor = true;

		StopCoroutine("ListenForPause");

		missions.PlayerProcceededOnMission("lostMission");

		AudioManager.SetMusicVolume(0.3f);

		if(gameSettings.bestScore < score)
		{
			gameSettings.bestScore = score;
		}
		
		// Run totals are added onto the saved lifetime totals before Save. Coins go both to the
		// coinsCollected statistic and, through IncreaseMoney, to the spendable balance.
		gameSettings.coinsCollected += coinsCollected;
		
		store.IncreaseRuby(rubiesCollected);

		gameSettings.enemiesDefeated += kills;		
		
		gameSettings.gamesPlayed++;
		
		gameSettings.journeyTime += Mathf.Round(gameTime);
		
		store.IncreaseMoney(coinsCollected);
		
		gameSettings.Save();
		
		gameEnded = true;

		paused = true;
		
        player.paralyse();

		StartCoroutine ("DoEndSequence");

	}
	
	IEnumerator DoEndSequence ()
	{
		yield return new WaitForSeconds(1.2f);
		
		gameCamera.SetCameraSpeed(0.0f,1.0f,0.0f,true);
		
		NoMoreChallenges(true);
		
        gui.LoadGUI(GUIPanels.END);
	}
	
	public void Retry ()
	{
		gameSettings.SetRetryState(true);

		gameSettings.LoadNewLevel(Levels.Game);
	}
	
	public void PauseGame ()
	{
		paused = !paused;
		pauseCalled = false;
		
		if(paused)
		{
			Screen.showCursor = true;
			
			hud.ShowPauseMenu();
		    player.paralyse();

		    AudioManager.SetMusicVolume(0.5f);
		    

			// A timeScale of 0 also halts FixedUpdate and scaled waits, so challenge loading and
			// scoring freeze until the game is unpaused.
			Time.timeScale = 0f;
		}
		else
		{
			Screen.showCursor = false;
			
			hud.HidePauseMenu();

		    player.free();

		    AudioManager.SetMusicVolume(1f);

		    Time.timeScale = 1f;
		}
	}
	
    void BackToMenu ()
    {
        gameSettings.SetRetryState(false);

        gameSettings.LoadNewLevel(Levels.Game);
    }
	
	/// <summary>
	/// Turns the percent weights into consecutive inclusive bands: weights 50, 30, 20 give 0–49,
	/// 50–79 and 80–99. Any end equal to 99 is widened to 100, so a roll of exactly 100 still lands
	/// in a band.
	/// </summary>
	void CreateChances ()
	{
		challengesChancesRanges = new float[challengesChances.Length*2];
        float lastValue = 0;
        int lastIndex = 0;
        int actualIndex = 0;
        foreach (float _chance in challengesChances)
        {   
			challengesChancesRanges[actualIndex] = lastValue;
            lastValue = lastValue+challengesChances[lastIndex] - 1;
            if(lastValue == 99)
            lastValue = 100;
            challengesChancesRanges[actualIndex+1] = lastValue;

            lastValue++;

            lastIndex++;
            actualIndex+=2;
         }
	}
	
	/// <summary>
	/// Picks and places the next challenge pack. When nothing is picked, it sets challengeDistance
	/// only 2 units ahead of the camera, so FixedUpdate tries again shortly after.
	/// </summary>
	public void LoadRandomChallenge()
    {
        //DISCARD IF ON MENU
        if (!canLoadChallenges || challengesContainers.Length < 1 || paused || challengeOn)
            return;
			
		debugCounter ++;
		
		Debug.Log("LOAD RANDOM CHALLENGE : " + debugCounter);

        Transform nextPack = null;
        
        int relativeIndex = -1;
        
        float randVal = Random.value * 100;
        
        int challengesChancesRangesIndex = 0;
        foreach(float _val in challengesChances)
        {
       	    	
       	    // A roll matches a band if it lies in [start, end + 1), so a roll of 49.7 falls into
       	    // the 0–49 band. The pair offset 2k minus half of itself gives the chance index k; for
       	    // example, offset 2 gives 1.
       	    if(randVal >= challengesChancesRanges[challengesChancesRangesIndex] && randVal < challengesChancesRanges[challengesChancesRangesIndex+1] + 1)
            	relativeIndex = (challengesChancesRangesIndex) - (challengesChancesRangesIndex)/2;
            
            challengesChancesRangesIndex+=2;
        }
       
       	if(relativeIndex == -1)
       	{
       		challengeDistance = (gameCamera.transform.position.x + 2);
		    if (!challengeOn)
			    challengeOn = true;
			    
			enemyPack = false;
       		return;
       	}
       
        if (relativeIndex==crystalIndex && specialPowersManager.hasPower)
        {
       		challengeDistance = (gameCamera.transform.position.x + 2);
		    if (!challengeOn)
			    challengeOn = true;
			
			enemyPack = false;
            return;
        }

		if(!isTutorial)
		{
			
        float availableDistance = (challengesEndPoint.position.x - challengePosition.position.x);
            
        ArrayList validPacksArray = new ArrayList();

        foreach (Transform packInContainer in challengesContainers[relativeIndex])
        {
            float packDistance = packInContainer.gameObject.GetComponent<ArcadePack>().GetChallengeDistance();
            
            if (packDistance <= availableDistance && packInContainer != lastActivePack)
            {
            	bool isAvailable = false;
            	// Left screen edge at depth 20 in world space. A regular pack qualifies once its
            	// EndPos child is left of this edge, an enemy pack once its own origin is, so a
            	// pack still in view is not reused.
            	Vector3 leftCameraPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight/2, 20));
            	
            	ArcadePack aPack = packInContainer.gameObject.GetComponent<ArcadePack>();
            	
            	if(!aPack.enemyPack)
            	{
            		if(packInContainer.Find("EndPos").position.x < leftCameraPoint.x)	isAvailable = true;
            	}
            	else
            	{
            		if(packInContainer.position.x < leftCameraPoint.x)	isAvailable = true;
            	}
            	
            	if(aPack.enemyPack && !canLoadEnemies) isAvailable = false;
            	
            	bool isValidForDifficulty = false;
            	for(int i = 0; i < aPack.compatibleDifficulties.Length; i++)
            		if(aPack.compatibleDifficulties[i] == difficulty) isValidForDifficulty = true;
            	
            	if(isAvailable && isValidForDifficulty) validPacksArray.Add(packInContainer);
            }
        }

		if(validPacksArray.Count < 1)
		{
       		challengeDistance = (gameCamera.transform.position.x + 2);
		    if (!challengeOn)
			    challengeOn = true;
			    
			enemyPack = false;
       		return;
		}
		
        // With three packs, Random.value*2 is rounded: index 0 below about 0.25, index 1 up to
        // about 0.75, and index 2 above that.
        int randomIndex = (int) Mathf.Round(Random.value * (validPacksArray.Count-1));
        
        activePack = (Transform) validPacksArray[randomIndex];
        
        lastActivePack = activePack;
		}
		else
		{
			activePack = tutorialChallenges[activeTutorialChallenge];
			activeTutorialChallenge ++;
			
			if(activeTutorialChallenge >= tutorialChallenges.Length)
				isTutorial = false;
		}

        //ADVANCE MAIN PATH TO NEXT SCROLLABLE POINT
        challengeDistance = (gameCamera.transform.position.x + activePack.gameObject.GetComponent<ArcadePack>().GetChallengeDistance ());
        
        // Enemy packs stop distance-based loading: FixedUpdate ignores challengeDistance while
        // enemyPack is set, and NoMoreChallenges(false) below also blocks loading until
        // ActivateChallenges is called.
        if(activePack.gameObject.GetComponent<ArcadePack>().enemyPack)
        {
        	enemyPack = true;
        }
        else
        {
        	enemyPack = false;
        }
		
		activePack.gameObject.SetActive(true);

        //PREPARE NEXT PACK
        if (activePack.GetComponent<ArcadePack>().nextPack != null)
        {
       		nextPack = activePack.GetComponent<ArcadePack>().nextPack.transform;
       		nextPack.gameObject.SetActive(true);
       		
       		nextPack.gameObject.GetComponent<ArcadePack>().ActivateArcade(challengePosition);
        }
        
        activePack.gameObject.GetComponent<ArcadePack>().ActivateArcade(challengePosition);
        
        if (!challengeOn)
            challengeOn = true;
            
        if(enemyPack)
        	NoMoreChallenges(false);
    }

	void FixedUpdate ()
	{
		// challengeOn is cleared before the call so that the challengeOn guard in
		// LoadRandomChallenge does not reject it.
		if (challengeOn && !enemyPack)
		{
			if (gameCamera.transform.position.x >= challengeDistance)
			{
				challengeOn = false;
				LoadRandomChallenge();
			}
		}
		
		if (!gameEnded && !paused)
		{				
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so gameTime advances by
			// that step on each call.
			gameTime += Time.deltaTime;
			
			distanceRan = (distanceBase + (int)gameCamera.transform.position.x);
           
           // One point per unit of distance and per kill, times the multiplier: 500 units and 20
           // kills at x3 give 1560.
           score =  Mathf.RoundToInt(( distanceRan + kills) * scoreMultiplier);
           
           
           // Difficulty rises by at most one per step and stops at difficultyDistances.Length - 1.
           // With thresholds 100, 300, 600, 1000 it reaches 2 past 100 and 3 past 300, then stays
           // at 3.
           if(difficultyDistances.Length > 0 && distanceRan > difficultyDistances[difficulty - 1] && difficulty < difficultyDistances.Length - 1)
           {
           		difficulty ++;
           }
		}
	}
	
	public void ActivateDoubleCoin ()
	{
		doubleCoins = true;
	}
	
	public void CollectCoin (int coinVal)
	{
		int coinMultiplier = 1;
		
		if(doubleCoins)
		{
			coinMultiplier = 2;
		}
		
		coinsCollected += (coinVal * coinMultiplier);
		
		missions.PlayerProcceededOnMission("coins");
	}
	
	public void CollectRubies (int rubies)
	{
		rubiesCollected += rubies;
	}
	
	public void ResetGameSpeed ()
	{
		gameCamera.SetCameraSpeed(gameSpeeds[0],1,0,true);
	}

	public void ActivateChallenges(bool fromTunnel)
	{
		// Ordinary requests are ignored during a tunnel transition; only the tunnel's own call
		// ends it, and that call also re-enables enemy packs.
		if (!fromTunnel && transitioning)
		{
            return;
        }
		
		if(fromTunnel)
		{
			transitioning = false;
			canLoadEnemies = true;
		}
		
		canLoadChallenges = true;
		LoadRandomChallenge();
	}
	
	public void NoMoreChallenges (bool isTunnel)
	{
		challengeOn = false;
		canLoadChallenges = false;
		
		if(isTunnel)
			transitioning = true;
	}
	
	public void NoMoreEnemies()
	{
		canLoadEnemies = false;	
	}
	
	public void DeactivateEnemyPack()
	{	
		if(activePack == null)	return;
		
		if(activePack.GetComponent<ArcadePack>().enemyPack)
		{
			activePack.gameObject.SendMessage("Deactivate",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void IncreaseDistanceBase (float distance)
	{
		distanceBase += (int)distance;
	}
	
  	public void IncreaseKills (string enemyType)
	{
		kills ++;

		multiplierKillCount++;
		
		switch (enemyType)
		{
			case "Bot":
				missions.PlayerProcceededOnMission("botKill");
				break;
			case "Death_Claw":
				missions.PlayerProcceededOnMission("deathClawKill");
				break;
			case "LaserFreak":
				missions.PlayerProcceededOnMission("laserKill");
				break;
		}
		
		// The counter must pass 10, so each multiplier step takes 11 kills; the multiplier is
		// capped at maxMultipliers for the current level.
		if(multiplierKillCount > 10)
		{
			multiplierKillCount = 0;
			
			scoreMultiplier ++;
			
			if(scoreMultiplier >= maxMultipliers[gameSettings.currentLevel])
				scoreMultiplier = maxMultipliers[gameSettings.currentLevel];

			hud.UpdateScoreMultipliers();
		}


			
		missions.PlayerProcceededOnMission("killing");

	}

	public void FullMultiplier ()
	{
		scoreMultiplier = maxMultipliers[gameSettings.currentLevel];
		hud.UpdateScoreMultipliers();
	}

	void OnGUI ()
	{
		// Handles Return while paused, when ListenForPause is stalled by a timeScale of 0.
		// pauseCalled blocks a second toggle in the same frame and is cleared on every OnGUI call.
		if (!gameEnded && paused && !pauseCalled && Input.GetKeyDown(KeyCode.Return))
		{
			pauseCalled = true;
			PauseGame();
		}
		pauseCalled = false;
	}
}
