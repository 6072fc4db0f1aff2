/*
 * Passes damage and lifecycle messages to the Health set by ActivateCollision, which must come
 * first.
 */
using UnityEngine;
using System.Collections;

public class CollisionHandler : MonoBehaviour {
	
	
	public Health hp;
	
	private bool petrifying;
	
	public void ActivateCollision(Health _hp)
	{
		hp = _hp;
	}
	
	public void ApplyDamage(float dmg)
	{
		hp.TakeDamage(dmg);
	}
	
	public void ApplyAllDamage(bool hit)
	{
		if(!hit)
		{
			hp.TakeAllDamage();
		}
		else
		{
			hp.TakeAllDamageFromHit();
		}
	}
	
	public void Reset()
	{
		hp.gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
	}
	
	public void TrashCollect()
	{
		hp.gameObject.SendMessage("TrashCollect", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Only one sequence runs at a time.
	/// </summary>
	public void Petrify(float time)
	{
		if(!petrifying)
		{
			StartCoroutine(PetrificationSequence(time));
			petrifying = true;	
		}
	}
	
	/// <summary>
	/// Shakes the root for 0.35 seconds, waits the given time, then applies all damage and allows
	/// petrifying again.
	/// </summary>
	IEnumerator PetrificationSequence(float time)
	{
        iTween.ShakePosition(transform.root.gameObject, iTween.Hash("amount", new Vector3(-1.2f, -0.5f, -0.2f), "time", 0.35f));
		yield return new WaitForSeconds(time);
		hp.TakeAllDamage();
		petrifying = false;
	}
}
