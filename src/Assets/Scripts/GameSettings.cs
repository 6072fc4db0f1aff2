using UnityEngine;

public class GameSettings: MonoBehaviour 
{
	/// <summary>
	/// Holds the requested level between scenes: LoadNewLevel sets it, and getLevelToLoad returns
	/// it as an int after the scene switch.
	/// </summary>
	Levels levelToLoad;

	private bool willRetry;
	private bool sessionStart;

	public int gamesThisSession;
	
    public int bestScore;
    public int spaceExplored;
    public int coinsCollected;
    public int enemiesDefeated;
    public float journeyTime;
    public int gamesPlayed;
    public int firstLoad;
    public int currentLevel ;
    public int maxLevel = 10;
    
    public string[] levelLabels;
    public string [] levelLabelsPT;
    
    public bool menuOpened;
    
    public int language;
    
    public int isTutorial;
	
	public int plasmaTimes;
	public int laserTimes;
	public int shockTimes;
	public int hitTimes;
	
	public bool lowEndMachine;
	
	public void CheckInternalMusic (string msg)
	{
		AudioManager.CheckMusicState();
	}
	
    /// <summary>
    /// Clears only the in-memory stats; the weapon counters and the tutorial flag are left as they
    /// are, and stored PlayerPrefs keep their old values until the next Save writes these zeros.
    /// </summary>
    public void ErasePlayerData ()
    {
        bestScore = 0;
        spaceExplored = 0;
        coinsCollected = 0;
        enemiesDefeated = 0;
        journeyTime = 0;
        gamesPlayed = 0;
        currentLevel = 0;

		// BroadcastMessage reaches this object and its children; DontRequireReceiver keeps objects
		// without a Delete method from raising errors.
		BroadcastMessage("Delete" , SendMessageOptions.DontRequireReceiver);
    }

    public void Load ()
    {
    	gamesThisSession = 0;

		// In the editor nothing is read, so fields keep their inspector values, but
		// gamesThisSession has already been reset.
		if (Application.isEditor) return;

        Debug.Log("LOAD 1");
        bestScore = PlayerPrefs.GetInt("BestScore", 0);
        spaceExplored = PlayerPrefs.GetInt("SpaceExplored", 0);
        coinsCollected = PlayerPrefs.GetInt("CoinsCollected", 0);
        enemiesDefeated = PlayerPrefs.GetInt("EnemiesDefeated", 0);
        journeyTime = PlayerPrefs.GetFloat("JourneyTime", 0);
        gamesPlayed = PlayerPrefs.GetInt("GamesPlayed", 0);
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 0);
        // A missing Tutorial key reads as 1, so a fresh install starts with the tutorial on.
        isTutorial = PlayerPrefs.GetInt("Tutorial", 1); 
        
        plasmaTimes = PlayerPrefs.GetInt("PlasmaTimes", 0); 
		laserTimes = PlayerPrefs.GetInt("LaserTimes", 0); 
		shockTimes = PlayerPrefs.GetInt("ShockTimes", 0); 
		hitTimes = PlayerPrefs.GetInt("HitTimes", 0); 
     
        // Sent only after every field is read, so LoadInfo receivers see the loaded values.
        BroadcastMessage("LoadInfo" , SendMessageOptions.DontRequireReceiver);
    
        // While the tutorial flag is 1, all stored keys are erased after reading, so the values
        // stay in memory but are gone from storage until Save runs.
        if(isTutorial == 1)	PlayerPrefs.DeleteAll();
    }

    public void Save ()
    {
		// Writes the same keys that Load reads; gamesThisSession, language and maxLevel are not
		// stored.
		if (Application.isEditor) return;

        PlayerPrefs.SetInt("BestScore", bestScore);
        PlayerPrefs.SetInt("SpaceExplored", spaceExplored);
        PlayerPrefs.SetInt("CoinsCollected", coinsCollected);
        PlayerPrefs.SetInt("EnemiesDefeated", enemiesDefeated);
        PlayerPrefs.SetFloat("JourneyTime", journeyTime);
        PlayerPrefs.SetInt("GamesPlayed", gamesPlayed);
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        PlayerPrefs.SetInt("Tutorial", isTutorial);
        
        PlayerPrefs.SetInt("PlasmaTimes", plasmaTimes);
		PlayerPrefs.SetInt("LaserTimes", laserTimes);
		PlayerPrefs.SetInt("ShockTimes", shockTimes);
		PlayerPrefs.SetInt("HitTimes", hitTimes);
        
        BroadcastMessage("SaveInfo" , SendMessageOptions.DontRequireReceiver);
    }

    void OnApplicationQuit ()
    {
        Save();
    }

    void OnApplicationPause (bool pausing)
    {
		// Saving on pause as well as on quit keeps progress when the app is sent to the
		// background.
		if (pausing)
        {
            Save();
        }
    }
    
    public void LevelUp ()
    {
    	currentLevel ++;
    	// Clamps at maxLevel: with the default of 10, a call at 9 gives 10, and later calls stay
    	// at 10.
    	if(currentLevel >= maxLevel)
    		currentLevel=maxLevel;
    }
    
	void Awake ()
	{
		// Keeps this object alive across scene loads, so the settings outlive each scene.
		DontDestroyOnLoad(gameObject);

        if(Application.systemLanguage == SystemLanguage.Portuguese)
        {
        	// Language 1 for Portuguese and 0 for any other system language.
        	language = 1;
        }
        else
        {
        	language = 0;
        }

		PlaynomicsPlugin.PlaynomicsInternal.instance.startPlaynomics(0L /* PLAYNOMICS_APP_ID */);

		PlaynomicsPlugin.PlaynomicsInternal.instance.userInfo(null ,null ,null ,null ,null ,null ,null);
	}
	
	public void LoadNewLevel (Levels level)
	{ 
	    // sessionStart is true only when the call comes from the scene at build index 0.
	    if (Application.loadedLevel == 0)
		{
            sessionStart = true;
        } 
        else 
        {
            sessionStart = false;
        }    

		levelToLoad = level;
		// Build index 1 is loaded for every level; the scene reached there reads getLevelToLoad to
		// know which one.
		Application.LoadLevel(1);
	}
	
	public int getLevelToLoad (){	return (int) levelToLoad;	}
	
	public bool IsSessionStart (){    return sessionStart;    }

    public void SetRetryState (bool on)
    {
        willRetry = on;
    }

    public bool WillRetry ()
    {
        return willRetry;
    }
}
