// Stands in for the PlayHaven ad SDK's content requester (our own small replacement): the menus
// send it "RequestPlayHavenContent"; ads are not available here, so it shows no content.
using UnityEngine;

public class PlayHavenContent : MonoBehaviour
{
	void RequestPlayHavenContent ()
	{
		Debug.Log ("PlayHaven: no content (ads are not available here)");
	}
}
