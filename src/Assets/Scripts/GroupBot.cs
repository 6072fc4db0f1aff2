/*
 * Moves one bot toward its target. MoveBot records whether the target starts above or below the
 * bot, then starts a loop that runs about every 0.01 s. The loop steers pitch toward _angle while
 * the target is still ahead in x, and moves the bot forward. Once the bot goes more than 2 units
 * past the target's height in that direction, it stops its animation and loop and detaches from
 * its parent.
 */
using UnityEngine;
using System.Collections;

public class GroupBot : MonoBehaviour {

	
	public float movementSpeed;
				
	Transform thisTransform;
	Vector3 fwd;
	
	public Transform target;
	
	bool overTarget;
	
	public BotGroup groupObj;
	
	public bool canMove;

	public float damping;
	
	public float _angle;
	
	float angleVelocity;
	
	void MoveBot (){
	   thisTransform = transform;

        if(target.localPosition.y > transform.localPosition.y)
        	overTarget = true;
        else
        	overTarget = false;

		StartCoroutine ("MoveAround");
	}
	
	IEnumerator MoveAround ()
	{ 		
		while (true)
		{
			yield return new WaitForSeconds(0.01f);
			
			fwd = thisTransform.TransformDirection(Vector3.forward);
			
			if(target.localPosition.x > transform.localPosition.x)
			{
				float newAngle = Mathf.SmoothDampAngle(transform.localEulerAngles.x,
             _angle,
             ref angleVelocity,
             damping);
             
           // Yaw is held at -90 and roll at 0; only pitch is damped toward _angle.
           transform.rotation = Quaternion.Euler(new Vector3(newAngle, -90,0)) ;
			}
			
			
			
			if(overTarget)
			{
				if(target.localPosition.y +2 >= transform.localPosition.y)
				{
					//DIVE
					thisTransform.position += fwd * (movementSpeed*Time.deltaTime) ; 
				}
				else
				{
					DeactivateSelf();	
				}
			}
			else
			{
				if(target.localPosition.y-2 <= transform.localPosition.y)
				{
					//DIVE
					thisTransform.position += fwd * (movementSpeed*Time.deltaTime) ; 
				}
				else
				{
					DeactivateSelf();	
				}
			}
		} 
	}
	
	void Reset ()
	{
		StopCoroutine("MoveAround");
	}
	
	void DeactivateSelf ()
	{
		transform.Find("Graphic").GetComponent<Animation>().Stop();

		StopCoroutine("MoveAround");
		
		transform.parent = null;
	}
}
