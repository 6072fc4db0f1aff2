/*
 * Coin attractor for a companion: from Activate until Deactivate, every 0.1 s it sends Magnetify
 * with its own transform to each coinLayer collider within attractionRange, and with debug on it
 * draws that range as a yellow wire sphere.
 */
using UnityEngine;
using System.Collections;

public class MangetCompanion : MonoBehaviour {
	private bool activated;
	public float attractionRange;
	public LayerMask coinLayer;
    public bool debug;

    void Activate()
    {
        StartCoroutine("AttractBeam");
        
        
    }

	void Deactivate(){
		StopCoroutine("AttractBeam");
	}

	IEnumerator AttractBeam(){

		while(true){

			yield return new WaitForSeconds(.1f);
			
            Collider[] objectsToAttract = Physics.OverlapSphere(transform.position, attractionRange, coinLayer);

			foreach(Collider col in objectsToAttract){
				col.gameObject.SendMessage("Magnetify", transform, SendMessageOptions.DontRequireReceiver);
			}
		}		
	}

    void OnDrawGizmos()
    {
        if (debug)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, attractionRange);
        }
    }
}
