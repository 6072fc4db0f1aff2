/*
 * Runs one camera-bound enemy through a single attack. Activate parents the freak to gameCamera
 * and slides it sideways to the attack x. ChaseAndShoot then charges, fires laserGun and sweeps
 * the freak vertically by moveDistance while shots spawn. Deactivate moves it out to outPosition's
 * height and counts a death. DeathCount is the one tally point, reached by that exit, by
 * TrashCollect, or by a DeathCount(true) kill that halts the tweens, coroutines, sound and
 * effects. When the limit is reached, the pack deactivates and may stop challenges on
 * gameController.
 */
using UnityEngine;
using System.Collections;

public class LaserFreak : MonoBehaviour {

    public GameController gameController;
    public Transform gameCamera;
    public Transform playerTransform;
    public Transform attackPosition;
    public Transform movePosition;
    public Transform outPosition;
    private float attackDistance;
    /// <summary>
    /// Vertical offset of each sweep, taken from movePosition's local y and added to the freak's
    /// current y in ChaseAndShoot.
    /// </summary>
    private float moveDistance;
    public bool moveDown;
    public GameObject laserFreak;
    public GameObject laserGun;
    private Animation laserAnimation;
    public int timesToChase = 3;

    public float moveTime;
    public float chaseTime;
    public float delayBetweenChases;
    public float shootingDelay;

    private int chases;
    public int deathCount;
    /// <summary>
    /// Deaths needed before the pack deactivates; IncreaseDeathCount can raise it, and OnEnable and
    /// DeathCount drop it back to originalDeathCount.
    /// </summary>
    public int maxDeathCount; 
    public GameObject deathCounter;
    private int originalDeathCount;

    /// <summary>
    /// Set by DumbDown; the shot then fires only when Random.value exceeds 0.3, about 70% of
    /// attacks.
    /// </summary>
    private bool dummy;

    /// <summary>
    /// Allows ActivateChallenges(false) at most once until Activate or OnEnable sets it again.
    /// </summary>
    public bool challengeReset;

    public bool outDown;
    private float moveOutTime;

    public GameObject chargeFX;
    public GameObject shootingFX;
    private GameObject chargeFXObj;
    private GameObject shootingFxObj;


	// Use this for initialization
    void Start()
    {
        // Overrides any inspector value, so the base limit is one death.
        maxDeathCount = 1;
        originalDeathCount = maxDeathCount;
        GetComponent<ArcadePack>().DeactivateArcade();
    }

    /// <summary>
    /// Each enable sets challengeReset again, clears the tally and drops a raised limit back to the
    /// base.
    /// </summary>
    void OnEnable()
    {
        challengeReset = true;
        deathCount = 0;
        if (maxDeathCount != originalDeathCount)
        {
            maxDeathCount = originalDeathCount;
        }
    }

    void Activate()
    {
        challengeReset = true;
        deathCount = 0;
        chases = 0;

        moveOutTime = 1.5f;

        if (GetComponent<ArcadePack>().nextPack != null)
        {
            moveOutTime = 1.5f;
        }

        // If movePosition lies below the freak's current height, the sweep goes downward, which
        // outDown records.
        moveDistance = movePosition.localPosition.y;
        attackDistance = Mathf.Abs(attackPosition.localPosition.z);

        if (moveDistance < laserFreak.transform.localPosition.y)
        {
            outDown = true;
        }

        // Shots spawn at the freak itself and fire for 0.3 s less than the sweep, so moveTime 2
        // gives 1.7 s of fire.
        laserGun.GetComponent<GunConfig>().shootingPosition = laserFreak.transform;

        laserGun.GetComponent<LaserGun>().shootingTime = moveTime - .3f;

        //Acquire Laser's Animation Controller

        laserAnimation = laserFreak.transform.Find("Graphic").GetComponent<Animation>();
        laserAnimation.Play();


        //Make the Laser Freak Part of the Camera
        laserFreak.transform.parent = gameCamera;

        GetComponent<ArcadePack>().Reset();

        // The entry tween runs in a coroutine so the attack can wait for it.
        StartCoroutine(GetIntoScreenAndStart());
    }

    /// <summary>
    /// Slides in on local x over chaseTime, then attacks only if the freak was not killed
    /// meanwhile; the string form of StartCoroutine lets DeathCount and Deactivate stop the attack
    /// by name.
    /// </summary>
    IEnumerator GetIntoScreenAndStart()
    {
        iTween.MoveTo(laserFreak, iTween.Hash(
            "x", attackPosition.localPosition.x,
            "islocal", true,
            "time", chaseTime
            ));
        yield return new WaitForSeconds(chaseTime);

        if (deathCount < maxDeathCount)
        {
            StartCoroutine("ChaseAndShoot");
        }


    }
    void DumbDown()
    {
        dummy = true;
    }

    IEnumerator ChaseAndShoot()
    {
        Debug.Log("CHASE AND SHOOT");
        // Waits shootingDelay minus 0.5 s, then charges for 0.7 s; with shootingDelay 1.5 the shot
        // comes 1.7 s after arrival.
        yield return new WaitForSeconds(shootingDelay - .5f);
        laserAnimation.CrossFade("laserfreak_charge");

        chargeFXObj = CFX_SpawnSystem.GetNextObject(chargeFX, true);
        chargeFXObj.transform.position = laserFreak.transform.position;
        // Parenting keeps the pooled effect on the freak as it moves.
        chargeFXObj.transform.parent = laserFreak.transform;

        AudioManager.PlayFoley(21);
		yield return new WaitForSeconds(.7f);


        AudioManager.PlayFoley(22);
        chargeFXObj.SetActive(false);
        shootingFxObj = CFX_SpawnSystem.GetNextObject(shootingFX, true);
        shootingFxObj.transform.position = laserFreak.transform.position;
        shootingFxObj.transform.parent = laserFreak.transform;
        laserAnimation.CrossFade("laserfreak_shoot");
        if (dummy)
        {
            if (Random.value > .3f)
            {
                // LaserGun ignores Fire while a burst is already running.
                laserGun.BroadcastMessage("Fire", null, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            laserGun.BroadcastMessage("Fire", null, SendMessageOptions.DontRequireReceiver);
        }

        yield return new WaitForSeconds(.5f);

        AudioManager.StopFoley(22);

        // Relative to the current height: at y 2 with moveDistance -4 the freak ends at -2, moving
        // linearly over moveTime while the gun keeps emitting.
        iTween.MoveTo(laserFreak, iTween.Hash(
            "y", laserFreak.transform.localPosition.y + moveDistance,
            "islocal", true,
            "time", moveTime,
            "easetype", iTween.EaseType.linear
            ));

        yield return new WaitForSeconds(moveTime);

        shootingFxObj.SetActive(false);
        laserAnimation.CrossFade("laserfreak_shoot_end");
        laserAnimation.CrossFadeQueued("laserfreak_idle");

        // The normal exit also counts as one death, through Deactivate.
        StartCoroutine("Deactivate");



    }

    /// <summary>
    /// self true means killed in place: motion, attack, sound and effects stop and the gun is
    /// reset, without moving out. Each call adds one death and forwards it to deathCounter as a
    /// non-self death.
    /// </summary>
    void DeathCount(bool self)
    {
        deathCount++;
        if (deathCounter != null)
        {
            deathCounter.SendMessage("DeathCount", false, SendMessageOptions.DontRequireReceiver);
        }

        if (self)
        {        
            if (laserAnimation != null)
            {
                laserAnimation.Stop();
            }


            iTween.Stop(laserFreak);
            StopCoroutine("ChaseAndShoot");
            StopCoroutine("Deactivate");
            AudioManager.StopFoley(22);

            if (shootingFxObj != null)
            {
                shootingFxObj.SetActive(false);
            }
            if (chargeFXObj != null)
            {
                chargeFXObj.SetActive(false);
            }

            laserGun.BroadcastMessage("Reset", null, SendMessageOptions.DontRequireReceiver);
        }
        if (deathCount >= maxDeathCount)
        {

            if (maxDeathCount != originalDeathCount)
            {
                maxDeathCount = originalDeathCount;
            }
            Debug.Log("MAXCOUNT: " + laserFreak.name +" CAN RESET: "+challengeReset);
            // SwitchDeathCounter clears this flag, so a pack that forwards its deaths does not
            // stop challenges itself.
            if (challengeReset)
            {
                challengeReset = false;
                gameController.ActivateChallenges(false);
            }
            GetComponent<ArcadePack>().DeactivateArcade();
        }
    }

    /// <summary>
    /// Counts a death without the kill cleanup.
    /// </summary>
    void TrashCollect()
    {
        DeathCount(false);
    }

    /// <summary>
    /// Stops the attack and hides both effects, then moves out over moveOutTime. It waits just past
    /// that duration before resetting the freak and counting the death.
    /// </summary>
    IEnumerator Deactivate()
    {
        StopCoroutine("ChaseAndShoot");

        if (shootingFxObj != null)
        {
            shootingFxObj.SetActive(false);
        }
        if (chargeFXObj != null)
        {
            chargeFXObj.SetActive(false);
        }

        iTween.MoveTo(laserFreak, iTween.Hash(
            "y", outPosition.localPosition.y,
            "islocal", true,
            "time", moveOutTime,
            "easetype", iTween.EaseType.linear
            ));
        yield return new WaitForSeconds(moveOutTime + .01f);

        laserFreak.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);

        DeathCount(false);
    }

    /// <summary>
    /// Hands later deaths to nextPack: its limit grows by this pack's maxDeathCount, and each
    /// DeathCount here is forwarded to it.
    /// </summary>
    void SwitchDeathCounter(GameObject nextPack)
    {
        challengeReset = false;
        deathCounter = nextPack;
        deathCounter.SendMessage("IncreaseDeathCount", maxDeathCount, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// A base limit of 1 raised by a forwarding pack of limit 1 becomes 2, so deaths from both
    /// packs are needed.
    /// </summary>
    void IncreaseDeathCount(int moreDeaths)
    {
        maxDeathCount += moreDeaths;
    }
}
