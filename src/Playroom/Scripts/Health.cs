/*
 * Keeps a hit-point pool for an object whose child colliders report damage into TakeDamage. Each
 * accepted hit charges the main player's power bar and then either plays hit effects or, at zero
 * or below, runs Die. Die plays death effects, notifies deathMessageObj, reports the kill by
 * object name and refills health at once.
 */
using UnityEngine;

public class Health : MonoBehaviour {
    private GameController gameController;
	public GameObject deathMessageObj;
	public float maxHealth;
	[HideInInspector]	public float currentHealth;
    public bool IDDQD;
    public PowerBar powerBar;
    public float powerPercent;
    public Transform collisionContainer;

    public GameObject deathFX;
    public GameObject hitFX;

    public int deathSoundID;
	
	void Start () {
        // Both lookups run on every Start and overwrite any powerBar set in the inspector; a
        // missing tag makes the GetComponent call throw.
        gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        powerBar = GameObject.FindWithTag("MainPlayer").GetComponent<PowerBar>();
        currentHealth = maxHealth;
        // Only direct children of collisionContainer get a CollisionHandler bound to this
        // component.
        foreach (Transform collider in collisionContainer)
        {
            collider.gameObject.AddComponent<CollisionHandler>();
            collider.GetComponent<CollisionHandler>().ActivateCollision(this);
        }
	}
	
	public void Activate() {
		currentHealth = maxHealth;
	}
	
	public void TakeAllDamage() {
		TakeDamage(maxHealth);
	}
	
	public void TakeAllDamageFromHit() {
		TakeDamage(maxHealth);
	}
	
	public void TakeDamage(float dmg) {
        // Hits are ignored while IDDQD is set or health is already spent; the power bar is charged
        // before the lethal check, so a killing blow still counts.
        if (IDDQD || currentHealth <= 0f) return;
        powerBar.IncreaseBarPercent(powerPercent);
        currentHealth -= dmg;
		// Example: maxHealth 100, currentHealth 30 and dmg 50 leave -20, so Die runs instead of
		// the hit effect.
		if(currentHealth <= 0f) {
			Die();
        }
		else {
            PlayHitFx();
            AudioManager.PlayFoley(8);
		}
	}

    private void PlayDeathFx()
    {
        if (deathFX == null) return;
        GameObject fx = CFX_SpawnSystem.GetNextObject(deathFX, true);
        fx.transform.position = transform.position;
    }

    private void PlayHitFx()
    {
        if (hitFX == null) return;
        GameObject fx = CFX_SpawnSystem.GetNextObject(hitFX, true);
        fx.transform.position = transform.position;
    }
	
	void Die () {
        iTween.Stop(gameObject);
		currentHealth = 0;
        PlayDeathFx();
        AudioManager.PlayFoley(7);
		if(deathMessageObj != null) {
			deathMessageObj.SendMessage("DeathCount", true, SendMessageOptions.DontRequireReceiver);
		}

        gameController.IncreaseKills(gameObject.name);

        // Health is refilled within the same call, and the broadcast also reaches this component's
        // own Reset.
        currentHealth = maxHealth;
        gameObject.BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
    }

    void Reset()
    {
        currentHealth = maxHealth;
    }

	void TrashCollect () {
        if (deathMessageObj != null)
        {
            deathMessageObj.SendMessage("DeathCount", true, SendMessageOptions.DontRequireReceiver);
        }
    }
}
