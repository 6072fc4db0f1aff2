/*
 * Plays a gun's sound and muzzle effect on request. A foleyIndex of -1 or lower mutes the sound,
 * and the effect is skipped when no fireFX is set or when the normal Shitake is paired with vanity
 * 2 or 3.
 */
using UnityEngine;

public class GunConfig : MonoBehaviour {

	public PlayerAnimation playerAnimation;
	
	public Transform shootingPosition;
	
	public GameObject fireFX;
	public Transform fireFxPos;
	

	
	public int foleyIndex;
	
	bool canPlayFX;
	
	void Start ()
	{
		canPlayFX = true;
	}
	
	public void PlayFoley ()
	{
		if (foleyIndex > -1)
		{
			AudioManager.PlayFoley(foleyIndex);
		}
		
	}
	
	public void PlayFX ()
	{
		if (fireFX == null || !canPlayFX)
		{
			return;
		}
		

        
        if(playerAnimation != null && playerAnimation.activeShitake == Shitakes.NormalShitake )
        {
        	if(playerAnimation.activeVanity == 2 || playerAnimation.activeVanity == 3 ) return;
        }
		

			GameObject sparkle = CFX_SpawnSystem.GetNextObject( fireFX , true );
			sparkle.transform.parent = fireFxPos;
			sparkle.transform.localPosition = Vector3.zero;
	}
}
