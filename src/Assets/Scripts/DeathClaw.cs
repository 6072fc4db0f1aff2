/*
 * Drives a claw that chases the player along x and counts deaths for an arcade pack. Activate
 * resets state, parents the claw to the camera and starts the ChasePlayer coroutine, which steers
 * and sets the speed from the x gap to the player. DeathCount, called directly or through
 * TrashCollect, stops the chase on the claw's own death and relays counts to another pack set by
 * SwitchDeathCounter. Reaching maxDeathCount calls ResetSystem, which deactivates the arcade.
 */
using UnityEngine;
using System.Collections;

public class DeathClaw : MonoBehaviour {
	
	public Transform gameCamera;
	public Transform playerTransform;
	
	public GameController gameController;
	
	public GameObject deathClaw;
	private Animation clawAnimation;

	public float chaseSpeed;
	/// <summary>
	/// Baseline captured in Awake; the chase overwrites chaseSpeed, and Activate restores it from
	/// here.
	/// </summary>
	private float originalSpeed;
	public float maxChaseSpeed;
	
	Vector3 fwd;
	
	private float distanceFromPlayer;
	
	public bool chasePlayer;
	
	private int deathCount;
	
	public bool challengeReset;
	
	public int maxDeathCount;
	
	private GameObject deathCounter;
	
	// Use this for initialization
	void Awake () {
		
		originalSpeed = chaseSpeed;
		
		clawAnimation = deathClaw.transform.Find("Graphic").GetComponent<Animation>();
		
		GetComponent<ArcadePack>().DeactivateArcade();
	}
	
	void OnEnable()
	{
		challengeReset = true;
		deathCount = 0;
		deathCounter = null;
	}
	
	void Activate()
	{
		chaseSpeed = originalSpeed;
		
		deathCount = 0;
		
		challengeReset = true;
		
		clawAnimation.Play("grip_idle");
		
		deathClaw.transform.parent = gameCamera;
		
		chasePlayer = true;
		
		StartCoroutine("ChasePlayer");
	}
	
	IEnumerator ChasePlayer()
	{
		yield return new WaitForSeconds(0.1f);
		
		GetComponent<ArcadePack>().Reset();
		
		while(chasePlayer)
		{
			yield return new WaitForSeconds(0.01f);
			
			// Claw more than 2 ahead of the player in local x: it turns toward the player and its
			// speed scales with the gap. For example, originalSpeed 2 and a gap of 5 gives 10,
			// capped at maxChaseSpeed below. Within 2 either way neither branch runs, and the last
			// speed is kept.
			if(playerTransform.localPosition.x + 2 < deathClaw.transform.localPosition.x)
			{
                Quaternion rotation = Quaternion.LookRotation(playerTransform.position - deathClaw.transform.position);
                deathClaw.transform.rotation = Quaternion.Slerp(deathClaw.transform.rotation, rotation, Time.deltaTime *15);

				distanceFromPlayer = deathClaw.transform.localPosition.x - playerTransform.localPosition.x;
				
				
				if(distanceFromPlayer < 6 && distanceFromPlayer >= 3)
				{
					clawAnimation.Play("grip_charge");
				}
				else if(distanceFromPlayer < 3)
				{
					clawAnimation.Play("grip_bite");
				}
				

				chaseSpeed = originalSpeed * distanceFromPlayer;
			}
			else if(playerTransform.localPosition.x - 2 > deathClaw.transform.localPosition.x)
			{
                // Player has passed the claw: it faces a point 20 units toward negative world x
                // and runs at full speed.
                Vector3 zeroPosition = new Vector3(deathClaw.transform.position.x - 20, deathClaw.transform.position.y, deathClaw.transform.position.z);
                Quaternion rotation = Quaternion.LookRotation(zeroPosition - deathClaw.transform.position);
                deathClaw.transform.rotation = Quaternion.Slerp(deathClaw.transform.rotation, rotation, Time.deltaTime * 15);
                chaseSpeed = maxChaseSpeed;
			}
			
			if(chaseSpeed >= maxChaseSpeed)
			{
				chaseSpeed = maxChaseSpeed;
			}
			
			fwd = deathClaw.transform.TransformDirection(Vector3.forward);
            deathClaw.transform.position += fwd * (chaseSpeed * Time.deltaTime);
		}
	}
	
	void DeathCount(bool self)
	{
		deathCount++;
		
		// Only the claw's own death halts the chase; relayed counts arrive with self false and
		// only add to the count.
		if(self)
		{
			clawAnimation.Stop();
			
			if(chasePlayer)
			{
				StopCoroutine("ChasePlayer");
				chasePlayer = false;
			}
		}
		
		if(deathCounter != null)
		{
			deathCounter.SendMessage("DeathCount", false, SendMessageOptions.DontRequireReceiver);
		}
		
		if(deathCount >= maxDeathCount)
		{
			if(deathCounter != null)
			{
				deathCounter = null;
			}
			
			ResetSystem();
		}
	}
	
	void TrashCollect()
	{
		deathClaw.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
		DeathCount(true);
	}
	
	void SwitchDeathCounter(GameObject nextPack)
	{
		challengeReset = false;
		
		deathCounter = nextPack;
	}
	
	void OverrideDeathCounter(GameObject nextPack)
	{
		// Asks nextPack to relay its deaths here. The receiver clears its own challengeReset in
		// SwitchDeathCounter, so only this object turns the challenges off.
		challengeReset = true;
			
		nextPack.SendMessage("SwitchDeathCounter", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	void ResetSystem()
	{
		// The flag lets ActivateChallenges(false) run once per arming; the arcade is deactivated
		// on every call.
		if(challengeReset)
		{
			challengeReset = false;
			gameController.ActivateChallenges(false);
		}
		
		GetComponent<ArcadePack>().DeactivateArcade();
	}
}
