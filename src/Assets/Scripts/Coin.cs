/*
 * A reusable coin driven by messages. Start caches the animation, transform and renderer, then
 * hides the coin. ActivateCoin, broadcast by CoinPack, resets it, restarts its animation and picks
 * the material from the controller's double-coin mode. Collect, sent by Collectable on pickup,
 * reports coinValue and hides it. Magnetify starts a chase toward a target that runs until Reset
 * stops it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Collectable))]
public class Coin : MonoBehaviour {

	public GameController gameController;

	public int coinValue;
	
	private Transform magnetTarget;
	public bool magnetOn;
	
	Vector3 fwd;
	
	private Renderer coinRenderer;
	public Material normalCoinMaterial;
	public Material doubleCoinMaterial;
	
	private Collectable collectable;
	
	private Animation coinAnimation;
	
	private Transform thisTransform;
	private Quaternion rotation;
	
	// Use this for initialization
	void Start () {
		
		collectable = GetComponent<Collectable>();
		
		coinAnimation = transform.GetChild(0).GetComponent<Animation>();
		
		thisTransform = transform;
		
		coinRenderer = transform.Find("Coin_Graphic").GetComponent<MeshRenderer>();
		
		// Stays hidden until a pack re-enables and activates it.
		gameObject.SetActive(false);
	}
	
	void ActivateCoin()
	{	
		SendMessage("LocalReset", SendMessageOptions.DontRequireReceiver);
		
		coinAnimation.Play();
		magnetOn = false;
		if(gameController.doubleCoins)
		{
			coinRenderer.material = doubleCoinMaterial;
		}
		else
		{
			coinRenderer.material = normalCoinMaterial;
		}
	}
	
	void Collect()
	{
		gameController.CollectCoin(coinValue);
		// Reset reaches this coin and its Collectable, stopping any chase and clearing the pickup
		// flag so the coin can be collected again.
		gameObject.SendMessage("Reset");
		gameObject.SetActive(false);
		AudioManager.PlayFoley(3);
	}
	
	void ResetCoin()
	{
		gameObject.SendMessage("Reset");
		gameObject.SetActive(false);
	}
	
	void Reset()
	{
		coinAnimation.Stop();
		magnetOn = false;
		StopCoroutine("ChasePlayer");
	}

	void Magnetify(Transform _target)
	{
		// Guards against starting a second chase coroutine while one is running.
		if(!magnetOn)
		{
			magnetTarget = _target;
			magnetOn = true;
			StartCoroutine("ChasePlayer");
		}
	}

	IEnumerator ChasePlayer()
	{
		while(true)
		{
			// Each step turns toward the target and moves 0.7 units forward, so speed depends on
			// how often this loop runs.
			yield return new WaitForSeconds(0.01f);
			rotation = Quaternion.LookRotation(magnetTarget.position -thisTransform.position);
			thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, rotation, Time.deltaTime * 30);
            fwd = thisTransform.TransformDirection(Vector3.forward);
			thisTransform.position +=  fwd * 0.7f;
		}
	}
}
